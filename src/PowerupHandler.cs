using UnityEngine;

public class PowerupHandler : MonoBehaviour
{
	public static PowerupHandler handler;
	
	//the powerup prefabs, one of which is picked at random
	public Transform[] powerups;
	
	//multiplies every enemy's drop chance (see Enemy.OnDeath)
	public float powerupChance = 1.0f;
	
	void Awake()
	{
		if(handler == null)
		{
			handler = this;
		}
	}
	
	public void SpawnPowerup(Vector3 position)
	{
		Transform powerup = powerups[Random.Range(0, powerups.Length)];
		Instantiate(powerup, position, powerup.rotation);
	}
}
