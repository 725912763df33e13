/*
 * Turns a missile tank toward the player every frame and fires pairs of missiles from alternating
 * launchers. Every 10 s, if the player is within 250 units, Update fires one missile at once and
 * schedules a second one 0.3 s later. Hits follow the same rule as the other vehicles: missiles
 * and bombs dismantle at once, rockets after 6 and bullets after 20 on a shared counter. Dismantle
 * sets the Animator's "Destroy" bool, tags the tank "Finish" and removes it after 5 s.
 */
using System;
using UnityEngine;

[Serializable]
public class Tank_ML_Script : MonoBehaviour
{
	private Transform mTransform ;
	private Animator animator ;
	public GameObject MissilePrefab ;
	public Transform RightLauncher ;
	public Transform LeftLauncher ;
	private float weapon_Fire_Timer ;
	private float weapon_Fire_Delay ;
	private Transform PlayerHelicopter ;
	private Helicopter_Weapon_Script HelicopterWeaponScript ;
	private bool FireFromRightLauncher ;
	public GameObject explosion_Prefab ;
	public int CollisionsCount ;
	public Quaternion targetRotation ;
	private int Range ;
	
	public Tank_ML_Script()
	{
		weapon_Fire_Delay = 10f;
		Range = 250;
	}

	public void Awake ()
	{
		mTransform = transform;
	}
	public void Start ()
	{
		// The first shot leaves from the right launcher.
		FireFromRightLauncher = true;
		animator = (Animator)gameObject.GetComponentInChildren(typeof(Animator)) ;
		PlayerHelicopter = GameObject.FindGameObjectWithTag("Player").transform;
		HelicopterWeaponScript = (Helicopter_Weapon_Script)PlayerHelicopter.GetComponent("Helicopter_Weapon_Script") ;
	}
	public void Update ()
	{
		Vector3 fromPlayer = mTransform.position - PlayerHelicopter.position;
		weapon_Fire_Timer += Time.deltaTime;
		// The timer resets whether or not a shot is fired, so a player who enters range may wait
		// up to the full 10 s.
		if (weapon_Fire_Timer >= weapon_Fire_Delay) 
		{
			weapon_Fire_Timer = 0;
			// 250² = 62500, compared against the squared distance.
			if (fromPlayer.sqrMagnitude <= Range*Range) 
			{
				FireMissile();
				// The delayed shot reads targetRotation as it is 0.3 s later and, because of the
				// toggle, leaves from the other launcher.
				Invoke("FireMissile", 0.3f);
			}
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
		// targetRotation looks from the player toward the tank; turning it 180° about its own up
		// axis points the missile back at the player.
		Quaternion rotation = targetRotation * Quaternion.Euler(0, 180, 0);
		// The else belongs to the inner if, so a tank tagged "Finish" fires from neither launcher,
		// including any shot already scheduled by Invoke.
		if (!gameObject.tag.Equals("Finish")) if (FireFromRightLauncher) 
		{
			Instantiate(MissilePrefab, RightLauncher.position, rotation);
			FireFromRightLauncher = false;
		}
		else 
		{
			Instantiate(MissilePrefab, LeftLauncher.position, rotation);
			FireFromRightLauncher = true;
		}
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
				if (CollisionsCount >= 20) 
				{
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
