using UnityEngine;

public class TopScrollerSpecial : MonoBehaviour
{
	
	//the actual bullet, including it's model and handler
	public Transform bulletPrefab;
	
	//the visual spawned when firing (e.g. a muzzle flash)
	public Transform attackVisualPrefab;
	
	//the minimum time between special shots
	public float attackCooldown = 0.5F;
	private float currentCooldown;
	
	//the energess cost (in energy only)
	public int energyCost = 0;
	
	//the collider of the character itself (so that the bullets don't collide with him)
	private Collider parentCollider;
	
	//tells whether or not this special bullet handler fires automatically
	public bool autofire;
	
	//tells whether this bullet inherits parents' speed or uses its own (used to match bullet speed temporarily, yet still
	//allow different weapons to have different speeds)
	public bool inheritParentSpeed;
	
	//the energy controller on the root parent
	private TopScrollerGenerator energy;
	
	
	// Use this for initialization
	void Start()
	{
		//find the player parent
		Transform parentChecker = transform;
		// Walks up to the top of the hierarchy, where the ship's collider and energy are expected.
		while(parentChecker.parent != null)
		{
			parentChecker = parentChecker.parent;
		}
		
		//save the collider and energy
		parentCollider = parentChecker.collider;
		energy = parentChecker.GetComponent<TopScrollerGenerator>();
	}
	
	// Update is called once per frame
	void Update()
	{
		//lower the weapon cooldown
		if(currentCooldown > 0F)
		{
			currentCooldown = Mathf.Max(currentCooldown - Time.deltaTime, 0F);
		}
		else
		{
			if(autofire)
			{
				Shoot();
			}
		}
	}
	//this is a public method so it can be called by other scripts
	public void Shoot()
	{
		// Cooldown is checked first so energy is only drained when a shot can actually go off.
		if(currentCooldown <= 0F && energy.DrainEnergy(energyCost))
		{
			//instantiate a new bullet
			Transform newBullet = (Instantiate(bulletPrefab, transform.position, 
									Quaternion.LookRotation(new Vector3(transform.right.x, 0F, transform.right.z))) as Transform);
			
			//stop the bullet from colliding with the parent
			Physics.IgnoreCollision(parentCollider, newBullet.collider);
			
			//instantiate a visual
			
			if(attackVisualPrefab != null)
			{
				//special case for muzzle flashes
				newBullet = (Instantiate(attackVisualPrefab, transform.position, transform.rotation) as Transform);
				
				//set the muzzle flash to children, so that it remains attached to the ship
				newBullet.parent = transform;
			}
			
			currentCooldown = attackCooldown;
		}
	}
}
