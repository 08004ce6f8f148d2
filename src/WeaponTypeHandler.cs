/*
 * Finds WeaponType components among the game controller's children by object name. The runtime
 * lookups use GameController.controller. The Editor-prefixed ones find the controller by its
 * GameController tag instead, so they work when that static reference is unset. Awake registers
 * the first instance as handler and copies its beamCurve into the shared basicPulseCurve once.
 */
using UnityEngine;

public class WeaponTypeHandler : MonoBehaviour {

	public static WeaponTypeHandler handler;
	public Transform weaponTypePrefab;
	public AnimationCurve beamCurve;
	public static AnimationCurve basicPulseCurve;

	void Awake()
	{
		if(handler == null)
		{
			handler = this;
		}

		if(basicPulseCurve == null)
		{
			basicPulseCurve = beamCurve;
		}
	}
	
	//Fetch weaponTypeNames from children under gameController
	public static string[] GetWeaponTypeNames ()
	{
		WeaponType[] wChildren =  GameController.controller.GetComponentsInChildren<WeaponType>();
		string[] retStrings = new string[wChildren.Length];
		for(int i = 0; i < wChildren.Length; i++){
			retStrings[i] = wChildren[i].name;
		}
		return retStrings;
	}
	
	public static string[] EditorGetWeaponTypeNames ()
	{
		GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
		
		WeaponType[] wChildren =  gameController.GetComponentsInChildren<WeaponType>();
		string[] retStrings = new string[wChildren.Length];
		for(int i = 0; i < wChildren.Length; i++){
			retStrings[i] = wChildren[i].name;
		}
		return retStrings;
	}
	
	public static WeaponType EditorGetWeaponTypeByName (string name)
	{
		GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
		WeaponType[] wChildren =  gameController.GetComponentsInChildren<WeaponType>();
		foreach(WeaponType wChild in wChildren)
		{
			if(wChild.name == name)
			{
				return wChild;
			}
		}
		
		return null;
	}
	
	public static WeaponType GetWeaponTypeByName (string name)
	{
		WeaponType[] wChildren =  GameController.controller.GetComponentsInChildren<WeaponType>();
		foreach(WeaponType wChild in wChildren)
		{
			// The first exact name match in GetComponentsInChildren order wins; null when none
			// matches, which Weapon treats as autofire off.
			if(wChild.name == name)
			{
				return wChild;
			}
		}
		
		return null;
	}
}
