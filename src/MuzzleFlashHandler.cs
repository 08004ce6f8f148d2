using UnityEngine;

public class MuzzleFlashHandler : MonoBehaviour
{
	public static MuzzleFlashHandler Instance;
	public ParticleSystem flash;
	
	void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
		}
	}
	
	public void DoFlash(Transform muzzle, Color colour, float duration, float scale)
	{
		// One still particle at the muzzle, sized and timed by the weapon type.
		flash.Emit(muzzle.position, Vector3.zero, scale, duration, colour);
	}
}
