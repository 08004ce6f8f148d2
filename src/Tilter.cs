using UnityEngine;

public class Tilter : MonoBehaviour
{
	public Vector3 tiltAmount;
	public float tiltFrequency = 1F;
	
	private Quaternion startRot;
	private Transform myTrans;
	
	// Use this for initialization
	void Start()
	{
		myTrans = transform;
		startRot = myTrans.localRotation;
	}
	
	// Update is called once per frame
	void Update()
	{
		// Restoring the start rotation first keeps the tilt an oscillation about a fixed pose
		// rather than an accumulating turn.
		myTrans.localRotation = startRot;//fixes a messed up look rotation which can happen from bullets
		myTrans.Rotate(tiltAmount * Utility.TimeSine(tiltFrequency));
	}
}
