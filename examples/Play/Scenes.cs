/*
 * Register maps each level name to a builder that runs when that level loads. Every builder first
 * calls Kept, so the settings and options objects exist before any scene script reads them. Game
 * does most of the work: it sets which physics layers meet, then builds the camera, a
 * GameController object carrying every handler, the weapon types, the enemy and asteroid prefabs,
 * both ships and the background layers. Those objects find each other by name, tag and layer. The
 * weapon children on a ship must carry the same names as the WeaponType children here, and a
 * powerup's type name must match a ship weapon's name.
 */
using UnityEngine;

// The scenes that the scripts load, built in code with blank placeholder art: just the objects and
// fields that their scripts look up.
public static class Scenes
{
	// Physics layers: a side's shots pass its own side, and powerups meet only the ships.
	public const int EnemyLayer = 8, PlayerLayer = 9, PlayerShotLayer = 10, EnemyShotLayer = 11, PowerupLayer = 12;

	/// <summary>
	/// Set by Program from the second argument before Register. It is read only when Kept makes a
	/// new Settings, so a Settings kept from an earlier load keeps its own count.
	/// </summary>
	public static int PlayerCount = 1;

	public static void Register()
	{
		Host.RegisterLevel("Game", Game);
		Host.RegisterLevel("HighScores", HighScores);
		Host.RegisterLevel("Credits", Credits);
		// Loading "Menu" builds only the kept singletons and no menu objects.
		Host.RegisterLevel("Menu", Kept);
		// Built once at registration rather than on each load, and reachable by
		// Resources.Load("HighScores"), which asks Host.Resource.
		GameObject highScores = Host.Prefab("HighScores");
		highScores.AddComponent<HighScoreManager>();
		Host.RegisterResource("HighScores", highScores);
	}

	// Settings and options are kept across loads: made only where none is kept.
	static void Kept()
	{
		// Unity's Object-to-bool test, so a destroyed instance counts as none, the same as a
		// missing one.
		if (!Settings.Instance)
			new GameObject("Settings").AddComponent<Settings>().playerCount = PlayerCount;
		if (!OptionsManager.Instance)
			new GameObject("Options").AddComponent<OptionsManager>();
	}

	/// <summary>
	/// A blank texture that only carries a name, which is what gets printed when it is drawn.
	/// </summary>
	static Texture2D Art(string name, int size = 32)
	{
		Texture2D t = new Texture2D(size, size);
		t.name = name;
		return t;
	}

	static Font Font(string name)
	{
		Font f = new Font();
		f.name = name;
		return f;
	}

	static AudioClip Clip(string name, float length = 0.5f)
	{
		return new AudioClip(name, length);
	}

	/// <summary>
	/// Each renderer gets its own material named after its object, so changing one material, as
	/// Asteroid does with its colour, changes no other object.
	/// </summary>
	static T Add<T>(GameObject go) where T : Renderer, new()
	{
		T r = go.AddComponent<T>();
		r.sharedMaterial = new Material(go.name);
		return r;
	}

	/// <summary>
	/// Prefab children come from Host.Prefab with the parent's transform, so the parent is not set
	/// here. Either way the local position is reset so the child sits at its parent's origin.
	/// </summary>
	static GameObject Child(string name, GameObject parent, bool prefab = false)
	{
		GameObject go = prefab ? Host.Prefab(name, parent.transform) : new GameObject(name);
		if (!prefab)
			go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	static ParticleSystem Particles(string name, GameObject parent)
	{
		return Child(name, parent).AddComponent<ParticleSystem>();
	}

	/// <summary>
	/// This method shares its name with the component class, hence the global:: prefix below. A
	/// kept instance from an earlier load is reused.
	/// </summary>
	static void PersistentEffects()
	{
		if (global::PersistentEffects.Instance)
			return;
		GameObject effects = new GameObject("PersistentEffects");
		// Added before PersistentEffects, because its Awake runs inside AddComponent and caches
		// the AudioSource.
		effects.AddComponent<AudioSource>();
		effects.AddComponent<PersistentEffects>().menuSelect = Clip("MenuSelect");
	}

	static void Game()
	{
		Kept();
		// Layers 8 to 12 run against Powerup, with the third argument true except at layer 9.
		// Powerups therefore skip enemies, both kinds of shot and each other, but meet
		// PlayerLayer.
		for (int layer = EnemyLayer; layer <= PowerupLayer; layer++)
			Physics.IgnoreLayerCollision(PowerupLayer, layer, layer != PlayerLayer);
		// The default layer is skipped as well, leaving ships as the only thing a powerup can
		// touch.
		Physics.IgnoreLayerCollision(PowerupLayer, 0);
		// Shots pass their own side, enemies pass each other, and no two shots meet.
		Physics.IgnoreLayerCollision(PlayerLayer, PlayerShotLayer);
		Physics.IgnoreLayerCollision(EnemyLayer, EnemyShotLayer);
		Physics.IgnoreLayerCollision(EnemyLayer, EnemyLayer);
		Physics.IgnoreLayerCollision(PlayerShotLayer, PlayerShotLayer);
		Physics.IgnoreLayerCollision(EnemyShotLayer, EnemyShotLayer);
		Physics.IgnoreLayerCollision(PlayerShotLayer, EnemyShotLayer);

		GameObject cam = new GameObject("Main Camera");
		// Unity's tag for the camera that Camera.main finds.
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -16);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraShaker>().shakeCurve = AnimationCurve.Linear(0, 1, 1, 0);
		// Starts off; some other script has to enable it.
		cam.AddComponent<GrayscaleEffect>().enabled = false;
		Add<MeshRenderer>(Child("Flash", cam));

		GameObject gc = new GameObject("GameController");
		gc.tag = "GameController";
		GameController controller = gc.AddComponent<GameController>();
		controller.font = Font("Title");
		controller.uiFont = Font("UI");
		controller.fadeOverlay = Art("fadeOverlay");
		controller.bombIcon = Art("bombIcon");
		controller.lifeIcon = Art("lifeIcon");
		// Beam strength rises from 0 to 1 over the first fifth of its time, holds, then falls back
		// to 0 over the last fifth.
		gc.AddComponent<WeaponTypeHandler>().beamCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.2f, 1), new Keyframe(0.8f, 1), new Keyframe(1, 0));
		WeaponHitHandler hits = gc.AddComponent<WeaponHitHandler>();
		hits.Core = Particles("HitCore", gc);
		hits.Ring = Particles("HitRing", gc);
		hits.Glow = Particles("HitGlow", gc);
		hits.BarrierHit = Particles("BarrierHit", gc);
		ExplosionHandler explosions = gc.AddComponent<ExplosionHandler>();
		explosions.Main = Particles("ExplosionMain", gc);
		// Parented to Main, so moving the main explosion carries these parts with it.
		explosions.Core = Particles("ExplosionCore", explosions.Main.gameObject);
		explosions.Ring = Particles("ExplosionRing", explosions.Main.gameObject);
		explosions.Sparks = Particles("ExplosionSparks", explosions.Main.gameObject);
		explosions.explosionGlow = Particles("ExplosionGlow", explosions.Main.gameObject);
		explosions.genericGlow = Particles("GenericGlow", gc);
		explosions.superExplosion = Particles("SuperExplosion", gc);
		explosions.explosionSizeCurve = AnimationCurve.Linear(0, 0, 1, 1);
		explosions.explosionColourCurve = AnimationCurve.Linear(0, 1, 1, 0);
		GameObject blast = Host.Prefab("DamageExplosion");
		blast.AddComponent<Explosion>();
		// A trigger, so the bomb blast overlaps what it hits instead of pushing it.
		blast.AddComponent<SphereCollider>().isTrigger = true;
		Add<MeshRenderer>(blast);
		explosions.damageExplosionPrefab = blast.transform;
		gc.AddComponent<MuzzleFlashHandler>().flash = Particles("MuzzleFlash", gc);
		PowerupHandler powerups = gc.AddComponent<PowerupHandler>();
		powerups.powerupChance = 0.5f;
		// One prefab per PowerupType value from 0 to 5, each named after its type, for example
		// "Powerup" followed by the enum name.
		powerups.powerups = new Transform[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject p = Host.Prefab("Powerup" + (PowerupType)i);
			p.layer = PowerupLayer;
			p.AddComponent<Powerup>().type = (PowerupType)i;
			p.AddComponent<SphereCollider>();
			Add<MeshRenderer>(p);
			powerups.powerups[i] = p.transform;
		}
		AudioHandler audio = gc.AddComponent<AudioHandler>();
		AudioSource music = gc.AddComponent<AudioSource>();
		// The chained assignment gives the looping source and AudioHandler the same 60-second
		// clip. The 4-second intro gets its own source on a child object.
		music.clip = audio.bGMusic = Clip("Music", 60);
		music.loop = true;
		audio.introPlayer = Child("MusicIntro", gc).AddComponent<AudioSource>();
		audio.introPlayer.clip = audio.bGMusicIntro = Clip("MusicIntro", 4);
		audio.energyShot = Clip("EnergyShot");
		audio.missileShot = Clip("MissileShot");
		audio.explosion = Clip("Explosion", 1);
		audio.powerUp = Clip("PowerUp");
		audio.hit = Clip("Hit");
		audio.enemyShot = Clip("EnemyShot");
		audio.collision = Clip("Collision");
		audio.shieldHit = Clip("ShieldHit");
		audio.shieldActivate = Clip("ShieldActivate");
		audio.shieldDeActivate = Clip("ShieldDeActivate");
		audio.bomb = Clip("Bomb", 1.5f);
		audio.beamShot = Clip("BeamShot");
		audio.enemyBeam = Clip("EnemyBeam");
		audio.rocketShot = Clip("RocketShot");
		audio.smallEnergy = Clip("SmallEnergy");
		GameObject sfx = Host.Prefab("SFX");
		sfx.AddComponent<AudioSource>();
		sfx.AddComponent<SFX>();
		// Made inactive, so every copy instantiated from it also starts inactive.
		sfx.SetActive(false);
		audio.sFXPrefab = sfx.transform;
		GameObject master = Child("MasterSFX", gc);
		master.AddComponent<AudioSource>();
		master.AddComponent<MasterSFX>();

		// Each WeaponType is a GameController child named after its weapon. A ship or enemy Weapon
		// finds it through its weaponName, so these names must match the ones used in Ship and
		// Enemy.
		WeaponType("Galaxy Cannon", gc, ProjectileType.Energy, Shot("Shot", PlayerShotLayer, TrajectoryType.Straight, 10), 0.25f, new Color(0.3f, 0.6f, 1));
		WeaponType("Missile", gc, ProjectileType.Solid, Shot("MissileShot", PlayerShotLayer, TrajectoryType.Homing, 30), 0.6f, Color.red);
		WeaponType("Cannon", gc, ProjectileType.Energy, Shot("CannonShot", PlayerShotLayer, TrajectoryType.Straight, 25), 0.4f, Color.white);
		WeaponType("Torpedo", gc, ProjectileType.Solid, Shot("TorpedoShot", PlayerShotLayer, TrajectoryType.Sine, 40), 0.8f, Color.blue);
		GameObject beam = Host.Prefab("BeamPrefab");
		beam.AddComponent<Beam>().damage = 20;
		Add<MeshRenderer>(Child("BeamMesh", beam, true));
		// Beam is not built by Shot: its prefab carries a Beam component, and its mesh is a prefab
		// child.
		WeaponType("Beam", gc, ProjectileType.Beam, beam.transform, 1, Color.white);
		// Everything made by WeaponType targets "Enemy", so the enemy gun retargets to "Player"
		// and fires by itself.
		WeaponType enemyGun = WeaponType("Enemy Gun", gc, ProjectileType.Energy, Shot("EnemyShot", EnemyShotLayer, TrajectoryType.Straight, 20), 2, Color.red);
		enemyGun.targetTag = "Player";
		enemyGun.autoFire = true;

		Transform[] enemies = { Enemy("Fighter", MovementType.Straight), Enemy("Weaver", MovementType.Sinusoidal), Enemy("Diver", MovementType.Diagonal) };
		Transform[] asteroids = { Asteroid("Asteroid") };
		EnemyPooler pooler = gc.AddComponent<EnemyPooler>();
		// Enemies fill the first entries and asteroids follow. With three enemies, i = 3 picks
		// asteroids[0].
		pooler.pooledEnemySettings = new EnemyPooler.PooledEnemy[enemies.Length + asteroids.Length];
		for (int i = 0; i < pooler.pooledEnemySettings.Length; i++)
		{
			pooler.pooledEnemySettings[i].enemyPrefab = (i < enemies.Length ? enemies[i] : asteroids[i - enemies.Length]).gameObject;
			pooler.pooledEnemySettings[i].pooledAmount = 4;
			pooler.pooledEnemySettings[i].willGrow = true;
		}
		EnemySpawner spawner = gc.AddComponent<EnemySpawner>();
		spawner.enemyTypes = enemies;
		spawner.spawnPositions = new float[] { -6, -4, -2, 0, 2, 4, 6 };
		spawner.maxSpawn = 3;
		spawner.spawnCooldown = 2;
		gc.AddComponent<AsteroidSpawnHandler>().asteroids = asteroids;

		// Both ships are always built; in a one-player game Player2 turns itself off in its own
		// Start.
		Ship(PlayerNumber.Player1, new Vector3(-10, 2, 0));
		Ship(PlayerNumber.Player2, new Vector3(-10, -2, 0));

		for (int i = 0; i < 3; i++)
		{
			GameObject layer = new GameObject("Background" + i);
			// The three layers step back in depth: i = 0 gives x -12 and z 12, i = 1 gives x 0 and
			// z 16, and i = 2 gives x 12 and z 20. The camera sits at z -16.
			layer.transform.position = new Vector3(-12 + i * 12, 0, 12 + i * 4);
			layer.transform.localScale = new Vector3(12, 12, 1);
			layer.AddComponent<BackgroundControl>();
			Add<MeshRenderer>(layer);
		}
	}

	static WeaponType WeaponType(string name, GameObject gc, ProjectileType type, Transform bullet, float cooldown, Color colour)
	{
		WeaponType w = Child(name, gc).AddComponent<WeaponType>();
		w.projectileType = type;
		w.bulletPrefab = bullet;
		w.attackCooldown = cooldown;
		w.colour = colour;
		w.targetTag = "Enemy";
		return w;
	}

	static Transform Shot(string name, int layer, TrajectoryType trajectory, int damage)
	{
		GameObject shot = Host.Prefab(name);
		shot.layer = layer;
		Projectile p = shot.AddComponent<Projectile>();
		p.trajectory = trajectory;
		p.damage = damage;
		// Enemy shots fly at 8 and player shots at 20.
		p.speed = layer == EnemyShotLayer ? 8 : 20;
		shot.AddComponent<Rigidbody>();
		shot.AddComponent<SphereCollider>();
		Add<MeshRenderer>(shot);
		return shot.transform;
	}

	static Transform Enemy(string name, MovementType movement)
	{
		GameObject enemy = Host.Prefab(name);
		enemy.tag = "Enemy";
		Enemy e = enemy.AddComponent<Enemy>();
		e.moveDir = movement;
		e.powerupSpawnChance = 0.2f;
		enemy.AddComponent<MovementHandler>().speed = 2;
		enemy.AddComponent<HealthHandler>().maximumHealth = 30;
		enemy.AddComponent<Rigidbody>();
		enemy.AddComponent<SphereCollider>();
		// The second material, HitFlash, sits beside the hull material.
		Add<SkinnedMeshRenderer>(Child("Body", enemy, true)).sharedMaterials = new[] { new Material("Hull"), new Material("HitFlash") };
		GameObject gun = Child("Gun", enemy, true);
		// Projectiles leave along the muzzle's forward. Turning forward (0,0,1) by -90 degrees
		// about y gives (-1,0,0), so enemies fire toward the ships on the left.
		gun.transform.localRotation = Quaternion.Euler(0, -90, 0);
		gun.AddComponent<Weapon>().weaponName = "Enemy Gun";
		gun.AddComponent<Turret>();
		return enemy.transform;
	}

	static Transform Asteroid(string name)
	{
		GameObject rock = Host.Prefab(name);
		// "Neutral" rather than "Enemy", so asteroids do not take the enemy tag.
		rock.tag = "Neutral";
		rock.AddComponent<AsteroidController>();
		rock.AddComponent<Rigidbody>().mass = 4;
		Add<MeshRenderer>(rock).sharedMaterial.color = new Color(0.6f, 0.5f, 0.4f);
		rock.AddComponent<SphereCollider>();
		rock.AddComponent<HealthHandler>().maximumHealth = 40;
		rock.AddComponent<SpawnRotator>();
		rock.transform.localScale = Vector3.one * 3;
		Add<SkinnedMeshRenderer>(Child("Rock", rock, true)).sharedMaterials = new[] { new Material("Rock"), new Material("HitFlash") };
		return rock.transform;
	}

	static void Ship(PlayerNumber number, Vector3 position)
	{
		// Input names become "P1Horizontal", "P2Shoot" and so on, which are the names typed into
		// Program's input lines.
		string prefix = number == PlayerNumber.Player1 ? "P1" : "P2";
		GameObject ship = new GameObject(number.ToString());
		ship.tag = "Player";
		ship.layer = PlayerLayer;
		ship.transform.position = position;
		PlayerController pc = ship.AddComponent<PlayerController>();
		pc.player = number;
		pc.horizontalInput = prefix + "Horizontal";
		pc.verticalInput = prefix + "Vertical";
		pc.horizontalJoystickInput = prefix + "HorizontalJoystick";
		pc.verticalJoystickInput = prefix + "VerticalJoystick";
		pc.shootInput = prefix + "Shoot";
		pc.shootJoystickInput = prefix + "ShootJoystick";
		pc.bombInput = prefix + "Bomb";
		ship.AddComponent<MovementHandler>().speed = 6;
		HealthHandler health = ship.AddComponent<HealthHandler>();
		health.hitFlash = Add<MeshRenderer>(Child("Hull", ship));
		health.shieldColour = new Color(0.4f, 0.7f, 1);
		GameObject barrier = Child("Barrier", ship);
		// On the ship's layer, so powerups still meet the shield. Powerup finds the ship through
		// the collider's root.
		barrier.layer = PlayerLayer;
		barrier.AddComponent<SphereCollider>().radius = 1;
		// The shield collider starts disabled.
		barrier.GetComponent<SphereCollider>().enabled = false;
		barrier.AddComponent<Barrier>();
		Add<MeshRenderer>(barrier);
		ShieldHandler shield = ship.AddComponent<ShieldHandler>();
		shield.shieldTransform = barrier.transform;
		shield.nudgeCurve = AnimationCurve.Linear(0, 1, 1, 0);
		shield.shieldColour = new Color(0.4f, 0.7f, 1, 0.5f);
		shield.invulnerabilityColour = new Color(1, 1, 1, 0.5f);
		ship.AddComponent<Rigidbody>();
		ship.AddComponent<SphereCollider>();
		// Galaxy Cannon is not in Powerup's weapon list, so it stays active. A weapon powerup only
		// swaps among the other four.
		foreach (string weapon in new[] { "Galaxy Cannon", "Missile", "Beam", "Cannon", "Torpedo" })
		{
			GameObject w = Child(weapon, ship);
			// Turning +90 degrees about y makes forward point along +x, toward the enemies.
			w.transform.localRotation = Quaternion.Euler(0, 90, 0);
			w.AddComponent<Weapon>().weaponName = weapon;
			w.SetActive(weapon == "Galaxy Cannon");
		}
	}

	static void HighScores()
	{
		Kept();
		HighScoreGUI gui = new GameObject("HighScoreGUI").AddComponent<HighScoreGUI>();
		gui.font = Font("Title");
		gui.overlay = Art("overlay");
		// Both name selectors are made whatever the player count, with defaults "PL1" and "PL2".
		foreach (PlayerNumber number in new[] { PlayerNumber.Player1, PlayerNumber.Player2 })
		{
			string prefix = number == PlayerNumber.Player1 ? "P1" : "P2";
			HighScoreNameSelector selector = new GameObject("NameSelector" + number).AddComponent<HighScoreNameSelector>();
			selector.player = number;
			selector.playerDefaultName = prefix == "P1" ? "PL1" : "PL2";
			selector.horizontalInput = prefix + "Horizontal";
			selector.verticalInput = prefix + "Vertical";
			selector.horizontalJoystickInput = prefix + "HorizontalJoystick";
			selector.verticalJoystickInput = prefix + "VerticalJoystick";
		}
		PersistentEffects();
	}

	static void Credits()
	{
		Kept();
		CreditsController credits = new GameObject("Credits").AddComponent<CreditsController>();
		credits.font = Font("Title");
		credits.overlay = Art("overlay");
		PersistentEffects();
	}
}
