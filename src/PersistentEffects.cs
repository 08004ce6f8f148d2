using UnityEngine;

public class PersistentEffects : MonoBehaviour
{
	public static PersistentEffects Instance;
	
	public AudioClip menuSelect;
	
	private AudioSource myAudio;
	
	//Kept between scenes, so a sound played before a scene change is not cut off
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
		
		myAudio = audio;
		DontDestroyOnLoad(gameObject);
	}
	
	public void MenuSelect()
	{
		myAudio.PlayOneShot(menuSelect);
	}
}
