/*
 * Steers an enemy through MovementHandler according to its movement type. Once the enemy has been
 * seen, it is deactivated after two seconds off screen. On death it may drop a powerup and awards
 * score.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	private MovementHandler mover;
	private Transform myTrans;
	private GameObject myObj;
	
	private float destroyTimer;
	private float destroyDelay = 2.0f;
	private bool hasBeenOnScreen;
	private Renderer myRend;
	
	public bool boss;
	
	public float ySpeed = 1.0f;
	
	public float powerupSpawnChance;
	
	public int scoreValue = 100;
	
	public MovementType moveDir;
	
	private void Awake() {
		myTrans = transform;
		myRend = GetComponentInChildren<Renderer>();
		mover = GetComponent<MovementHandler>();
		myObj = gameObject;
		myObj.layer = 8;
	}
	
	private void OnEnable() {
		// A recycled enemy counts as unseen until it enters the view again, with its full grace period.
		hasBeenOnScreen = false;
		destroyTimer = destroyDelay;
	}
	
	private void Update() {
		HandleMovement();
		// An enemy that never becomes visible is not deactivated here. One that has been seen gets
		// 2 seconds off screen, and the timer resets whenever it reappears.
		if (hasBeenOnScreen) {
			if (!myRend.isVisible) {
				destroyTimer -= Time.deltaTime;
				if (destroyTimer <= 0.0f) {
					myObj.SetActive(false);
				}
			}
			else {
				if (destroyTimer < destroyDelay)
					destroyTimer = destroyDelay;
			}
		}
		else {
			if (myRend.isVisible)
				hasBeenOnScreen = true;
		}
	}
	
	private void HandleMovement() {
		switch (moveDir) {
			case MovementType.Straight: mover.GiveInput(-1.0f, 0.0f);
				break;
			case MovementType.Sinusoidal_Rotating: mover.GiveInput(-1.0f, 0.0f);
				// Moves straight left but turns to face along a sine-swaying direction.
				myTrans.right = Vector3.Normalize(new Vector3(1.0f, Utility.TimeSine(3.0f) * ySpeed, 0.0f));
				break;
			case MovementType.Sinusoidal: mover.GiveInput(-1.0f, Utility.TimeSine(3.0f) * ySpeed);
				break;
			case MovementType.Diagonal: mover.GiveInput(-1.0f, ySpeed);
				break;
		}
	}
	
	public void OnDeath() {
		if (boss) {
			PowerupHandler.handler.SpawnPowerup(myTrans.position);
		}
		else {
			// The two chances multiply: 0.2 times a global 0.5 gives a 10% drop. Bosses always
			// drop.
			if (Random.Range(0.0f, 1.0f) <= powerupSpawnChance * Powerup.GetPowerupChance())
				PowerupHandler.handler.SpawnPowerup(myTrans.position);
		}
		// A negative scoreValue or a finished game both skip scoring.
		if (scoreValue >= 0 && !GameController.controller.GameOver)
			GameController.controller.AddScore(scoreValue);
	}
}
