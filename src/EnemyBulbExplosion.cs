/*
 * Runs a growing explosion that damages players. Activate positions and starts it, and Update
 * scales and tints it along ExplosionHandler's curves and hurts each player inside it at most
 * once. At the end it deactivates, so GetIsReady reports it free for reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyBulbExplosion : MonoBehaviour {
	GameObject myObj;
	Transform myTrans;
	
	int damage = 100;
	
	float size = 50.0f;
	
	float totalDuration;
	float currentDuration;
	
	Material[] myMats;
	Renderer[] myRends;
	
	List<HealthHandler> hitTargets;
	
	void Awake() {
		myObj = gameObject;
		myTrans = transform;
		myRends = GetComponentsInChildren<Renderer>();
		myMats = new Material[myRends.Length];
		
		for (int i = 0; i < myRends.Length; i++) {
			// Each renderer's material instance is cached once so AdjustColour can retint all of
			// them every frame.
			myMats[i] = myRends[i].material;
		}
	}
	
	void Update() {
		if (currentDuration < totalDuration) {
			myTrans.localScale = Vector3.one * size * ExplosionHandler.sizeCurve.Evaluate(currentDuration / totalDuration);
			AdjustColour();
			// Clamping to totalDuration makes the last frame meet the end test below and
			// deactivate.
			currentDuration = Mathf.Min(currentDuration + Time.deltaTime, totalDuration);
		}
		
		if (currentDuration <= totalDuration * 0.5f) {  //damage only in first half
			foreach (Transform player in PlayerController.Players) {
				// Reach is 0.4 of the current scale; with size 50 and a curve value of 1 that is
				// 20 units.
				if (Vector3.Distance(player.position, myTrans.position) <= 0.4f * myTrans.localScale.x) {
					HealthHandler ph = player.GetComponent<HealthHandler>();
					if (ph != null && !hitTargets.Contains(ph)) {
						ph.Damage(damage);
						hitTargets.Add(ph);
					}
				}
			}
		}
		
		if (currentDuration >= totalDuration) {
			myObj.SetActive(false);
		}
	}
	
	public void Activate(Vector3 position, float duration = 0.5f, bool screenShake = true) {
		if (screenShake)
			CameraShaker.ScreenShake(position, duration, 0.25f);
		totalDuration = duration;
		currentDuration = 0.0f;
		hitTargets = new List<HealthHandler>();
		myObj.SetActive(true);
		myTrans.position = position;
	}
	
	void AdjustColour() {
		Color newCol = Color.gray * ExplosionHandler.colourCurve.Evaluate(currentDuration / totalDuration);
		
		foreach(Material m in myMats) {
			m.SetColor("_TintColor", newCol);
		}
	}
	
	public bool GetIsReady() {
		if (myObj == null)
			myObj = gameObject;
		if (myObj.activeSelf)
			return false;
		return true;
	}
}
