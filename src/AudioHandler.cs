/*
 * Plays music and pooled sound effects. Update starts the intro clip and schedules the main loop
 * to follow it, then flushes the positional requests queued this frame. The public shot, explosion
 * and shield methods queue one request per clip through AddPositionalSFX. HandlePositionalSFX
 * merges requests for the same clip into one playback at their mean position and pitch, and hands
 * it to a free SFX object from a child pool that PlayAudio grows on demand. A few sounds skip the
 * queue and go straight to MasterSFX.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioHandler : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to wake; later instances keep running but do not replace it. The
	/// static shortcuts all route through it.
	/// </summary>
	public static AudioHandler Instance;
	private AudioSource myAudio;
	private Transform myTrans;
	public float sfxVolume = 1.0f;
	
	/// <summary>
	/// Target pool size. Awake subtracts existing SFX children, so the pool totals 32 when fewer
	/// than 32 are already present.
	/// </summary>
	private int pooledAmount = 32;
	private List<SFX> pooledSFX;
	
	public AudioSource introPlayer;
	
	[HideInInspector]
	public float volumeMultiplier = 1.0f;
	
	public float masterVolume = 0.75f;
	
	//SFX
	public AudioClip energyShot;
	public AudioClip missileShot;
	public AudioClip explosion;
	public AudioClip powerUp;
	public AudioClip hit;
	public AudioClip enemyShot;
	public AudioClip collision;
	public AudioClip shieldHit;
	public AudioClip shieldActivate;
	public AudioClip shieldDeActivate;
	public AudioClip bomb;
	public AudioClip beamShot;
	public AudioClip enemyBeam;
	public AudioClip rocketShot;
	public AudioClip smallEnergy;
	public AudioClip bGMusic;
	public AudioClip bGMusicIntro;
	
	[System.Serializable]
	private struct SFXData {
		public AudioClip clip;
		public List<Vector3> positions;
		public List<float> pitches;
		public int priority;
		public bool compression;
		public float volume;
		public SFXData (AudioClip thisClip, Vector3 thisPosition, float thisPitch, float thisVolume, int thisPriority, bool thisCompression) {
			positions = new List<Vector3>();
			pitches = new List<float>();
			clip = thisClip;
			priority = thisPriority;
			volume = thisVolume;
			compression = thisCompression;
			positions.Add(thisPosition);
			pitches.Add(thisPitch);
		}
	}
	
	private float volume = 1.0f;
	
	//SFX
	public Transform sFXPrefab;
	private List<SFXData> positionalSFX;
	
	private void Awake() {
		if (Instance == null) {
			Instance = this;
		}
		
		myTrans = transform;
		pooledSFX = new List<SFX>();
		myAudio = audio;
		foreach (SFX s in myTrans.GetComponentsInChildren<SFX>()) {
			pooledAmount--;
			pooledSFX.Add(s);
		}
		
		for (int i = 0; i < pooledAmount; i++) {
			AddSFX();
		}
		positionalSFX = new List<SFXData>();
	}

	private void Start () {
	
	}
	
	private void Update () {
		if (OptionsManager.Instance.CurrentSettings.music) {
			// The intro is started on the DSP clock and the main music is scheduled to begin
			// exactly when it ends. Neither restarts while either one is playing.
			if (!introPlayer.isPlaying && !myAudio.isPlaying) {
				double startTime = AudioSettings.dspTime;
				introPlayer.Play();
				myAudio.PlayScheduled(startTime + introPlayer.clip.length);
			}
		}
		HandlePositionalSFX();
		
		// With music off the volume is left untouched, but positional effects were already flushed
		// above.
		if (!OptionsManager.Instance.CurrentSettings.music) {
			return;
		}
		
		SetVolume(volume * volumeMultiplier);
	}
	
	public void SetVolume(float volume) {
		myAudio.volume = volume;
		introPlayer.volume = volume;
	}
	
	//SFX
	private SFX AddSFX() {
		Transform sfxTransform = (Transform)Instantiate(sFXPrefab);
		sfxTransform.parent = myTrans;
		SFX sfx = sfxTransform.GetComponent<SFX>();
		pooledSFX.Add(sfx);
		return sfx;
	}
	
	private void PlayAudio(Vector3 position, AudioClip audioClip, int priority = 128, float pitch = 1.0f, float volume = 0.5f, bool compress = true) {
		// Any inactive pooled object counts as free. The first one is taken, and when all are busy
		// the pool grows by one permanently.
		List<SFX> freeSFX = pooledSFX.FindAll(delegate(SFX sfx) { return !sfx.gameObject.activeSelf; });
		SFX player;
		if (freeSFX.Count > 0) {
			player = freeSFX[0];
		}
		else {
			player = AddSFX();
		}
		player.gameObject.SetActive(true);
		player.Play(audioClip, position, compress, priority, volume, pitch);
	}
	
	//SFX
	private void AddPositionalSFX(Vector3 position, AudioClip clip, int priority = 128, float volume = 0.5f, bool compression = true) {
		// Requests for the same clip in one frame collapse into one entry. SFXData is a struct, so
		// sameClip[0] is a copy, but its lists are shared references, so adding to them changes
		// the stored entry.
		List<SFXData> sameClip = positionalSFX.FindAll(delegate(SFXData sfx) { return sfx.clip == clip; });
		if (sameClip.Count == 0) {
			positionalSFX.Add(new SFXData(clip, position, Random.Range (0.9f, 1.1f), volume, priority, compression));
		}
		else {
			sameClip[0].positions.Add(position);
			sameClip[0].pitches.Add(Random.Range (0.9f, 1.1f));
		}
	}
	private void HandlePositionalSFX() {
		Vector3 averagePosition;
		float averagePitch;
		float totalVolume;
		foreach (SFXData s in positionalSFX) {
			averagePosition = Vector3.zero;
			averagePitch = 0.0f;
			totalVolume = 0.0f;
			foreach (Vector3 v in s.positions) {
				averagePosition += v;
				// Volume is summed per request while position and pitch are averaged. Three
				// explosions queued at masterVolume 0.75 play once at 2.25.
				totalVolume += s.volume;
			}
			foreach (float v in s.pitches) {
				averagePitch += v;
			}
			averagePosition /= s.positions.Count;
			averagePitch /= s.pitches.Count;
			PlayAudio(averagePosition, s.clip, s.priority, averagePitch, totalVolume, s.compression);
		}
		// Clearing after playback means each request sounds at most once, and requests from later
		// frames start a fresh batch.
		positionalSFX.Clear();
	}
	
	[ContextMenu("Play Energy Weapon Shot")]
	public static void ShootEnergyWeapon(Vector3 position) {
		Instance.EnergyShot(position);
	}
	
	//LASER SFX (positional)
	public void EnergyShot(Vector3 position) {
		// Priority values pass unchanged to SFX.Play, which decides what they mean.
		AddPositionalSFX(position, energyShot, 25, masterVolume);
	}
	[ContextMenu("Play Missile Shot")]
	public static void ShootMissile(Vector3 position) {
		Instance.MissileShot(position);
	}
	public void MissileShot(Vector3 position) {
		AddPositionalSFX(position, missileShot, 235, masterVolume);
	}
	[ContextMenu("Play Beam Shot")]
	public static void ShootBeam(Vector3 position) {
		Instance.BeamShot(position);
	}
	public void BeamShot(Vector3 position) {
		AddPositionalSFX(position, beamShot, 25, masterVolume);
	}
	[ContextMenu("Play Explosion SFX")]
	public static void Explosion(Vector3 position, bool compression = true) {
		Instance.PlayExplosionSound(position, compression);
	}
	public void PlayExplosionSound(Vector3 position, bool compression = true) {
		AddPositionalSFX(position, explosion, 30, masterVolume, compression);
	}
	public static void Powerup(Vector3 position) {
		Instance.PlayPowerupSound(position);
	}
	[ContextMenu("Play Powerup SFX")]
	public void PlayPowerupSound(Vector3 position) {
		AddPositionalSFX(position, powerUp, 10, masterVolume);
	}
	public static void Hit(Vector3 position) {
		// The hit sound goes through MasterSFX and does not use the position.
		Instance.PlayHitSound();
	}
	public void PlayHitSound() {
		MasterSFX.Play(hit);
	}
	public static void EnemyShot(Vector3 position) {
		Instance.PlayEnemyShotSound(position);
	}
	[ContextMenu("Play Enemy Shot SFX")]
	public void PlayEnemyShotSound(Vector3 position) {
		AddPositionalSFX(position, enemyShot, 240, masterVolume);
	}
	public static void EnemyBeam(Vector3 position) {
		Instance.PlayEnemyBeamSound(position);
	}
	[ContextMenu("Play Enemy Beam SFX")]
	public void PlayEnemyBeamSound(Vector3 position) {
		AddPositionalSFX(position, enemyBeam, 20, masterVolume);
	}
	public static void ShootRocket(Vector3 position) {
		Instance.PlayRocketSound(position);
	}
	[ContextMenu("Play Rocket Shot SFX")]
	public void PlayRocketSound(Vector3 position) {
		// Rocket and small shots are scaled down from masterVolume, to a half and a tenth
		// respectively.
		AddPositionalSFX(position, rocketShot, 25, masterVolume*0.5f);
	}
	public static void ShootSmall(Vector3 position) {
		Instance.PlaySmallShotSound(position);
	}
	public void PlaySmallShotSound(Vector3 position) {
		AddPositionalSFX(position, smallEnergy, 40, masterVolume*0.1f);
	}
	public static void Collide() {
		Instance.PlayCollideSound();
	}
	[ContextMenu("Play Collide SFX")]
	public void PlayCollideSound() {
		MasterSFX.Play(collision);
	}
	public static void Bomb(Vector3 position) {
		Instance.PlayBombSound(position);
	}
	[ContextMenu("Play Bomb SFX")]
	public void PlayBombSound(Vector3 position) {
		// Bomb passes compression false, which PlayExplosionSound also does when its caller asks.
		AddPositionalSFX(position, bomb, 5, masterVolume, false);
	}
	public static void ActivateShield(Vector3 position) {
		Instance.PlayActivateShieldSound(position);
	}
	[ContextMenu("Play Activate Shield SFX")]
	public void PlayActivateShieldSound(Vector3 position) {
		AddPositionalSFX(position, shieldActivate, 70, masterVolume);
	}
	public static void DeActivateShield(Vector3 position) {
		Instance.PlayDeActivateShieldSound(position);
	}
	[ContextMenu("Play Deactivate Shield SFX")]
	public void PlayDeActivateShieldSound(Vector3 position) {
		AddPositionalSFX(position, shieldDeActivate, 60, masterVolume);
	}
	public static void ShieldHit(Vector3 position) {
		Instance.PlayShieldHitSound(position);
	}
	[ContextMenu("Play Shield Hit SFX")]
	public void PlayShieldHitSound(Vector3 position) {
		AddPositionalSFX(position, shieldHit, 80, masterVolume);
	}
}
