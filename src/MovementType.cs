/*
 * The movement patterns the game tells apart.
 */
using UnityEngine;

public enum MovementType
{
	Straight,
	Diagonal,
	Sinusoidal_Rotating,
	Sinusoidal
}
