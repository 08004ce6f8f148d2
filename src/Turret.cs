using UnityEngine;

public class Turret : MonoBehaviour
{
	private Transform myTrans;
	/// <summary>
	/// Scales the turn rate in radians per second, e.g. 0.5 turns at most half a turn, or 90
	/// degrees, each second.
	/// </summary>
	public float turnSpeed = 0.5F;//how quickly the turret turns towards the player
	
	private string targetTag = "Player";//a redundant variable for the player tag
	
	// Use this for initialization
	void Awake()
	{
		//grab a transform reference
		myTrans = transform;
	}
	
	// Update is called once per frame
	void Update()
	{
		//the direction towards the closest player
		Vector3 towardsPlayer = Vector3.Normalize(Utility.GetClosestPositionByTag(targetTag, myTrans.position) - myTrans.position);
		
		//the new direction towards the player in relation with the local positive z (forward)
		Vector3 newForward = Vector3.RotateTowards(myTrans.forward, towardsPlayer, Mathf.PI * turnSpeed * Time.deltaTime, 0F);
		
		//turn towards the new forward
		myTrans.LookAt(myTrans.position + newForward);
	}
}
