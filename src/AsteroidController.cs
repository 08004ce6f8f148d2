/*
 * Randomises a pooled asteroid each time it is enabled: it scales size and mass from the values
 * cached in Awake, tints it and launches it leftward. It deactivates itself once it leaves the
 * camera view.
 */
using UnityEngine;

public class AsteroidController : MonoBehaviour {
	
	
	private Transform myTrans;
	private Rigidbody myBody;
	private Material myMat;
	private Color myCol;
	private float startMass;
	private float startScale;
	
	public float minSize = 0.3f;
	public float maxSize = 0.45f;
	public float startForce = 3.0f;
	
	private void Awake() {
		myTrans = transform;
		myBody = rigidbody;
		myMat = renderer.material;
		myCol = myMat.color;
		startMass = myBody.mass;
		startScale = myTrans.localScale.x;
	}
	
	private void OnEnable() {
		float rand = Random.Range(minSize, maxSize);
		// Scaling from startMass and startScale rather than the current values keeps reuse from
		// compounding. A rand of 0.4 gives 0.4 of the original size and mass on every reuse.
		myBody.mass = startMass * rand;
		myTrans.localScale = Vector3.one * startScale * rand;
		myTrans.Rotate(Utility.RandomVector(360.0f));
		myMat.color = new Color(Random.Range(myCol.r * 0.8f, myCol.r), myCol.g, Random.Range(myCol.b * 0.9f, myCol.b));
		// Zeroing velocity first stops a recycled asteroid from keeping its old motion on top of
		// the new impulse.
		myBody.velocity = Vector3.zero;
		myBody.AddForce(GetSpawnForce(), ForceMode.Impulse);
	}
	
	private void Update () {
		
	}
	
	private Vector3 GetSpawnForce() {
		Vector3 force = new Vector3(-1.0f, Random.Range(-0.5f, 0.5f), 0.0f);
		force.Normalize();
		// Multiplying by mass means the impulse always gives a speed of startForce, 3 units per
		// second by default, whatever the asteroid's size.
		force *= startForce * myBody.mass;
		return force;
	}
	
	private void OnBecameInvisible() {
		gameObject.SetActive(false);
	}
}
