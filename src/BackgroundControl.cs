/*
 * Scrolls a background piece left with depth-based parallax. Once it leaves the view, it moves to
 * a random depth and height just past the right edge.
 */
using UnityEngine;

public class BackgroundControl : MonoBehaviour {
	private Transform myTrans;
	
	public float scrollSpeed = 1.0f;
	
	public float minDistance = 12.0f;
	public float maxDistance = 20.0f;
	
	void Start () {
		myTrans = transform;
		GetComponentInChildren<Renderer>().sortingOrder = -2;
	}
	
	void Update () {
		// The speed factor is 2 - z/maxDistance: at z 20 it is 1 and at z 12 it is 1.4, so nearer
		// pieces move faster.
		myTrans.Translate(-Vector3.right * Time.deltaTime * scrollSpeed * (2.0f - myTrans.position.z / maxDistance));
	}
	
	void OnBecameInvisible() {
		float spawnDistance = Random.Range(minDistance, maxDistance);
		float tbBorder = Utility.GetCameraTopBorder(16.0f + spawnDistance);
		myTrans.position = new Vector3(Utility.GetCameraRightBorder(16.0f + spawnDistance) + myTrans.localScale.x * 0.5f, Random.Range (-tbBorder, tbBorder), spawnDistance);
	}
}
