using UnityEngine;

//How does the projectile behave
public enum ProjectileType
{
	/// <summary>
	/// Energy and Solid pick firing sounds; Beam makes a weapon use a Beam child instead of the
	/// pool.
	/// </summary>
	None,
  Energy,
  Solid,
  Beam
}
