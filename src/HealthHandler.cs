using UnityEngine;

/// <summary>
/// Tracks health for players, enemies and neutral buildings, turns collisions into damage and
/// triggers death once when health runs out.
/// </summary>
public class HealthHandler : MonoBehaviour
{	
	//Stats
	public int maximumHealth = 100;
	private int currentHealth;
	
	private bool isDead;
	
	//Graphics
	public Color shieldColour;
	public float explosionScale = 1;
	
	//For colouring and reacting to hits
	public Renderer hitFlash;
	private float hitFlashBrightness = 0;
	
	//Cached components and More
	private string myTag;
	private ShieldHandler myShield;
	private Rigidbody myBody;
	private Transform myTrans;
	
	//Only used if there is no specific hitFlash object with a Renderer to use.
	private Material hitFlashMat;
	
	//General Initializations
	void Awake ()
	{
		myTag = tag;
		myShield = GetComponent<ShieldHandler>();
		myBody = rigidbody;
		myTrans = transform;
		
		// Enemies without a hitFlash renderer flash their skinned mesh's second material, so such
		// a mesh needs at least two materials; the Player tag skips this.
		if(hitFlash == null && tag != "Player")
			hitFlashMat = GetComponentInChildren<SkinnedMeshRenderer>().materials[1];
	}
	
	//What happens when this thing is enabled (spawned)?
	void OnEnable ()
	{
		// Health refills and isDead clears on every enable, so recycled enemies come back alive.
		isDead = false;
		currentHealth = maximumHealth;
	}
	
	//What happens every frame?
	void Update ()
	{
		// A maximumHealth of zero or less means no health pool; such objects die straight from
		// Damage instead of here.
		if(maximumHealth > 0 && currentHealth <= 0 && !isDead)
			Death();
		
		//Only for the Player with a hitflash object
		if(hitFlash != null)
		{
			// The flash is shieldColour scaled by brightness, which falls by 4 per second, so a
			// full hit flash fades out in a quarter second.
			hitFlash.material.SetColor("_Color", new Color(shieldColour.r * hitFlashBrightness, shieldColour.g * hitFlashBrightness, shieldColour.b * hitFlashBrightness, 1));
			if(hitFlashBrightness > 0)
				hitFlashBrightness = Mathf.Max(hitFlashBrightness - Time.deltaTime * 4, 0);
		}
		
		//Only for the Enemy plane without a hitFlash object
		else if(tag != "Player")
		{
			hitFlashMat.SetColor("_Color", new Color(shieldColour.r * hitFlashBrightness, shieldColour.g * hitFlashBrightness, shieldColour.b * hitFlashBrightness, 1));
			if(hitFlashBrightness > 0)
				hitFlashBrightness = Mathf.Max(hitFlashBrightness - Time.deltaTime * 4, 0);
		}
	}
	
	//For taking damage under a variety of circumstances. Don't alter it for weapon specific behaviour - do that differenly in Projectile.cs 
	public void Damage(int damage = 10)
	{
		// Damage of zero or less is ignored, so Damage cannot be used to heal.
		if(!isDead && damage > 0)
		{
			//Don't flash shield for a player!
			if(hitFlash != null)
				hitFlashBrightness = 1;
			else if(tag != "Player")
				hitFlashBrightness = 1;
			
			//For the plane's camouflage shield
			if(myShield != null)
				damage *= myShield.Damage(); //Damage multipliers in ShieldHandler
			
			//Only ever die once.
			if(maximumHealth <= 0)
				Death();
			
			//Otherwise, deal damage and make sure currentHealth never goes under 0.
			else
			{
				// The shield multiplier is applied first, so a multiplier of 0 cancels the hit and
				// 2 doubles it; health is clamped at 0 and death waits for the next Update.
				currentHealth -= damage;
				currentHealth = Mathf.Max(currentHealth, 0);
			}
		}
	}
	
	//For healing under a variety of circumstances. overHeal allows healing outside maximumHealth.
	public void Heal(int healAmount = 10, bool overHeal = false)
	{
		if(!isDead && healAmount > 0)
		{
			// Any flash on heal depends only on the first child renderer having more than one
			// material.
			if(GetComponentInChildren<Renderer>().materials.Length > 1)
				hitFlashBrightness = 1;
			
			if(!overHeal)
				currentHealth = Mathf.Min(currentHealth + healAmount, maximumHealth);
			else
				currentHealth += healAmount;
		}
	}
	
	//For when the player or enemy is killed by whatever means
	private void Death()
	{
		// Set first so a second Damage or Update in the same frame cannot run Death again.
		isDead = true;
		
		//Explode!
		ExplosionHandler.Explode(transform.position, explosionScale);
		// Shake strength and length scale with explosionScale, e.g. a scale of 2 gives 0.6 and
		// 0.2.
		CameraShaker.ScreenShake(transform.position, 0.3f * explosionScale, 0.1f * explosionScale); //VERY powerful screen blinker!
		
		//Send "OnDeath" so that GameController (and others) can adapt to this object's death.
		SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
		
		//If this is an enemy, deactivate this object, 
		if(tag != "Player")
			gameObject.SetActive(false);
	}
	
	//For when the enemy is recycled or the player is respawned.
	public void Respawn()
	{
		isDead = false;
		currentHealth = maximumHealth;
	}
	
	//All the logic for how things interact with Health. Mostly it's damage logic on top of Layer Collision Matrix.
	void OnCollisionEnter(Collision collision)
	{
		//Loop through the impact points.
		foreach(ContactPoint hit in collision.contacts)
		{
			//Check for Projectile script on the other object.
			Projectile proj = hit.otherCollider.GetComponent<Projectile>();
			// May be null for colliders without a rigidbody, such as terrain.
			Rigidbody otherRB = hit.otherCollider.attachedRigidbody;
			
			//If other object isn't null and it has a projectile script...
			if(proj != null)
			{
				//Unless the shot struck our own Barrier, damage me.
				if(hit.thisCollider.name != "Barrier")
				{
					//Check that we are the appropiate target for this projectile (or neutral like a building), then Damage us.
					if(proj.CheckTargetTag(myTag) || myTag == "Neutral")
					{
						// Neutral objects take damage from every projectile whatever it targets.
						Damage(proj.currentDamage);
						AudioHandler.Hit(hit.point);
						proj.Death(hit.point); //Spawn Additional things.
					}
				}
				
				//If the shot struck our Barrier, the shield takes it...
				else
				{
					AudioHandler.ShieldHit(hit.point);
					proj.Death(hit.point); //Spawn Additional things.
				}
			}
			
			//If this is the player, and the other object has a rigidbody (and a HealthHandler) we are probably crashing! (Terrain doesn't have Rigidbody) Take 20 damage.
			else if(myTag == "Player")
			{
				// Crash damage of 20 is applied once per contact point, so a collision with
				// several contacts hurts more.
				if(otherRB != null)
					if(otherRB.tag == "Enemy" || otherRB.tag == "Neutral")
						Damage(20);
			}
			
			//If this is a neutral and another object has a rigidbody...
			else if(myTag == "Neutral" && otherRB != null)
			{
				//And that object is a Barrier (and it's not null), we have been dropped in and that's a 100 damage.
				if(hit.otherCollider.name == "Barrier")
					Damage(100);
				
				//Otherwise, we must be clumsily stumbling into the other, so give us some force.
				else if(otherRB.GetComponent<HealthHandler>() != null && myBody != null)
					myBody.AddForceAtPosition(Vector3.Normalize(myTrans.position - hit.point), hit.point, ForceMode.Impulse);
			}
			
			//If myTag is Enemy, we do nothing.
		}

	}
	
	//For other components to check is this thing is still alive.
	public bool GetIsAlive()
	{
		if(isDead)
			return false;
		else
			return true;
	}
	
	//For the player to check how damaged they are.
	public float GetHealthFactor()
	{
		float current = currentHealth;
		float max = maximumHealth;
		
		// Returns current over max, e.g. 25 of 100 gives 0.25; a maximumHealth of 0 divides by
		// zero.
		return current / max;
	}
}
