using UnityEngine;

public class TopScrollerContainer : MonoBehaviour
{
	public Transform[] possibleDrops;
	public float dropChance = 0.1F;
	
	public void OnDeath()
	{
		//method used by some of the enemies to drop a random bonus
		if(possibleDrops.Length > 0 && Random.Range(0F, 1F) <= dropChance)
		{
			// The integer overload of Range excludes the maximum, so every index is valid.
			Transform drop = possibleDrops[Random.Range(0, possibleDrops.Length)];
			
			Instantiate(drop, transform.position, drop.rotation);
		}
	}
}
