using UnityEngine;

//Class used to deal AoE damage
public class AoEDamage
{
	//variables used for multi-frame loops (called with single-frame loop start and end)
	private float thisRadius;
	private float thisDuration;
	private Vector3 thisPosition;
	private string target;
	private int thisDamage;
	
	//a record of the target transforms damaged
	private Transform[] damagedTargets;

	//method used for a single-frame AoE damage burst
	public static void SingleShot(Vector3 position, float radius, int damage, string targetTag = "Enemy", bool relativeToDistance = false)
	{
		//find every object with the target tag
		GameObject[] allTargets = GameObject.FindGameObjectsWithTag(targetTag);
		
		//iterate through all objects with the target tag
		foreach(GameObject singleTarget in allTargets)
		{
			//grab the distance between the target and the explosion
			float dist = Vector3.Distance(position, singleTarget.transform.position);
			
			//is it within the explosion trigger?
			if(dist <= radius)
			{
				//does it have a health?
				HealthHandler health = singleTarget.GetComponent<HealthHandler>();
				if(health != null)
				{
					//if it does, are we relative to distance?
					if(relativeToDistance)
					{
						// Damage falls off with distance: full at the centre, half at half the
						// radius, none at the radius.
						health.Damage(Mathf.RoundToInt(damage * (1 - dist / radius)));
					}
					else//if not, just damage it
					{
						health.Damage(damage);
					}
				}
			}
		}
	}
}

public class TopScrollerExplosion : MonoBehaviour
{
	public int damage = 10;
	public float range = 1F;
	public float duration = 1F;
	
	private string targetTag = "Enemy";
	
	// Use this for initialization
	void Start()
	{
		// Damage is only dealt once in Start; duration just controls how long the object lingers.
		Destroy(gameObject, duration);
		
		//give this object a body pretty quick cus it'll be gone real soon
		foreach(Transform targetTransform in Utility.GetTransformsWithinRangeByTag(targetTag, transform.position, range))
		{
			HealthHandler healthHandler = targetTransform.GetComponent<HealthHandler>();
			if(healthHandler != null)
			{
				healthHandler.Damage(damage);
			}
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
}
