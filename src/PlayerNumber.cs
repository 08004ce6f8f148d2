/*
 * Which player, if any, something belongs to.
 */
using UnityEngine;

public enum PlayerNumber {
	None,
	Player1,
	Player2
}
