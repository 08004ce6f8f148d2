using UnityEngine;

public class Settings : MonoBehaviour
{
	//singleton
	public static Settings Instance;
	
	//The amount of local players - also used by other scripts to access how many players there are
	public int playerCount = 1;
	
	//Sets up the singleton and prevents the game object from being destroyed between scenes
	void Awake()
	{
		// Only the first instance becomes the singleton and is kept across scene loads.
		if(!Instance)
	 	{
			Instance = this;
		}
		else
		{
			//a copy from a reloaded scene goes, so only the kept one stays
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
	}
}
