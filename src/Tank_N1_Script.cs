/*
 * Turns a single-tube tank toward the player every frame and fires one missile every 5 s while the
 * player is within 250 units. Firing stops once the tank is tagged "Finish", but turning continues
 * until the object is removed. Homing missiles and bombs dismantle it at once, rockets after 6
 * hits and bullets after 14 on a shared counter. Dismantle sets the Animator's "Destroy" bool,
 * notifies the player's weapon script and schedules removal after 5 s.
 */
using System;
using UnityEngine;

[Serializable]
public class Tank_N1_Script : MonoBehaviour
{
	private Transform mTransform ;
	private Animator animator ;
	public int IdleStateHash ;
	public int DestroyStateHash ;
	public GameObject MissilePrefab ;
	public GameObject Turret ;
	private float weapon_Fire_Timer ;
	private float weapon_Fire_Delay ;
	private Transform PlayerHelicopter ;
	public Helicopter_Weapon_Script HelicopterWeaponScript ;
	public GameObject explosion_Prefab ;
	public int CollisionsCount ;
	public Quaternion targetRotation ;
	private int Range ;
	public Transform MissileTube ;
	
	public Tank_N1_Script()
	{
		IdleStateHash = 	Animator.StringToHash("VehicleTankIdleAnim") ;
		DestroyStateHash = 	Animator.StringToHash("Base Layer.VehicleTankAnim") ;
		// The timer starts above the 5 s delay, so the first Update fires at once if the player is
		// already in range.
		weapon_Fire_Timer = 10.01f;
		weapon_Fire_Delay = 5f;
		Range = 250;
	}

	public void Awake ()
	{
		mTransform = transform;
	}
	public void Start ()
	{
		animator = (Animator)gameObject.GetComponentInChildren(typeof(Animator)) ;
		PlayerHelicopter = GameObject.FindGameObjectWithTag("Player").transform;
		HelicopterWeaponScript = (Helicopter_Weapon_Script)PlayerHelicopter.GetComponent("Helicopter_Weapon_Script") ;
	}
	public void Update ()
	{
		Vector3 fromPlayer = mTransform.position - PlayerHelicopter.position;
		weapon_Fire_Timer += Time.deltaTime;
		// The tag check stops new shots during the 5 s between Dismantle and removal.
		if (weapon_Fire_Timer >= weapon_Fire_Delay && !gameObject.tag.Equals("Finish")) 
		{
			// The timer resets even when the player is out of range, so a shot can come up to 5 s
			// after the player enters range.
			weapon_Fire_Timer = 0;
			if (fromPlayer.sqrMagnitude <= Range*Range) FireMissile();
		}
		// Only the yaw is copied, so the tank turns about its vertical axis toward the player.
		targetRotation = Quaternion.LookRotation(fromPlayer);
		Quaternion rotation = mTransform.rotation;
		Vector3 eulerAngles = rotation.eulerAngles;
		eulerAngles.y = targetRotation.eulerAngles.y;
		rotation.eulerAngles = eulerAngles;
		mTransform.rotation = rotation;
	}
	public void FireMissile ()
	{
		print("FireMissie");
		// This uses the tank's own rotation, which Update has only yawed, rather than
		// targetRotation, so the missile keeps the tank's pitch instead of aiming along the full
		// line to the player.
		Quaternion rotation = mTransform.rotation * Quaternion.Euler(0, 180, 0);
		Instantiate(MissilePrefab, MissileTube.position, rotation);
	}
	public void OnCollisionEnter (Collision collision)
	{
		if (!gameObject.tag.Equals("Finish")) 
		{
			string str = collision.gameObject.name;
			if (str.Equals("HomingMissilePrefab(Clone)")) Dismantle();
			else if (str.Equals("RocketProjectile(Clone)")) 
			{
				CollisionsCount++;
				if (CollisionsCount >= 6) Dismantle();
			}
			else if (str.Equals("Bullet(Clone)")) 
			{
				CollisionsCount++;
				if (CollisionsCount >= 14) 
				{
					// The explosion is placed at the position of the bullet that hit and appears
					// only on a bullet kill.
					Instantiate(explosion_Prefab, collision.collider.transform.position, mTransform.rotation);
					Dismantle();
				}
			}
			else if (str.Equals("Bomb(Clone)")) Dismantle();
		}
	}
	public void Dismantle ()
	{
		animator.SetBool("Destroy", true);
		gameObject.tag = "Finish";
		HelicopterWeaponScript.UpdateTargetObjects();
		Invoke("DestroyObject", 5f);
	}
	public void DestroyObject ()
	{
		Destroy(gameObject);
	}
}
