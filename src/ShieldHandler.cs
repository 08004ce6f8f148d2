using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives the shield visual and collider and decides whether a hit is absorbed: infinite mode, then
/// timed invulnerability, then shield pickups.
/// </summary>
public class ShieldHandler : MonoBehaviour
{
	//if set to true, the player will have invulnerability for the rest of the level
	public bool isInfinite = false;
	
	//amount of shield powerups (see Powerup.cs) the player currently have
	public int shieldAmount = 0;
	
	//the transform of the shield game object, assigned in the inspector
	public Transform shieldTransform;
	
	//the animation curve on the sphere visual, upon taking damage
	public AnimationCurve nudgeCurve;
	
	//the duration of the nudge effect on the shield visual
	public float nudgeDuration = 0.25F;
	
	//the current opacity of the shield - this is 1 when the invulnerability has worn off to signify a full shield at max health
	private float opacity = 0.1F;
	/// <summary>
	/// Compared against opacity at the end of Update so colours and scale are only rewritten on
	/// frames where opacity moved.
	/// </summary>
	private float previousOpacity;
	
	//the collider on the sphere that blocks other attacks
	private SphereCollider shieldCollider;
	
	//the colour of the shield visual and the invulnerability visual
	public Color shieldColour;
	public Color invulnerabilityColour;
	
	//starting scale of the shield visual - used to figure out it's growth as more shield are gained
	private Vector3 startScale;
	
	//the list of nudges the shield is currently taking - this is so multiple shots can occur at the same time without
	//missing entries in the list
	private List<float> nudges;
	
	//the current nudge the shield is taking - affected by nudges in the list as well
	private float currentNudge;
	
	//the root transform of the player
	private Transform rootTrans;
	
	//used for invulnerability - replacement for the boolean isInvulnerable
	private float invulnerabilityTime;
	
	//method used to assign the list and visual size
	void Awake()
	{
		//quicker access to the player's transform
		rootTrans = transform.root;
		
		nudges = new List<float>();
		
		startScale = shieldTransform.localScale;
		shieldCollider = shieldTransform.GetComponent<SphereCollider>();
		
		//assigns the respective materials to change colours
		foreach(Renderer shieldRend in shieldTransform.GetComponentsInChildren<Renderer>())
		{
			shieldRend.material.SetColor("_TintColor", shieldColour);
		}
	}
	
	//the main update method to reflect the visual representation of the player's shield
	void Update()
	{
		//causes updates if the opacity changes
		previousOpacity = opacity;
		
		//if the player is faking infinite invulnerability
		if(isInfinite)
		{
			//calculate the nudge force and the visual representation of a nudge
			currentNudge = Mathf.Clamp(NudgeForce() * 0.25F, 0F, 1F);
			if(currentNudge > 0F)
			{
				foreach(Renderer shieldRend in shieldTransform.GetComponentsInChildren<Renderer>())
				{
					shieldRend.material.SetColor("_TintColor", new Color(invulnerabilityColour.r + currentNudge, invulnerabilityColour.g + currentNudge, 
							invulnerabilityColour.b + currentNudge, invulnerabilityColour.a + currentNudge));
				}
				// Each hit shrinks the bubble; the nudge is clamped to 0..1, so the scale drops by
				// up to 2 on each axis.
				shieldTransform.localScale = startScale - (Vector3.one * currentNudge * 2F);
			}
			// Added on top of the scale every frame rather than set, so without a nudge reset the
			// pulse accumulates.
			shieldTransform.localScale += Vector3.one * 0.005F * Utility.TimeSine(1F);
		}
		else if(invulnerabilityTime > 0F)//if the player is fake invulnerable
		{
			//calculate the nudge force and the visual representation of a nudge
			currentNudge = Mathf.Clamp(NudgeForce() * 0.25F, 0F, 1F);
			if(currentNudge > 0F)
			{
				foreach(Renderer shieldRend in shieldTransform.GetComponentsInChildren<Renderer>())
				{
					shieldRend.material.SetColor("_TintColor", new Color(invulnerabilityColour.r + currentNudge, invulnerabilityColour.g + currentNudge, 
							invulnerabilityColour.b + currentNudge, invulnerabilityColour.a + currentNudge));
				}
				shieldTransform.localScale = startScale - (Vector3.one * currentNudge * 2F);
			}
			shieldTransform.localScale += Vector3.one * 0.005F * Utility.TimeSine(1F);
			
			// Clamped at zero so the invulnerability branch is left cleanly and the shield-pickup
			// branch takes over next frame.
			invulnerabilityTime = Mathf.Max(invulnerabilityTime - Time.deltaTime, 0F);
			
			//the bubble slowly fades and goes away after a certain point
			if(invulnerabilityTime <= 0.2F)
			{
				foreach(Renderer shieldRend in shieldTransform.GetComponentsInChildren<Renderer>())
				{
					// Over the last 0.2 seconds the tint fades linearly, e.g. 0.1 seconds left
					// gives half the invulnerability colour.
					shieldRend.material.SetColor("_TintColor", Color.Lerp(new Color(0F, 0F, 0F, 0F), invulnerabilityColour, invulnerabilityTime / 0.2F));
				}
				
				//de-activate the shield and disable collisions so the player can blow up
				if(invulnerabilityTime <= 0F && shieldAmount <= 0)
				{
					shieldCollider.enabled = false;
					AudioHandler.DeActivateShield(shieldTransform.position);
				}
			}
		}
		else
		{
			//if the opacity increases in time if the player has a shield powerup
			if(shieldAmount > 0)
			{
				if(opacity < 1F)
				{
					// Rising at 4 per second, opacity goes from 0 to full in 0.25 seconds; Damage
					// consumes pickups only at exactly 1.
					opacity = Mathf.Min(opacity + Time.deltaTime * 4F, 1F);
				}
				
				//add to the scale if affected by nudges
				currentNudge = Mathf.Clamp(NudgeForce() * 0.25F, 0F, 1F);
				if(currentNudge > 0F)
				{
					foreach(Renderer shieldRend in shieldTransform.GetComponentsInChildren<Renderer>())
					{
						shieldRend.material.SetColor("_TintColor", new Color(shieldColour.r + currentNudge, shieldColour.g + currentNudge, 
								shieldColour.b + currentNudge, shieldColour.a + currentNudge));
					}
					shieldTransform.localScale = startScale - (Vector3.one * currentNudge * 2F);
				}
				
				//pulses to simulate breathing
				shieldTransform.localScale += Vector3.one * 0.005F * Utility.TimeSine(1F);
			}
			else if(opacity > 0F)//opacity reduces if the player is not on a shield powerup
			{
				opacity = Mathf.Max(opacity - Time.deltaTime * 4F, 0F);
			}
			
			//updates the colour of the bubble if the opacity has changed
			if(previousOpacity != opacity)
			{
				//different visuals if the player not on shields, but still has invulnerability
				if(shieldAmount <= 0)
				{
					// With no pickups the bubble grows to 1.25 times its start scale while it
					// fades out.
					shieldTransform.localScale = Vector3.Lerp(startScale * 1.25F, startScale, opacity);
					foreach(Renderer shieldRend in shieldTransform.GetComponentsInChildren<Renderer>())
					{
						shieldRend.material.SetColor("_TintColor", Color.Lerp(new Color(0F, 0F, 0F, 0F), shieldColour + (Color.white * opacity), opacity));
					}
				}
				else//else, visualise a normal looking shield on the player
				{
					shieldTransform.localScale = Vector3.Lerp(startScale * 0.75F, startScale, opacity);
					foreach(Renderer shieldRend in shieldTransform.GetComponentsInChildren<Renderer>())
					{
						shieldRend.material.SetColor("_TintColor", Color.Lerp(new Color(0F, 0F, 0F, 0F), shieldColour, opacity));
					}
				}
			}
		}
	}
	
	//makes the player invulnerable for a certain time
	public void Invulnerability(float duration)
	{
		//shows the shield for fake invulnerability in case it was increased before fakeInvulnerabilityTime was ever up to 0
		if(invulnerabilityTime <= 0F)
		{
			foreach(Renderer shieldRend in shieldTransform.GetComponentsInChildren<Renderer>())
			{
				shieldRend.material.SetColor("_TintColor", invulnerabilityColour);
			}
			shieldCollider.enabled = true;
			shieldTransform.localScale = startScale;
		}
		
		AudioHandler.ActivateShield(shieldTransform.position);
		// Durations add up, so two calls of 2 seconds give 4 seconds of invulnerability.
		invulnerabilityTime += duration;
	}
	
	//resets the shield powerups, and defends the player agains attacks for a short duration 
	public void Respawn()
	{
		// Opacity must be reset before Invulnerability, otherwise a leftover full shield would
		// show once the timer runs out.
		opacity = 0F;
		shieldAmount = 0;
		Invulnerability(2F);
	}
	
	//increases the player shields - if the shield wasn't there already, animation is played
	public void Increase(int amount = 1)
	{
		// Sound and collider are only set up on the transition from zero pickups, not for every
		// pickup.
		if(shieldAmount <= 0)
		{
			if(!shieldCollider.enabled)
			{
				shieldCollider.enabled = true;
				shieldTransform.localScale = startScale;
			}
			AudioHandler.ActivateShield(shieldTransform.position);
		}
		shieldAmount += amount;
	}
	
	//returns whether attacks are currently blocked by the shield
	public bool GetBlockStatus()
	{
		if(isInfinite)
		{
			return true;
		}
		if(invulnerabilityTime > 0F)
		{
			return true;
		}
		if(shieldAmount > 0)
		{
			return true;
		}
		return false;
	}
	
	//the main method used to call damage to the shield - called by the player handler when hit by shields
	public int Damage()
	{
		if(isInfinite || invulnerabilityTime > 0F)
		{
			nudges.Add(0F);
			AudioHandler.ShieldHit(shieldTransform.position);
			return 0;
		}
		
		// While the shield is still fading in it absorbs hits without losing a pickup.
		if(opacity < 1F && shieldAmount > 0)//if not at full health, and the shield is up
		{
			AudioHandler.ShieldHit(shieldTransform.position);
			return 0;
		}
		
		// Exact comparison is reliable because opacity is clamped with Mathf.Min to exactly 1.
		if(opacity == 1F)//if at full health, deplete the shield powerups, or if there are none, damage is blocked
		{
			//while at full health, if this is the last shield, disable it for full O.H.K
			if(shieldAmount == 1)
			{
				if(shieldCollider.enabled)//disables the shield if needed
				{
					shieldCollider.enabled = false;
				}
				AudioHandler.ShieldHit(shieldTransform.position);
				AudioHandler.DeActivateShield(shieldTransform.position);
				
				//an effect is emitted when the shield is unpowered
				WeaponHitHandler.EmitRing(rootTrans.position, shieldColour, 5F, 1F);
			}
			else
			{
				AudioHandler.ShieldHit(shieldTransform.position);
				nudges.Add(0F);//nudge animation is played, and the number of shields is lowered
			}		
			// At full opacity every blocked hit removes one pickup, down to zero; when the count
			// reaches zero the fade-out branch starts.
			shieldAmount = Mathf.Max(shieldAmount - 1, 0);
			return 0;
		}
		return 1;//if successfully damaged, return 1 for a single hit
	}
	
	//Enables debug mode invulnerability
	public void ToggleInvulnerability()
	{
		isInfinite = !isInfinite;
		if(isInfinite)//reveals the shield visual
		{
			shieldCollider.enabled = true;
			foreach(Renderer shieldRend in shieldTransform.GetComponentsInChildren<Renderer>())
			{
				shieldRend.material.SetColor("_TintColor", invulnerabilityColour);
			}
			AudioHandler.ActivateShield(shieldTransform.position);
		}
		else//de-activates the shield completely until respawn
		{
			shieldCollider.enabled = false;
			foreach(Renderer shieldRend in shieldTransform.GetComponentsInChildren<Renderer>())
			{
				shieldRend.material.SetColor("_TintColor", Color.black);
			}
			AudioHandler.DeActivateShield(shieldTransform.position);
		}
	}
	
	//calculates the nudge effect by going through the whole list of nudges each frame
	private float NudgeForce()
	{
		float totalNudge = 0F;
		
		// Each entry is the age of one hit; i is stepped back after RemoveAt so the element moved
		// into slot i is not skipped.
		for(int i = 0; i < nudges.Count; i ++)
		{
			// Ages are divided by nudgeDuration so the curve is sampled over 0..1 whatever the
			// duration.
			totalNudge += nudgeCurve.Evaluate(nudges[i] / nudgeDuration);
			
			nudges[i] += Time.deltaTime;
			if(nudges[i] > nudgeDuration)
			{
				nudges.RemoveAt(i);
				i --;
			}
		}
		
		return totalNudge;
	}
}
