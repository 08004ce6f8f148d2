using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
	static Transform P1 { get { return PlayerController.Player1.transform; } }
	static HealthHandler P1Health { get { return P1.GetComponent<HealthHandler>(); } }
	static Transform Gun(string name) { return P1.Find(name); }
	static WeaponType Type(string name) { return WeaponTypeHandler.GetWeaponTypeByName(name); }

	static bool Played(string clip)
	{
		return AudioHandler.Instance.GetComponentsInChildren<AudioSource>(true).Any(a => a.played.Any(p => p.clip.name == clip));
	}

	// A pooled enemy put in play (the pool fills in the first frame).
	static HealthHandler Enemy(float x, float y = 2)
	{
		GameObject e = EnemyPooler.Instance.Pool.First(o => !o.activeSelf && o.tag == "Enemy");
		e.transform.position = new Vector3(x, y, 0);
		e.SetActive(true);
		return e.GetComponent<HealthHandler>();
	}

	// A body of 100 health, placed as a scene holds one, on Player1's line.
	static HealthHandler Target(string tag, float x)
	{
		HealthHandler h = null;
		Host.Build(() =>
		{
			GameObject go = new GameObject(tag);
			go.tag = tag;
			go.transform.position = new Vector3(x, 2, 0);
			go.AddComponent<Rigidbody>();
			go.AddComponent<SphereCollider>();
			h = go.AddComponent<HealthHandler>();
			(h.hitFlash = go.AddComponent<MeshRenderer>()).sharedMaterial = new Material();
		});
		return h;
	}

	static GameObject Drop()
	{
		return PowerupHandler.handler.powerups.Select(t => GameObject.Find(t.name + "(Clone)")).FirstOrDefault(g => g);
	}

	static Beam ArmBeam()
	{
		Gun("Beam").gameObject.SetActive(true);
		Run(1);
		return Gun("Beam").GetComponentInChildren<Beam>();
	}

	// Job 6: held fire sends shots along the line of fire until the enemy in it dies.
	[Fact]
	public void HeldFireKillsAnEnemyInLine()
	{
		Load("Game");
		Run(1);
		HealthHandler e = Enemy(-5);
		Run(60, "P1Shoot");
		Assert.False(e.gameObject.activeSelf);
		Assert.Contains("Score: 100 ", Screen);
		Assert.True(Played("EnergyShot"));
	}

	// Job 6: a weapon fires again only after its cooldown; autofire fires with no input.
	[Fact]
	public void CooldownAndAutofire()
	{
		Load("Game");
		Transform shots = Type("Galaxy Cannon").transform;
		Run(15, "P1Shoot");
		Assert.Single(shots.GetComponentsInChildren<Projectile>());
		Run(2, "P1Shoot");
		Assert.Equal(2, shots.GetComponentsInChildren<Projectile>().Length);
		Gun("Galaxy Cannon").GetComponent<Weapon>().autofire = true;
		Run(17);
		Assert.Equal(3, shots.GetComponentsInChildren<Projectile>().Length);
	}

	// Job 6: the pool of 32 shots grows by one when all fly, and reuses them when back.
	[Fact]
	public void ShotPoolGrowsOnlyWhenAllAreBusy()
	{
		Load("Game");
		WeaponType t = Type("Cannon");
		for (int i = 0; i < 33; i++)
			t.Shoot(Gun("Galaxy Cannon"));
		Assert.Equal(33, t.GetComponentsInChildren<Projectile>().Length);
		Run(120);
		t.Shoot(Gun("Galaxy Cannon"));
		Assert.Equal(33, t.GetComponentsInChildren<Projectile>(true).Length);
	}

	// Job 6: the firing sound follows the weapon type and the side firing.
	[Theory]
	[InlineData("Galaxy Cannon", "Enemy", "EnergyShot")]
	[InlineData("Cannon", "Enemy", "SmallEnergy")]
	[InlineData("Enemy Gun", "Player", "EnemyShot")]
	[InlineData("Missile", "Enemy", "RocketShot")]
	[InlineData("Missile", "Player", "MissileShot")]
	public void FiringSoundByTypeAndSide(string type, string side, string clip)
	{
		Load("Game");
		Type(type).targetTag = side;
		Type(type).Shoot(Gun("Galaxy Cannon"));
		Run(1);
		Assert.True(Played(clip));
	}

	// Job 6: a shot hurts a body of its target tag or a neutral one, and passes others.
	[Theory]
	[InlineData("Enemy", 0.9f)]
	[InlineData("Neutral", 0.9f)]
	[InlineData("Player", 1f)]
	public void ShotHurtsOnlyItsTargetOrNeutral(string tag, float health)
	{
		Load("Game");
		HealthHandler h = Target(tag, -7);
		Run(20, "P1Shoot");
		Assert.Equal(health, h.GetHealthFactor());
	}

	// Job 7: a Beam powerup arms the beam, whose pulse hurts an enemy in its path.
	[Fact]
	public void BeamPowerupArmsTheBeam()
	{
		Load("Game");
		Run(1);
		Object.Instantiate(PowerupHandler.handler.powerups[(int)PowerupType.Beam], P1.position, Quaternion.identity);
		Run(2);
		HealthHandler e = Enemy(0);
		Run(20, "P1Shoot");
		Assert.True(Played("BeamShot"));
		Assert.Equal(10f / 30, e.GetHealthFactor());
	}

	// Job 7, find 1: the beam ends at the first enemy barrier and spares bodies past it, with no weapon type too.
	[Fact]
	public void BeamStopsAtEnemyBarrier()
	{
		Load("Game");
		HealthHandler before = Target("Enemy", -6), past = Target("Enemy", -2);
		Host.Build(() =>
		{
			GameObject b = new GameObject("Shield");
			b.tag = "Enemy";
			b.transform.position = new Vector3(-4, 2, 0);
			b.AddComponent<SphereCollider>();
			b.AddComponent<Barrier>();
		});
		Beam beam = ArmBeam();
		beam.myType = null;
		beam.Shoot();
		Run(15);
		Assert.Equal(0.8f, before.GetHealthFactor());
		Assert.Equal(1f, past.GetHealthFactor());
	}

	// Job 7: a beam shot hurts each body once, only while the pulse is over half strength.
	[Fact]
	public void BeamHurtsOncePerShotPastHalfStrength()
	{
		Load("Game");
		HealthHandler h = Target("Enemy", -6);
		Beam beam = ArmBeam();
		beam.Shoot();
		Run(2);
		Assert.Equal(1f, h.GetHealthFactor());
		Run(20);
		Assert.Equal(0.8f, h.GetHealthFactor());
		beam.Shoot();
		Run(20);
		Assert.Equal(0.6f, h.GetHealthFactor());
	}

	// Job 8: an enemy's shot hurts the ship; a death explodes and costs a life.
	[Fact]
	public void EnemyShotHurtsAndDeathCostsALife()
	{
		Load("Game");
		Run(1);
		Enemy(-4);
		Run(60);
		Assert.Equal(0.8f, P1Health.GetHealthFactor());
		Assert.True(Played("Hit"));
		P1Health.Damage(80);
		Run(2);
		Assert.Contains("lifeIcon ×4", Screen);
		Assert.True(Played("Explosion"));
	}

	// Job 8: damage goes through the shield's multiplier; heals stop at the maximum unless overhealing.
	[Fact]
	public void DamageMultiplierHealAndOverheal()
	{
		Load("Game");
		HealthHandler h = P1Health;
		h.Damage(50);
		P1.GetComponent<ShieldHandler>().Invulnerability(1);
		h.Damage(50);
		Assert.Equal(0.5f, h.GetHealthFactor());
		h.Heal(30);
		Assert.Equal(0.8f, h.GetHealthFactor());
		h.Heal(30);
		Assert.Equal(1f, h.GetHealthFactor());
		h.Heal(30, true);
		Assert.Equal(1.3f, h.GetHealthFactor());
	}

	// Job 8: death comes once; the enemy deactivates and comes back alive from the pool.
	[Fact]
	public void EnemyDiesOnceAndReturnsAlive()
	{
		Load("Game");
		Run(1);
		HealthHandler e = Enemy(5);
		e.maximumHealth = 0;
		e.Damage();
		e.Damage();
		Run(1);
		Assert.False(e.gameObject.activeSelf);
		Assert.Contains("Score: 100 ", Screen);
		e.maximumHealth = 30;
		e.gameObject.SetActive(true);
		e.Damage();
		Run(1);
		Assert.Equal(20f / 30, e.GetHealthFactor());
	}

	// Job 8: a ship crashing into an enemy or neutral body takes 20.
	[Theory]
	[InlineData("Enemy", 0.8f)]
	[InlineData("Neutral", 0.8f)]
	[InlineData("Untagged", 1f)]
	public void CrashHurtsTheShip(string tag, float health)
	{
		Load("Game");
		Target(tag, -9.5f);
		Run(1);
		Assert.Equal(health, P1Health.GetHealthFactor());
	}

	// Job 8: a raised barrier stops a shot unhurt, and a neutral body it touches takes 100.
	[Fact]
	public void BarrierStopsShotsAndCrushesNeutrals()
	{
		Load("Game");
		Run(1);
		P1.GetComponent<ShieldHandler>().ToggleInvulnerability();
		HealthHandler n = Target("Neutral", -8.7f);
		Enemy(-4);
		Run(50);
		Assert.False(n.gameObject.activeSelf);
		Assert.True(Played("ShieldHit"));
		Assert.False(Played("Hit"));
	}

	// Job 10: a bomb spends one bomb on a blast that kills a nearby enemy and clears its shot.
	[Fact]
	public void BombBlastsNearbyEnemyAndItsShot()
	{
		Load("Game");
		Run(1);
		GameController.controller.bombs = 1;
		HealthHandler e = Enemy(-4);
		Run(60, "P1Bomb");
		Assert.False(e.gameObject.activeSelf);
		Assert.Equal(0, GameController.controller.bombs);
		Assert.Equal(1f, P1Health.GetHealthFactor());
		Assert.True(Played("Bomb"));
	}

	// Job 10: a damage explosion hurts each enemy in reach once, in its first half only, and
	// removes shots aimed at players but not theirs.
	[Fact]
	public void DamageExplosionHitsOnceInFirstHalf()
	{
		Load("Game");
		Run(1);
		Type("Enemy Gun").Shoot(Gun("Galaxy Cannon"));
		Type("Galaxy Cannon").Shoot(Gun("Galaxy Cannon"));
		GameObject theirs = Type("Enemy Gun").GetComponentInChildren<Projectile>().gameObject;
		HealthHandler near = Enemy(-8, 5), far = Enemy(3, 5);
		near.maximumHealth = 200;
		near.Respawn();
		ExplosionHandler.DamageExplosion(P1.position);
		Run(15);
		Assert.False(theirs.activeSelf);
		Assert.Single(Type("Galaxy Cannon").GetComponentsInChildren<Projectile>());
		Run(30);
		Assert.Equal(0.5f, near.GetHealthFactor());
		Assert.Equal(1f, far.GetHealthFactor());
	}

	// Job 10: the damage explosion pool grows by one when all are busy.
	[Fact]
	public void ExplosionPoolGrowsWhenBusy()
	{
		Load("Game");
		Run(1);
		for (int i = 0; i < 5; i++)
			ExplosionHandler.DamageExplosion(Vector3.zero);
		Assert.Equal(5, GameController.controller.GetComponentsInChildren<Explosion>().Length);
		Run(40);
		ExplosionHandler.DamageExplosion(Vector3.zero);
		Assert.Equal(5, GameController.controller.GetComponentsInChildren<Explosion>(true).Length);
	}

	// Job 10: a bulb explosion hurts each player in reach once.
	[Fact]
	public void BulbExplosionHurtsEachPlayerOnce()
	{
		Load("Game", 2);
		Run(1);
		EnemyBulbExplosion b = null;
		Host.Build(() => b = new GameObject("Bulb").AddComponent<EnemyBulbExplosion>());
		foreach (Transform p in PlayerController.Players)
		{
			p.GetComponent<HealthHandler>().maximumHealth = 200;
			p.GetComponent<HealthHandler>().Respawn();
		}
		b.Activate(new Vector3(-10, 0, 0));
		Run(40);
		Assert.All(PlayerController.Players, p => Assert.Equal(0.5f, p.GetComponent<HealthHandler>().GetHealthFactor()));
	}

	// Job 9: key I makes the ship invulnerable until pressed again.
	[Fact]
	public void KeyITogglesInvulnerability()
	{
		Load("Game");
		Run(1, "I");
		Target("Enemy", -9.5f);
		Run(1);
		Assert.Equal(1f, P1Health.GetHealthFactor());
		Assert.True(Played("ShieldActivate"));
		Run(1, "I");
		Target("Enemy", -10.5f);
		Run(1);
		Assert.Equal(0.8f, P1Health.GetHealthFactor());
	}

	// Job 9: hits are absorbed by infinite mode, then invulnerability, then a fading-in shield, all
	// keeping the pickups; a full shield loses one a hit, the last one drops it; then hits go through.
	[Fact]
	public void ShieldAbsorbingOrder()
	{
		Load("Game");
		Run(1);
		ShieldHandler s = P1.GetComponent<ShieldHandler>();
		s.Increase(2);
		Assert.Equal(0, s.Damage());
		Run(20);
		s.isInfinite = true;
		Assert.Equal(0, s.Damage());
		s.isInfinite = false;
		s.Invulnerability(0.5f);
		Assert.Equal(0, s.Damage());
		Assert.Equal(2, s.shieldAmount);
		Run(40);
		Assert.Equal(0, s.Damage());
		Assert.Equal(0, s.Damage());
		Assert.Equal(0, s.shieldAmount);
		Assert.False(P1.Find("Barrier").GetComponent<Collider>().enabled);
		Run(20);
		Assert.Equal(1, s.Damage());
	}

	// Job 9: invulnerability times add up, then the shield goes down with its sound.
	[Fact]
	public void InvulnerabilityTimesAddUp()
	{
		Load("Game");
		Run(1);
		ShieldHandler s = P1.GetComponent<ShieldHandler>();
		s.Invulnerability(0.5f);
		s.Invulnerability(0.5f);
		Run(50);
		Assert.True(s.GetBlockStatus());
		Run(15);
		Assert.False(s.GetBlockStatus());
		Assert.True(Played("ShieldDeActivate"));
	}

	// Job 11: key K drops a powerup at the right border; flown into, it is picked up with its sound.
	[Fact]
	public void KeyKDropsAPowerupToPickUp()
	{
		Load("Game");
		Run(1, "K");
		GameObject p = Drop();
		Assert.Equal(Utility.GetCameraRightBorder(), p.transform.position.x, 0);
		Assert.Equal(0, p.transform.position.y);
		P1.position = new Vector3(12, 0, 0);
		Run(30, "P1Horizontal");
		Assert.False(p);
		Assert.True(Played("PowerUp"));
	}

	// Job 11: a pickup by type: a shield, a bomb, or its weapon in place of the other powerup weapons.
	[Theory]
	[InlineData(PowerupType.Shield)]
	[InlineData(PowerupType.Bomb)]
	[InlineData(PowerupType.Torpedo)]
	public void PickupByType(PowerupType type)
	{
		Load("Game");
		Gun("Missile").gameObject.SetActive(true);
		Object.Instantiate(PowerupHandler.handler.powerups[(int)type], P1.position, Quaternion.identity);
		Run(1);
		Assert.Equal(type == PowerupType.Shield ? 1 : 0, P1.GetComponent<ShieldHandler>().shieldAmount);
		Assert.Equal(type == PowerupType.Bomb ? 1 : 0, GameController.controller.bombs);
		Assert.Equal(type != PowerupType.Torpedo, Gun("Missile").gameObject.activeSelf);
		Assert.Equal(type == PowerupType.Torpedo, Gun("Torpedo").gameObject.activeSelf);
		Assert.True(Gun("Galaxy Cannon").gameObject.activeSelf);
	}

	// Job 11: a kill drops a powerup by its chance times the global one; a boss always drops.
	[Theory]
	[InlineData(false, 1, 0, false)]
	[InlineData(true, 0, 0, true)]
	[InlineData(false, 1, 1, true)]
	public void DropChance(bool boss, float chance, float global, bool drops)
	{
		Load("Game");
		Run(1);
		PowerupHandler.handler.powerupChance = global;
		HealthHandler e = Enemy(0);
		e.GetComponent<Enemy>().boss = boss;
		e.GetComponent<Enemy>().powerupSpawnChance = chance;
		e.Damage(30);
		Run(1);
		Assert.Equal(drops, Drop() != null);
	}
}
