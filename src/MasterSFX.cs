using UnityEngine;

/// <summary>
/// One-shot sound player that follows the SFX volume from AudioHandler.
/// </summary>
public class MasterSFX : MonoBehaviour
{
	private AudioSource myAudio;
	private AudioHandler masterAudio;
	private GameObject myObj;
	
	public static MasterSFX Instance;
	
	void Awake ()
	{
		if(!Instance)
			Instance = this;
		
		myAudio = audio;
		masterAudio = AudioHandler.Instance;
	}
	
	void Update ()
	{
		// Read every frame so volume changes apply at once.
		myAudio.volume = masterAudio.sfxVolume;
	}
	
	public static void Play (AudioClip clip)
	{
		Instance.PlayClip(clip);
	}
	
	public void PlayClip (AudioClip clip)
	{
		//Needs an AudioPeer, because the sound will cut off when the game is over.
		if(!GameController.controller.GameOver)
			myAudio.PlayOneShot(clip);
	}
}
