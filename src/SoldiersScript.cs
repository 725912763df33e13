/*
 * Drives a ground soldier through the IDLE, RUN, FIRE and DEAD states. Start numbers each soldier
 * from the shared AppLevelData.EnemyCount and uses that number to stagger its start delay and to
 * spread destinations around Destination, with odd and even numbers on opposite sides. Update
 * first changes state, then runs Move, Fire or Dead for the current state. SoldierWeapon reads
 * enemyState to decide when to shoot. Destroyed only takes effect on a frame where neither earlier
 * transition applies.
 */
using System;
using UnityEngine;

[Serializable]
public class SoldiersScript : MonoBehaviour
{
	private Transform mTransform ;
	public Transform Destination ;
	public bool Destroyed ;
	public GameObject ExplosionPrefab ;
	public bool DeadCalled ;
	private float Range ;
	private float Delay ;
	private float DelayTimer ;
	private int EnemyNo ;
	private Vector2 CurrentPos ;
	private Vector2 DestPos ;
	private Vector2 ChgPos ;
	private Transform PlayerHelicopter ;
	public EnemyStates enemyState ;
	
	public SoldiersScript()
	{
		Range = 2;
	}

	public void Awake ()
	{
		mTransform = transform;
	}
	public void Start ()
	{
		DelayTimer = 0;
		enemyState = EnemyStates.IDLE;
		// Post-increment, so the first soldier gets 0; numbers keep rising until ResetGameData
		// zeroes the counter.
		EnemyNo = AppLevelData.EnemyCount++;
		// Example: soldier 3 gets Range 6 and Delay 0.75 s, and its destination is offset to (x -
		// 6, z + 6). Soldier 0 gets Range 2 like soldier 1, as the Lerp in Move never reaches an
		// exact position.
		Range = Mathf.Max(EnemyNo * 2, 2);
		Delay = EnemyNo * 0.25f;
		PlayerHelicopter = GameObject.FindGameObjectWithTag("Player").transform;
		// Vector2.y holds world z here; Move and the arrival check in Update read it that way.
		if (EnemyNo % 2 == 0) DestPos = new Vector2(Destination.position.x + Range, Destination.position.z - Range);
		else DestPos = new Vector2(Destination.position.x - Range, Destination.position.z + Range);
	}
	public void Update ()
	{
		if (enemyState == EnemyStates.FIRE) 
		{
			// The look direction runs from the player to the soldier, so adding 180 faces the
			// player; only the yaw changes, so the soldier stays upright.
			float yaw = Quaternion.LookRotation(mTransform.position - PlayerHelicopter.position).eulerAngles.y + 180;
			Quaternion rotation = mTransform.rotation;
			Vector3 eulerAngles = rotation.eulerAngles;
			eulerAngles.y = yaw;
			rotation.eulerAngles = eulerAngles;
			mTransform.rotation = rotation;
		}
		// Arrival is a square of half-width Range around DestPos, e.g. Range 6 with DestPos.x 100
		// accepts x from 94 to 106.
		if (DelayTimer >= Delay && enemyState == EnemyStates.IDLE) 
		{
			enemyState = EnemyStates.RUN;
			DelayTimer = 0;
		}
		else if (enemyState == EnemyStates.RUN && (mTransform.position.x <= DestPos.x + Range && mTransform.position.x >= DestPos.x - Range) && (mTransform.position.z <= DestPos.y + Range && mTransform.position.z >= DestPos.y - Range)) enemyState = EnemyStates.FIRE;
		else if (Destroyed) enemyState = EnemyStates.DEAD;
		// The timer keeps running after RUN begins, but it is only read while IDLE.
		DelayTimer += Time.deltaTime;
		switch (enemyState) 
		{
		case EnemyStates.RUN:
		{
			Move();
			break;
		}
		case EnemyStates.FIRE:
		{
			Fire();
			break;
		}
		case EnemyStates.DEAD:
		{
			Dead();
			break;
		}
		}
	}
	public void Move ()
	{
		CurrentPos = new Vector2(mTransform.position.x, mTransform.position.z);
		// At 60 fps each step covers 0.0025 of the remaining gap, so the soldier slows as it nears
		// the goal.
		Vector2 nextPos = Vector2.Lerp(CurrentPos, DestPos, Time.deltaTime * 0.15f);
		mTransform.position = new Vector3(nextPos.x, mTransform.position.y, nextPos.y);
	}
	public void Fire ()
	{
		if (gameObject.name.Equals("Marine_Troop_rifle")) mTransform.animation.Play("Fire_standing");
		else mTransform.animation.Play("Rocket_Fire_Position");
	}
	public void Dead ()
	{
		// Dead runs every frame in the DEAD state; the flag makes the explosion and the scheduled
		// removal happen once.
		if (!DeadCalled) 
		{
			DeadCalled = true;
			Instantiate(ExplosionPrefab, mTransform.position, mTransform.rotation);
			if (gameObject.name.Equals("Marine_Troop_rifle")) animation.CrossFade("Die_knocked_backward");
			else animation.CrossFade("MRG_Daying_on_back");
			Invoke("DestroyObject", 5f);
		}
	}
	public void DestroyObject ()
	{
		Destroy(gameObject);
	}
}
