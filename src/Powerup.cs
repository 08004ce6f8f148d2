using UnityEngine;

public class Powerup : MonoBehaviour
{
	public PowerupType type;
	
	//how fast the powerup drifts left
	public float speed = 2.0f;
	
	//the weapons a powerup can give; a ship's weapon children are named after them
	private static string[] weaponNames = { "Missile", "Beam", "Cannon", "Torpedo" };
	
	private Transform myTrans;
	
	//the drop chance multiplier on the PowerupHandler
	public static float GetPowerupChance()
	{
		return PowerupHandler.handler.powerupChance;
	}
	
	void Awake()
	{
		myTrans = transform;
	}
	
	void Update()
	{
		myTrans.position += Vector3.left * speed * Time.deltaTime;
	}
	
	void OnBecameInvisible()
	{
		Destroy(gameObject);
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// The ship is the root of whatever touched us, its body or its Barrier.
		Transform ship = collision.collider.transform.root;
		if(ship.tag != "Player")
			return;
		
		switch(type)
		{
			case PowerupType.Shield:
				ship.GetComponent<ShieldHandler>().Increase();
				break;
			case PowerupType.Bomb:
				GameController.controller.bombs++;
				break;
			default:
				// The weapon named after this powerup becomes active, the other powerup weapons
				// inactive.
				foreach(Weapon weapon in ship.GetComponentsInChildren<Weapon>(true))
				{
					if(System.Array.IndexOf(weaponNames, weapon.name) >= 0)
						weapon.gameObject.SetActive(weapon.name == type.ToString());
				}
				break;
		}
		
		AudioHandler.Powerup(myTrans.position);
		Destroy(gameObject);
	}
}
