/*
 * Drives a timed beam weapon. Shoot arms it for duration seconds, and each Update pulses its
 * thickness and tint along a shared curve, stretches it to the nearest barrier, and damages
 * targets in a sphere sweep while the pulse is strong.
 */
using UnityEngine;
using System.Collections.Generic;

public class Beam : MonoBehaviour {
	private Transform myTrans;
	private Renderer myRend;
	
	private float durationLeft;
	
	public int damage = 10;
	public float duration = 0.25f;
	public Color myCol;
	public float size = 1.0f;
	private float pulseFloat;
	
	private List<HealthHandler> hitTargets;
	
	public WeaponType myType;
	
	public string targetTag = "Enemy";
	Ray checkRay;
	
	public Texture2D mySprite;
	
	private void Awake () {
		myTrans = transform;
		myRend = GetComponentInChildren<MeshRenderer>();
		hitTargets = new List<HealthHandler>();
	}
	
	private void Start () {
		myTrans.LookAt(myTrans.position + myTrans.parent.forward);
		if (myType != null)
			myCol = myType.colour;
	}
	
	private void Update () {
		if (durationLeft > 0) {
			// The elapsed fraction runs from 0 to 1 as durationLeft falls, so the curve shape sets
			// both thickness and fade.
			pulseFloat = WeaponTypeHandler.basicPulseCurve.Evaluate(1.0f - durationLeft / duration);
			myTrans.localScale = new Vector3(myTrans.localScale.x, pulseFloat * size, myTrans.localScale.z);
			myRend.material.SetColor("_TintColor", new Color(myCol.r, myCol.g, myCol.b, myCol.a * 0.5f * pulseFloat));
			durationLeft -= Time.deltaTime;
			
			if (pulseFloat > 0.0f) {
				checkRay = new Ray(myTrans.position, myTrans.forward);
				// 64 is the reach when no barrier is hit. The visual length is half the distance
				// on the z scale, so 32 by default.
				float curBarrierDist = 64.0f;
				foreach (RaycastHit rcHit in Physics.RaycastAll(checkRay)) {
					Collider col = rcHit.collider;
					if (col.tag == targetTag && col.GetComponent<Barrier>() != null && rcHit.distance < curBarrierDist) {
						curBarrierDist = rcHit.distance;
					}
				}
				
				if (curBarrierDist < 64.0f) {
					WeaponHitHandler.EmitBarrierHit(checkRay.GetPoint(curBarrierDist), myCol, 1.0f, 1.0f);
				}
				myTrans.localScale = new Vector3(myTrans.localScale.x, myTrans.localScale.y, curBarrierDist * 0.5f);
				
				if (pulseFloat > 0.5f) {
					// Damage only applies while the pulse exceeds 0.5. The sweep stops at the
					// barrier, so targets behind it are missed.
					foreach(RaycastHit rcHit in Physics.SphereCastAll(checkRay, size * 0.5f, curBarrierDist)) {
						Rigidbody body = rcHit.rigidbody;
						if (body != null) {
							if (rcHit.collider.name != "Barrier") {
								HealthHandler bodyHealth = rcHit.rigidbody.GetComponent<HealthHandler>();
								if (bodyHealth != null) {
									if (!hitTargets.Contains(bodyHealth)) {
										if (bodyHealth.tag == targetTag || bodyHealth.tag == "Neutral") {
											bodyHealth.Damage(damage);
											WeaponHitHandler.Flash(rcHit.point, myCol, 1.0f, 1.0f);
										}
										// Non-matching bodies are recorded too, so each
										// HealthHandler is judged once per shot and hit at most
										// once.
										hitTargets.Add(bodyHealth);
									}
								}
							}
						}
					}
				}
			}
		}
		else {
			if (myRend.enabled)
				myRend.enabled = false;
		}
	}
	
	public void Shoot() {
		if (durationLeft <= 0.0f) {
			if (targetTag == "Enemy")
				AudioHandler.ShootBeam(myTrans.parent.position);
			else
				AudioHandler.EnemyBeam(myTrans.parent.position);
			// Shoot does nothing while a shot is live. Clearing here lets the same targets be hit
			// again on the next shot.
			hitTargets.Clear();
			myRend.enabled = true;
			durationLeft = duration;
		}
	}
}
