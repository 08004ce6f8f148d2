/*
 * Offsets the camera by the summed force of all active shakes. Each shake pushes along the
 * direction from its origin to the camera, with strength from a shared curve. The same magnitude
 * brightens a flash material and lowers AudioHandler's sfxVolume.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraShaker : MonoBehaviour {
	
	public AnimationCurve shakeCurve;
	private List<CameraShake> cameraShakes;
	
	private Transform myTrans;
	private Material flashMat;
	private Vector3 startPos;
	
	private void Start() {
		myTrans = transform;
		startPos = myTrans.position;
		cameraShakes = new List<CameraShake>();
		flashMat = GetComponentInChildren<MeshRenderer>().material;
	}
	
	private void Update() {
		if(OptionsManager.Instance.CurrentSettings.screenShake)
			UpdateShaking();
	}
	
	public void Shake(Vector3 originPoint, float duration = 0.5f, float force = 0.5f) {
		if (OptionsManager.Instance.CurrentSettings.screenShake)
			cameraShakes.Add(new CameraShake(originPoint, shakeCurve, duration, force));
	}
	
	public static void ScreenShake(Vector3 originPoint, float duration = 0.5f, float force = 0.5f) {
		if (OptionsManager.Instance.CurrentSettings.screenShake)
			Camera.main.GetComponent<CameraShaker>().Shake(originPoint, duration, force);
	}
	
	private void UpdateShaking() {
		Vector3 force = Vector3.zero;
		
		for (int i = 0; i < cameraShakes.Count; i++) {
			if (cameraShakes[i] == null)
				continue;
			
			Vector3 curF = cameraShakes[i].UpdateForce();
			if (cameraShakes[i].GetIsDone()) {
				cameraShakes.RemoveAt(i);
				// Stepping back after RemoveAt keeps the next shake from being skipped.
				i--;
				continue;
			}
			force += curF;
		}
		flashMat.SetColor("_Color", Color.gray * force.magnitude);
		AudioHandler.Instance.sfxVolume = 1.0f;
		// A magnitude of 0.3 gives sfxVolume 0.7 and a gray flash at 0.3.
		AudioHandler.Instance.sfxVolume *= (1.0f-force.magnitude);
		myTrans.position = startPos + force;
	}
}

public class CameraShake {
	private float totalDuration;
	private float amount;
	private float lifeTime;
	private Vector3 direction;
	private AnimationCurve shakeCurve;
	
	public CameraShake(Vector3 originPoint, AnimationCurve curve, float shakeDuration = 0.5f, float shakeAmount = 0.5f) {
		direction = Vector3.Normalize(Camera.main.transform.position - originPoint);
		totalDuration = shakeDuration;
		shakeCurve = curve;
		amount = shakeAmount;
		lifeTime = 0.0f;
	}
	
	public bool GetIsDone() {
		// This is checked after UpdateForce has advanced lifeTime, so the force sampled in the
		// frame that crosses the duration is discarded.
		return lifeTime > totalDuration;
	}
	
	public Vector3 UpdateForce() {
		// The force is sampled before lifeTime advances, so the first frame uses curve(0). A curve
		// peak of 1 with amount 0.5 moves the camera 0.5 units.
		Vector3 newForce = direction * shakeCurve.Evaluate(lifeTime / totalDuration) * amount;
		lifeTime += Time.deltaTime;
		return newForce;
	}
}
