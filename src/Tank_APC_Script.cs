/*
 * Takes hits on an armoured vehicle and destroys it. Once it is tagged "Finish", hits are ignored.
 * Homing missiles and bombs dismantle it at once, rockets after 6 hits and bullets after 14, all
 * counted on one shared counter. Dismantle sets the Animator's "Destroy" bool, notifies the
 * player's weapon script and removes the object 5 s later.
 */
using System;
using UnityEngine;

[Serializable]
public class Tank_APC_Script : MonoBehaviour
{
	private Animator animator ;
	private Helicopter_Weapon_Script HelicopterWeaponScript ;
	private bool FireFromRightLauncher ;
	public GameObject explosion_Prefab ;
	public int CollisionsCount ;
	
	public void Start ()
	{
		animator = (Animator)gameObject.GetComponentInChildren(typeof(Animator)) ;
		HelicopterWeaponScript = (Helicopter_Weapon_Script)GameObject.FindGameObjectWithTag("Player").GetComponent("Helicopter_Weapon_Script") ;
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
					// An extra explosion appears only on a bullet kill, placed at the position of
					// the bullet that hit.
					Instantiate(explosion_Prefab, collision.collider.transform.position, transform.rotation);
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
