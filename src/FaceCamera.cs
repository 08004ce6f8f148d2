using UnityEngine;

/// <summary>
/// Turns the object to face directly away from the camera position, along the camera-to-object
/// line, rather than copying the camera's rotation.
/// </summary>
public class FaceCamera : MonoBehaviour {

    private Transform myTrans;
    private Transform mainCam;

	// Use this for initialization
	void Awake () 
    {
        myTrans = transform;
        mainCam = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Looking at position plus the direction away from the camera keeps the forward axis
        // pointing away from it.
        myTrans.LookAt(myTrans.position + Vector3.Normalize(myTrans.position - mainCam.position));
	}
}
