using UnityEngine;

/// <summary>
/// The player ship: moves and fires by its player's inputs, drops bombs, and respawns at its start
/// position while lives remain.
/// </summary>
public class PlayerController : MonoBehaviour
{
	//the ships of the current scene, registered in Awake
	public static GameObject Player1, Player2;
	
	//the ships taking part; Player2 only in a two-player game
	public static Transform[] Players
	{
		get
		{
			if(Settings.Instance.playerCount == 2)
				return new Transform[] { Player1.transform, Player2.transform };
			
			return new Transform[] { Player1.transform };
		}
	}
	
	public PlayerNumber player = PlayerNumber.Player1;
	
	public string horizontalInput = "P1Horizontal";
	public string verticalInput = "P1Vertical";
	
	public string horizontalJoystickInput = "P1HorizontalJoystick";
	public string verticalJoystickInput = "P1VerticalJoystick";
	
	public string shootInput = "P1Shoot";
	public string shootJoystickInput = "P1ShootJoystick";
	public string bombInput = "P1Bomb";
	
	private Transform myTrans;
	private MovementHandler mover;
	private HealthHandler health;
	private ShieldHandler shield;
	private Vector3 startPosition;
	
	void Awake()
	{
		// A reloaded scene's ships replace the destroyed ones.
		if(player == PlayerNumber.Player1)
			Player1 = gameObject;
		else
			Player2 = gameObject;
		
		myTrans = transform;
		mover = GetComponent<MovementHandler>();
		health = GetComponent<HealthHandler>();
		shield = GetComponent<ShieldHandler>();
	}
	
	void Start()
	{
		startPosition = myTrans.position;
		
		// Player2 leaves play in a one-player game, but stays registered for GameController.
		if(player == PlayerNumber.Player2 && Settings.Instance.playerCount == 1)
			gameObject.SetActive(false);
	}
	
	void Update()
	{
		// Buttons and joystick add up, clamped to full input.
		mover.GiveInput(Mathf.Clamp(Input.GetAxis(horizontalInput) + Input.GetAxis(horizontalJoystickInput), -1.0f, 1.0f),
			Mathf.Clamp(Input.GetAxis(verticalInput) + Input.GetAxis(verticalJoystickInput), -1.0f, 1.0f));
		
		//fire every active weapon while fire is held; each keeps its own cooldown
		if(Input.GetButton(shootInput) || Input.GetButton(shootJoystickInput))
		{
			foreach(Weapon weapon in GetComponentsInChildren<Weapon>())
				weapon.Shoot();
		}
		
		if(Input.GetButtonDown(bombInput) && GameController.controller.bombs > 0)
		{
			GameController.controller.bombs--;
			ExplosionHandler.DamageExplosion(myTrans.position);
			AudioHandler.Bomb(myTrans.position);
		}
	}
	
	//Sent by HealthHandler when the ship is destroyed
	void OnDeath()
	{
		GameController.controller.lives--;
		
		if(GameController.controller.lives > 0)
		{
			health.Respawn();
			shield.Respawn(); //2 seconds of invulnerability
			myTrans.position = startPosition;
		}
		else
		{
			// Out of play; GameController ends the game once both ships are.
			gameObject.SetActive(false);
		}
	}
}
