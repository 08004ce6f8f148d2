/*
 * Writes debug messages to the Unity console, each prefixed with the game-time stamp from
 * Utility.GetFormattedTime; overloads take a number, text, text plus the calling component, or a
 * collision.
 */
using UnityEngine;

public class BugSlayer {
	
	//General debugger
	public static void Slay(int debug)
	{
		Debug.Log(Utility.GetFormattedTime() + ": " + debug);
	}

	public static void Slay(float debug)
	{
		Debug.Log(Utility.GetFormattedTime() + ": " + debug);
	}
	
	public static void Slay(string debug)
	{
		Debug.Log(Utility.GetFormattedTime() + ": " + debug);
	}
	
	public static void Slay (string debug, MonoBehaviour caller)
	{
		Debug.Log(Utility.GetFormattedTime() + ": " + caller + ": " + debug);
	}

	//Collision debugger
	public static void Slay(Collision collision)
	{
		string retStr = "Colliding with";

		if(collision.contacts.Length == 0){
			retStr += " nothing.";
		}else if(collision.contacts.Length  == 1){
			retStr += " " + collision.contacts[0].otherCollider.name + ".";
		}else{
			retStr += " " + collision.contacts.Length + "objects: " + collision.contacts[0].otherCollider.name;
			// Adds each further contact's collider after a semicolon, so a collider touching at
			// several points is listed once per contact point.
			for(int i = 1; i < collision.contacts.Length; i++){
				retStr += "; " + collision.contacts[i].otherCollider.name;
			}
			retStr += ".";
		}

		Debug.Log(Utility.GetFormattedTime() + ": " + retStr);
	}

	
}
