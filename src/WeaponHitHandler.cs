/*
 * Plays hit effects by emitting particles from assigned particle systems at a world position, in a
 * given colour, scale and duration. The first instance to wake becomes the static handler. The
 * static Flash, EmitRing and EmitBarrierHit calls go through it, so that Awake must run before
 * them. GetHandler looks the component up under the GameController-tagged object.
 */
using UnityEngine;

public class WeaponHitHandler : MonoBehaviour {

	public static WeaponHitHandler handler;
	public ParticleSystem Core;
	public ParticleSystem Ring;
	public ParticleSystem Glow;
	public ParticleSystem BarrierHit;

	void Awake()
	{
		if(handler == null)
		{
			handler = this;
		}
	}

	public static WeaponHitHandler GetHandler ()
	{
		return GameObject.FindGameObjectWithTag("GameController").GetComponentInChildren<WeaponHitHandler>();
	}

	public static void Flash (Vector3 position, Color colour, float scale = 1, float duration = 1)
	{
		handler.HitVisual(position, colour, scale, duration);
	}

	public static void EmitRing (Vector3 position, Color colour, float scale = 1, float duration = 1)
	{
		handler.RingVisual(position, colour, scale, duration);
	}
	
	public static void EmitBarrierHit (Vector3 position, Color colour, float scale = 1, float duration = 1)
	{
		handler.BarrierVisual(position, colour, scale, duration);
	}
	
	public void HitVisual (Vector3 position, Color colour, float scale = 1, float duration = 1)
	{
		// A hit stacks three particles at 2.5, 1.5 and 8 times the scale, with lifetimes of 0.4,
		// 0.3 and 0.5 times the duration.
		Core.Emit(position, Vector3.zero, scale * 2.5f, 0.4f * duration, colour);
		Ring.Emit(position, Vector3.zero, scale * 1.5f, 0.3f  * duration, colour);
		Glow.Emit(position, Vector3.zero, scale * 8, 0.5f * duration, colour);
	}
	
	public void RingVisual (Vector3 position, Color colour, float scale = 1, float duration = 1)
	{
		Ring.Emit(position, Vector3.zero, scale * 1.5f, 0.3f  * duration, colour);
		Ring.Emit(position, Vector3.zero, scale * 1.5f, 0.3f  * duration, colour);
	}
	
	public void BarrierVisual (Vector3 position, Color colour, float scale = 1, float duration = 1)
	{
		BarrierHit.Emit(position, Vector3.zero, scale * 1.5f, 0.3f  * duration, colour);
	}
	

	
}
