using UnityEngine;

//Utility class used to spawn objects and rotate them randomly
public class SpawnRotator : MonoBehaviour
{
	private Transform myTrans;
	
	// Use this for initialization
	void Awake()
	{
		myTrans = transform;
		// Rotate adds to the current rotation, so the random spin builds up every time the object
		// is re-enabled.
		myTrans.Rotate(Utility.RandomVector(360F));
	}
	
	// rotates randomly each time the object is enabled
	void OnEnable()
	{
		myTrans.Rotate(Utility.RandomVector(360F));
	}
}
