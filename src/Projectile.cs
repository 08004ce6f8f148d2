using UnityEngine;

/// <summary>
/// A pooled shot of a WeaponType (its parent): fired from a weapon, it flies by its trajectory
/// until it hits or leaves the view, then goes back to the pool inactive.
/// </summary>
public class Projectile : MonoBehaviour
{
	//taken from the WeaponType on every Fire
	[HideInInspector]
	public string targetTag;
	
	public int damage = 10;
	[HideInInspector]
	public int currentDamage;
	
	public float speed = 20.0f;
	public TrajectoryType trajectory;
	
	//height of the Sine wave, and turn rate of Homing in half turns per second
	public float waveHeight = 0.5f;
	public float turnSpeed = 1.0f;
	
	private Transform myTrans;
	private Color colour;
	private Vector3 velocity;
	private float fireTime;
	private float lastWave;
	
	void Awake()
	{
		myTrans = transform;
	}
	
	void Update()
	{
		switch(trajectory)
		{
			case TrajectoryType.Curve:
				velocity += Vector3.down * Utility.gravity * Time.deltaTime;
				break;
			case TrajectoryType.Sine:
				// The wave is an offset along our up, sideways to the line of fire.
				float wave = Utility.AdjustedTimeSine(fireTime) * waveHeight;
				myTrans.position += myTrans.up * (wave - lastWave);
				lastWave = wave;
				break;
			case TrajectoryType.Homing:
				Vector3 target;
				if(targetTag == "Enemy")
					target = EnemyPooler.GetClosestEnemyPosition(myTrans.position);
				else
					target = Utility.GetClosestPositionByTag(targetTag, myTrans.position);
				Vector3 towardsTarget = Vector3.Normalize(target - myTrans.position);
				velocity = Vector3.RotateTowards(velocity.normalized, towardsTarget, Mathf.PI * turnSpeed * Time.deltaTime, 0.0f) * speed;
				break;
		}
		
		myTrans.position += velocity * Time.deltaTime;
	}
	
	void OnBecameInvisible()
	{
		gameObject.SetActive(false);
	}
	
	public void Fire(Transform source)
	{
		gameObject.SetActive(true);
		
		WeaponType myWeaponType = myTrans.parent.GetComponent<WeaponType>();
		targetTag = myWeaponType.targetTag;
		colour = myWeaponType.colour;
		myTrans.localScale = Vector3.one * myWeaponType.projectileScale;
		
		myTrans.position = source.position;
		myTrans.rotation = source.rotation;
		velocity = source.forward * speed;
		fireTime = Time.time;
		lastWave = 0.0f;
		currentDamage = damage;
		
		//never hit the ship that fired us
		Physics.IgnoreCollision(collider, source.GetComponent<Weapon>().GetParentCollider());
	}
	
	public bool GetIsReady()
	{
		return !gameObject.activeSelf;
	}
	
	public bool CheckTargetTag(string checkTag)
	{
		return checkTag == targetTag;
	}
	
	//flash where we hit, then go back to the pool
	public void Death(Vector3 point)
	{
		WeaponHitHandler.Flash(point, colour);
		gameObject.SetActive(false);
	}
}
