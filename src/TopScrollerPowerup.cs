using UnityEngine;

public class TopScrollerPowerup : MonoBehaviour
{
	public int healAmount = 10;
	public int energyAmount;
	
	private Transform model;
	
	// Use this for initialization
	void Start()
	{
		// The first child renderer gets the bobbing motion while the root keeps the actual
		// position and collider.
		model = GetComponentInChildren<Renderer>().transform;
	}
	
	// Update is called once per frame
	void Update()
	{
		//pretty rotate
		model.transform.Rotate(Vector3.one * 90F * Time.deltaTime);
		
		//move up and down and sideways
		model.transform.position = transform.position + (Vector3.up * Utility.TimeSine(2F) * 0.5F);
		model.transform.position += (Vector3.right * Utility.TimeSine(5F) * 0.2F);
		
		//always moves right
		transform.position += transform.right * Time.deltaTime;
	}
	
	//Collision check, for handing out the bonus when the player flies into it
	void OnCollisionEnter(Collision collision)
	{
		
		// Several contacts can come from one player collision; healAmount and energyAmount are
		// zeroed so the bonus is granted only once.
		foreach(ContactPoint contact in collision.contacts)
		{
			//only trigger from the player
			if(contact.otherCollider.tag == "Player")
			{
				//grab the handlers that deal with healing and energy
				HealthHandler healthHandler = contact.otherCollider.GetComponent<HealthHandler>();
				TopScrollerGenerator generatorHandler = contact.otherCollider.GetComponent<TopScrollerGenerator>();
				
				//as long as it is a heart, heal away
				if(healAmount > 0)
				{
					// A player-tagged collider without a HealthHandler, or without a
					// TopScrollerGenerator for a gem, throws here.
					healthHandler.Heal(healAmount, false);
					healAmount = 0;
				}
				
				//as long as it is a gem, charge away
				if(energyAmount > 0)
				{
					generatorHandler.Modify(energyAmount);
					energyAmount = 0;
				}
				
				//get rid of this powerup once done
				Destroy(gameObject);
			}
		}
		//end collision check
	}
}
