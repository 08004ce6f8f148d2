using UnityEngine;

//How does the projectile behave
public enum TrajectoryType
{
  /// <summary>
  /// Path a projectile follows after firing.
  /// </summary>
  Straight,
  Curve,
  Sine,
  Homing
}
