/*
 * Fires a WeaponType, looked up by name, on a cooldown timer, either when asked or every ready
 * frame while autofire is on. Awake resolves the type and makes a child Beam for beam weapons. It
 * starts the cooldown at delayCycles times the type's cooldown, so weapons can begin staggered.
 * Shoot uses the Beam or the type's projectile pool, triggers a muzzle flash and restarts the
 * cooldown.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {

	public string weaponName = string.Empty;
	[HideInInspector]
	public WeaponType myWeaponType;

	[HideInInspector]
	public float delayCycles;
	private float currentCooldown;

	[HideInInspector] public bool autofire;

	//Private variables
	private Transform myTrans;
	private Collider parentCollider;
	private Beam myBeam;
	
	//Monobehaviours
	
	void Awake()
	{
		myTrans = transform;
		parentCollider = myTrans.root.collider;
		
		//If this wasn't set in the editor, find it by weapon name
		if(myWeaponType == null)
		{
			UpdateWeaponType();
		}
		
		if(myWeaponType.projectileType == ProjectileType.Beam)
		{
			Transform beamTrans = Instantiate(myWeaponType.bulletPrefab, myTrans.position, Quaternion.identity) as Transform;
			beamTrans.parent = myTrans;
			myBeam = beamTrans.GetComponent<Beam>();
			myBeam.myType = myWeaponType;
		}

		currentCooldown = delayCycles * myWeaponType.attackCooldown;

	}
	
	void Start () {
		
	}
	
	void Update () {
		if(currentCooldown > 0) {
			currentCooldown = Mathf.Max (currentCooldown - Time.deltaTime, 0);
		}else if (autofire){
			Shoot ();
		}
	}

	//Public functions
	
	public Collider GetParentCollider ()
	{
		return parentCollider;
	}
	
	public void Shoot ()
	{
		if(myWeaponType == null)
		{
			UpdateWeaponType();
		}
		
		if(currentCooldown <= 0)
		{
			if(myWeaponType.projectileType == ProjectileType.Beam)
			{
				myBeam.Shoot();
			}else{
				myWeaponType.Shoot(myTrans);
			}
			

			
			MuzzleFlashHandler.Instance.DoFlash(myTrans, myWeaponType.colour, myWeaponType.muzzleFlashDuration, myWeaponType.muzzleFlashScale);

			currentCooldown = myWeaponType.attackCooldown;
		}
	}
	
	// Private functions
	
	private void UpdateWeaponType ()
	{
		myWeaponType  = WeaponTypeHandler.GetWeaponTypeByName(weaponName);
		if(myWeaponType != null)
		{
			// Takes autofire from the type, replacing whatever value was set before.
			autofire = myWeaponType.autoFire;
		}else{
			autofire = false;
		}
	}
	
	
	
	
}
