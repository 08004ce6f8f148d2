/*
 * Tests for the top-scroller components (special gun, energy generator, powerup, container and
 * explosion). Each test builds a small scene inside Host.Build, advances the game with Run, then
 * checks health and energy factors, positions and counts of tagged objects. The Ship helper
 * supplies the tagged, damageable targets that the gun, powerup and explosion tests act on.
 */
using UnityEngine;
using Xunit;

public class TopScrollerTests : GameTest
{
	/// <summary>
	/// The tag is also used as the object's name, and x sets its only non-zero coordinate, so tests
	/// can place targets along one axis and find them by tag.
	/// </summary>
	static HealthHandler Ship(string tag, float x)
	{
		GameObject go = new GameObject(tag);
		go.tag = tag;
		go.transform.position = new Vector3(x, 0, 0);
		go.AddComponent<Collider>();
		HealthHandler h = go.AddComponent<HealthHandler>();
		h.hitFlash = go.AddComponent<MeshRenderer>();
		h.hitFlash.sharedMaterial = new Material();
		return h;
	}

	// Job 19: the special fires on cooldown while the root's energy lasts, past its own ship, muzzle attached.
	[Fact]
	public void SpecialFiresForEnergy()
	{
		HealthHandler ship = null;
		TopScrollerSpecial gun = null;
		Host.Build(() =>
		{
			ship = Ship("Player", 0);
			ship.gameObject.AddComponent<TopScrollerGenerator>();
			gun = new GameObject("Gun").AddComponent<TopScrollerSpecial>();
			gun.transform.parent = ship.transform;
			GameObject shot = Host.Prefab("Shot");
			// Tagging the shot prefab Enemy makes counting Enemy-tagged objects a count of fired
			// shots, since nothing else in this scene carries that tag.
			shot.tag = "Enemy";
			shot.AddComponent<Collider>();
			shot.AddComponent<Rigidbody>();
			gun.bulletPrefab = shot.transform;
			gun.attackVisualPrefab = Host.Prefab("Muzzle").transform;
			// The later asserts expect three shots at cost 30, leaving the generator's energy
			// factor at 0.1.
			gun.energyCost = 30;
			gun.autofire = true;
		});
		Run(20);
		Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
		Run(100);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Enemy").Length);
		Assert.Equal(0.1f, ship.GetComponent<TopScrollerGenerator>().GetEnergyFactor(), 4);
		Assert.Equal(1, ship.GetHealthFactor());
		// The asserts expect each shot's muzzle visual to be parented under the gun, so three
		// shots leave three children, the last at index 2.
		Assert.Equal(3, gun.transform.childCount);
		Assert.Equal("Muzzle(Clone)", gun.transform.GetChild(2).name);
	}

	// Job 19, slip 5: regeneration under half a point a frame; a short drain is refused; overcharge outlasts a frame.
	[Fact]
	public void GeneratorRegeneratesDrainsAndOvercharges()
	{
		TopScrollerGenerator gen = null;
		Host.Build(() => (gen = new GameObject().AddComponent<TopScrollerGenerator>()).energyRegen = 20);
		Run(1);
		// Draining 50 succeeds and leaves a factor of 0.5, so the refused drain of 60 must leave
		// energy untouched rather than draining part of it.
		Assert.True(gen.DrainEnergy(50));
		Assert.False(gen.DrainEnergy(60));
		Assert.Equal(0.5f, gen.GetEnergyFactor(), 3);
		Run(60);
		// Sixty runs at energyRegen 20 lift the factor from 0.5 to 0.7.
		Assert.Equal(0.7f, gen.GetEnergyFactor(), 3);
		gen.Modify(100);
		Assert.Equal(1, gen.GetEnergyFactor());
		// Modify with true is expected to push the factor past 1, to 1.5, and to keep it there
		// after a run.
		gen.Modify(50, true);
		Run(1);
		Assert.Equal(1.5f, gen.GetEnergyFactor(), 3);
	}

	// Job 19: a powerup bobs, drifts right, and heals and charges the player it touches once (two colliders touch).
	[Fact]
	public void PowerupHealsAndChargesOnce()
	{
		HealthHandler ship = null;
		TopScrollerPowerup gem = null;
		Host.Build(() =>
		{
			ship = Ship("Player", 0);
			ship.gameObject.AddComponent<TopScrollerGenerator>();
			ship.gameObject.AddComponent<SphereCollider>();
			gem = new GameObject("Gem").AddComponent<TopScrollerPowerup>();
			gem.gameObject.AddComponent<Collider>();
			gem.gameObject.AddComponent<Rigidbody>();
			gem.transform.position = new Vector3(5, 0, 0);
			gem.healAmount = 30;
			gem.energyAmount = 20;
			// The bob is checked on this child: after 30 runs it sits at y 0.5 while the gem's
			// root has drifted to x 5.5.
			new GameObject("Model").AddComponent<MeshRenderer>().transform.parent = gem.transform;
		});
		Run(30);
		Assert.Equal(5.5f, gem.transform.position.x, 2);
		Assert.Equal(0.5f, gem.transform.GetChild(0).position.y, 2);
		ship.Damage(50);
		TopScrollerGenerator gen = ship.GetComponent<TopScrollerGenerator>();
		gen.DrainEnergy(50);
		// The ship carries two colliders, so both touch the gem. Damage 50 plus a single heal of
		// 30 gives 0.8, and drain 50 plus a single charge of 20 gives 0.7, which shows the pickup
		// is applied only once.
		gem.transform.position = Vector3.zero;
		Run(1);
		Assert.False(gem);
		Assert.Equal(0.8f, ship.GetHealthFactor(), 3);
		Assert.Equal(0.7f, gen.GetEnergyFactor(), 3);
	}

	// Job 19: a container's death drops one of its possible drops at its place.
	[Fact]
	public void ContainerDropsOnDeath()
	{
		TopScrollerContainer box = null;
		Host.Build(() =>
		{
			box = new GameObject().AddComponent<TopScrollerContainer>();
			box.transform.position = new Vector3(3, 2, 0);
			box.dropChance = 1;
			box.possibleDrops = new[] { Host.Prefab("A").transform, Host.Prefab("B").transform };
			box.possibleDrops[0].tag = box.possibleDrops[1].tag = "Drop";
		});
		// With dropChance 1, every one of the twenty deaths is expected to drop something, and
		// twenty draws give both prefabs a chance to appear.
		for (int i = 0; i < 20; i++)
			box.SendMessage("OnDeath");
		GameObject a = GameObject.Find("A(Clone)"), b = GameObject.Find("B(Clone)");
		Assert.Equal(new Vector3(3, 2, 0), a.transform.position);
		Assert.Equal(new Vector3(3, 2, 0), b.transform.position);
		Assert.Equal(20, GameObject.FindGameObjectsWithTag("Drop").Length);
	}

	// Job 19, slip 6: an explosion hurts enemies in range once, then goes; SingleShot falls off with distance.
	[Fact]
	public void ExplosionAndAreaDamage()
	{
		HealthHandler[] foes = new HealthHandler[4];
		HealthHandler player = null;
		TopScrollerExplosion blast = null;
		Host.Build(() =>
		{
			for (int i = 0; i < 4; i++)
				foes[i] = Ship("Enemy", new[] { 0, 2, 4, 5f }[i]);
			player = Ship("Player", 0.5f);
			blast = new GameObject().AddComponent<TopScrollerExplosion>();
			// With range 2, the foes at x 0 and 2 each lose a tenth of their health and the foe at
			// 4 is untouched. The player at 0.5 is also unharmed, since only enemies are hit.
			blast.range = 2;
		});
		Run(30);
		Assert.Equal(0.9f, foes[0].GetHealthFactor(), 3);
		Assert.Equal(0.9f, foes[1].GetHealthFactor(), 3);
		Assert.Equal(1, foes[2].GetHealthFactor());
		Assert.Equal(1, player.GetHealthFactor());
		Assert.True(blast);
		Run(32);
		Assert.False(blast);
		AoEDamage.SingleShot(Vector3.zero, 4, 40, "Enemy", true);
		AoEDamage.SingleShot(Vector3.zero, 4, 10);
		// The foe at x 5 lies beyond range 4 and stays at 1.
		Assert.Equal(new[] { 0.4f, 0.6f, 0.9f, 1 }, System.Array.ConvertAll(foes, f => Mathf.Round(f.GetHealthFactor() * 100) / 100));
	}
}
