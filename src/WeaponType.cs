using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WeaponType : MonoBehaviour {

	public Transform bulletPrefab;
	private List<Projectile> pooledProjectiles;
	public float attackCooldown = 0.5f;
	public float projectileScale = 0.4f;
	public float muzzleFlashDuration = 0.3f;
	public float muzzleFlashScale = 1;
	public float trailDuration = 0.25f;
	public float trailWidth = 0.3f;
	public Color colour = Color.white;
	public string targetTag;
	private int pooledAmount = 32;
	private Transform myTrans;

	public bool autoFire;

	public int targetTypeIndex;

	public ProjectileType projectileType; //Defines behaviour and sound effect

	void Awake()
	{
		myTrans = transform;
		pooledProjectiles = new List<Projectile>();
		// Projectiles already under this object count toward the pool of 32, so only the shortfall
		// is created.
		Projectile[] pChildren = myTrans.GetComponentsInChildren<Projectile>();
		foreach(Projectile pChild in pChildren)
		{
			pooledAmount--;
			pooledProjectiles.Add(pChild);
		}
		
		for(int i = 0; i < pooledAmount; i++)
		{
			AddProjectile();
		}
	}
	
	private Projectile AddProjectile()
	{
		Transform newProjectileTransform = (Transform) Instantiate(bulletPrefab);
		// Pooled projectiles start inactive and parented here until fired.
		newProjectileTransform.gameObject.SetActive(false);
		newProjectileTransform.parent = myTrans;
		Projectile newProjectile = newProjectileTransform.GetComponent<Projectile>();
		pooledProjectiles.Add(newProjectile);
		return newProjectile;	
	}
	
	public void Shoot (Transform sourceTrans)
	{

		//If the projectile is a laser
		if(projectileType == ProjectileType.Energy)
		{
			//if shooter is player, use lazer shoot
			if(targetTag == "Enemy")
			{
				//Sound effect based on weapon name
				if(name != "Galaxy Cannon")
				{
					//Default energy weapon shot
					AudioHandler.ShootSmall(sourceTrans.position);
				}else{
					AudioHandler.ShootEnergyWeapon(sourceTrans.position);
				}
			}else{
				//Alien shot
				AudioHandler.EnemyShot(sourceTrans.position);
			}
		} else if(projectileType == ProjectileType.Solid) {
			//if shooter is player, use rocket shoot
			if(targetTag == "Enemy")
			{
				AudioHandler.ShootRocket(sourceTrans.position);
			}else{
				AudioHandler.ShootMissile(sourceTrans.position);
			}
		}

		//Launch a bullet that's not in use
		for(int i = 0; i < pooledProjectiles.Count; i++)
		{
			// Reuses the first ready projectile; the pool only grows when all are in use.
			if(pooledProjectiles[i].GetIsReady())
			{
				pooledProjectiles[i].Fire(sourceTrans);
				return;
			}
		}

		//if not, add a new projectile to the list and launch it
		AddProjectile().Fire(sourceTrans);
		
	}
	
	
}
