using UnityEngine;

//What power does the powerup unleash
public enum PowerupType
{
	/// <summary>
	/// Each value is one power a pickup grants.
	/// </summary>
	Shield,
	Bomb,
	Missile,
	Beam,
	Cannon,
	Torpedo
}
