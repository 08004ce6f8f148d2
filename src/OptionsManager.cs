using UnityEngine;

public class OptionsManager : MonoBehaviour
{
	//singleton
	public static OptionsManager Instance;
	
	[System.Serializable]
	public class GameSettings
	{
		public bool music = true;
		public bool screenShake = true;
	}
	
	public GameSettings CurrentSettings = new GameSettings();
	
	//Sets up the singleton and keeps the options between scenes
	void Awake()
	{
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
