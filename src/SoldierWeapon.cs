/*
 * Fires a soldier's weapon at the player while its SoldiersScript is in the FIRE state. Update
 * advances a timer and, once the timer passes the delay, fires only if the player is within Range.
 * The timer is reset even when the player is out of range. The soldier's GameObject name selects a
 * rocket or a bullet.
 */
using System;
using UnityEngine;

[Serializable]
public class SoldierWeapon : MonoBehaviour
{
	private Transform mTransform ;
	private SoldiersScript soldierScript ;
	private string SoldierType ;
	public float weapon_Fire_Delay ;
	private float weapon_Fire_Timer ;
	public GameObject RocketPrefab ;
	public GameObject BulletPrefab ;
	public GameObject RocketLauncher ;
	private Transform PlayerTransform ;
	private int Range ;
	
	public SoldierWeapon ()
	{
		weapon_Fire_Delay = 10;
		Range = 180;
	}

	public void Awake ()
	{
		mTransform = transform;
	}
	public void Start ()
	{
		soldierScript = (SoldiersScript)gameObject.GetComponent("SoldiersScript") ;
		SoldierType = gameObject.name;
		PlayerTransform = GameObject.FindGameObjectWithTag("Player").transform;
	}
	public void Update ()
	{
		Vector3 fromPlayer = mTransform.position - PlayerTransform.position;
		// The integer overload returns 5 to 10, drawn anew each frame, so a shot comes once the
		// timer passes a random value and always by 10 s.
		weapon_Fire_Delay = UnityEngine.Random.Range(5, 11);
		if (soldierScript.enemyState == EnemyStates.FIRE && weapon_Fire_Timer >= weapon_Fire_Delay) 
		{
			// Compares squared distances, 180² = 32400, so no square root is needed.
			if (fromPlayer.sqrMagnitude <= Range*Range) 
			{
				if (SoldierType.Equals("Marine_Troop_RocketGun")) FireMissile();
				else FireBullet();
			}
			weapon_Fire_Timer = 0;
		}
		weapon_Fire_Timer += Time.deltaTime;
	}
	public void FireMissile ()
	{
		// The rocket takes the soldier's own facing, whereas the bullet is aimed directly at the
		// player.
		Instantiate(RocketPrefab, RocketLauncher.transform.position, mTransform.rotation);
	}
	public void FireBullet ()
	{
		Quaternion rotation = Quaternion.LookRotation(PlayerTransform.position - mTransform.position, Vector3.up);
		Instantiate(BulletPrefab, RocketLauncher.transform.position, rotation);
	}
}
