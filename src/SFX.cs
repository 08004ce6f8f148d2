using UnityEngine;
using System.Collections;

/// <summary>
/// Pooled one-shot sound player; it hides its own object when the clip ends, which is what lets the
/// pool reuse it.
/// </summary>
public class SFX : MonoBehaviour
{
	
	private AudioSource myAudio;
	private AudioHandler masterAudio;
	
	private Transform myTrans;
	private GameObject myObj;
	
	private bool compress = true;//is affected by the master SFX volume
	private float myVolume = 0.5F;
	
	// Use this for initialization
	void Awake()
	{
		myAudio = audio;
		myTrans = transform;
		myObj = gameObject;
		
		masterAudio = AudioHandler.Instance;	
	}
	
	void Update()
	{
		//sets the sound effect volume according to the master volume (only if the bool is true)
		if(compress && !GameController.controller.GameOver)
		{
			myAudio.volume = myVolume * masterAudio.sfxVolume;
		}
	}
	
	//Updates the sound effect volume (use this to play a static sound effect)
	public void SetVolume(float volume)
	{
		myVolume = volume;
		myAudio.volume = volume;
	}
	
	//Plays the given audio and then de-activates when it is done
	private void Setup(AudioClip clip, Vector3 position, int priority = 128, float volume = 0.5F)
	{
		StartCoroutine(DeActivate(clip.length));
		myTrans.position = position;
		
		//volume is no more than 1, so one oneshot
		if(volume <= 1)
		{
			myVolume = volume;
			myAudio.PlayOneShot(clip);
		}
		else//otherwise, play multiple one-shots
		{
			myVolume = 1F;
			// Volume above 1 is split into stacked one-shots of at most 1 each, e.g. 2.5 plays at
			// 1, 1 and 0.5.
			for(; volume > 0F; volume --)
			{
				myAudio.PlayOneShot(clip, Mathf.Min(volume, 1F));
			}
		}
		
		myAudio.priority = priority;
	}
	
	//the main playback method, for use on individual sound effects
	public void Play(AudioClip clip, Vector3 position, bool isCompressed, int priority = 128, float volume = 0.5F, float pitch = 1F)
	{
		if(!GameController.controller.GameOver)
		{
			Setup(clip, position, priority, volume);
			myAudio.pitch = pitch;
			
			//sets whether or not the shot is compressed so that master volume is applied or not
			if(!isCompressed)
			{
				myAudio.volume = myVolume;
				compress = false;
			}
			else
			{
				myAudio.volume = myVolume * masterAudio.sfxVolume;
				compress = true;
			}
		}
	}
	
	public void Play(AudioClip clip, Vector3 position, bool isCompressed, float volume = 0.5F, int priority = 128)
	{
		if(!GameController.controller.GameOver)
		{
			Setup(clip, position, priority, volume);
			// This overload randomises pitch between 0.9 and 1.1 so repeated clips sound less
			// uniform.
			myAudio.pitch = Random.Range(0.9F, 1.1F);
			
			if(!isCompressed)
			{
				myAudio.volume = myVolume;
				compress = false;
			}
			else
			{
				myAudio.volume = myVolume * masterAudio.sfxVolume;
				compress = true;
			}
		}
	}
	
	//hides the game object
	private IEnumerator DeActivate(float time)
	{
		yield return new WaitForSeconds(time);
		myObj.SetActive(false);
	}
}
