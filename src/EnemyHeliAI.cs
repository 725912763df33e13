/*
 * Flies an enemy helicopter in a loop through four waypoints and brings it down when it is hit.
 * Update picks the next waypoint whenever the helicopter comes within 2 units of one, then turns
 * and moves toward Target. OnCollisionEnter counts hits by projectile name until Dismantle fires.
 * Dismantle tags the wreck "Finish", hands physics control back to the rigidbody, notifies the
 * player's weapon script and, after 4 s, StopAnim removes this component so Update stops steering.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyHeliAI : MonoBehaviour
{
	private Transform mTransform ;
	public GameObject Pos1 ;
	public GameObject Pos2 ;
	public GameObject Pos3 ;
	public GameObject Pos4 ;
	public Transform Target ;
	public GameObject ExplosionPrefab ;
	public int CollisionsCount ;
	private Helicopter_Weapon_Script HelicopterWeaponScript ;
	private bool Hit ;
	
	public void Awake ()
	{
		mTransform = transform;
	}
	public void Start ()
	{
		Target = Pos1.transform;
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.z = -2;
		rigidbody.centerOfMass = centerOfMass;
		HelicopterWeaponScript = (Helicopter_Weapon_Script)GameObject.FindGameObjectWithTag("Player").GetComponent("Helicopter_Weapon_Script") ;
	}
	public void Update ()
	{
		// Pos1 leads to Pos2, Pos2 to Pos3, Pos3 to Pos4 and Pos4 back to Pos1; between waypoints
		// Target keeps its last value.
		if (Vector3.Distance(mTransform.position, Pos1.transform.position) < 2) Target = Pos2.transform;
		else if (Vector3.Distance(mTransform.position, Pos2.transform.position) < 2) Target = Pos3.transform;
		else if (Vector3.Distance(mTransform.position, Pos3.transform.position) < 2) Target = Pos4.transform;
		else if (Vector3.Distance(mTransform.position, Pos4.transform.position) < 2) Target = Pos1.transform;
		Quaternion rotation = Quaternion.LookRotation(Target.position - mTransform.position, Vector3.up);
		// Slerp covers a frame-rate-scaled fraction of the remaining turn each frame, while
		// MoveTowards advances at most 10.5 units per second and never overshoots the waypoint.
		mTransform.rotation = Quaternion.Slerp(mTransform.rotation, rotation, Time.deltaTime * 1.5f);
		mTransform.position = Vector3.MoveTowards(mTransform.position, Target.position, Time.deltaTime * 10.5f);
		// The spin is 3 degrees per frame, so how fast the wreck spins depends on the frame rate.
		if (Hit) mTransform.Rotate(new Vector3(0, 3, 0));
	}
	public void OnCollisionEnter (Collision collision)
	{
		// A wreck, tagged "Finish", takes no more hits.
		if (gameObject.tag.Equals("Finish")) return;
		string str = collision.gameObject.name;
		// Rockets and bullets share one counter, so 5 bullets followed by 1 rocket reaches 6 and
		// dismantles at once.
		if (str.Equals("HomingMissilePrefab(Clone)") || str.Equals("Bomb(Clone)")) Dismantle();
		else if (str.Equals("RocketProjectile(Clone)")) 
		{
			CollisionsCount++;
			if (CollisionsCount >= 6) Dismantle();
		}
		else if (str.Equals("Bullet(Clone)")) 
		{
			CollisionsCount++;
			if (CollisionsCount >= 20) Dismantle();
		}
	}
	public void Dismantle ()
	{
		Hit = true;
		ExplosionPrefab.SetActive(true);
		gameObject.tag = "Finish";
		HelicopterWeaponScript.UpdateTargetObjects();
		Invoke("StopAnim", 4f);
		// With kinematic mode off and no constraints, physics takes over and the wreck falls
		// freely.
		rigidbody.isKinematic = false;
		rigidbody.constraints = RigidbodyConstraints.None;
		Material[] materials = renderer.materials;
		for (int i = 0; i < materials.Length; i++) 
		{
			materials[i].SetColor("_Color", new Color(0.165f, 0.165f, 0.165f, 1));
			materials[i].SetColor("_SpecColor", new Color(0, 0, 0));
		}
	}
	public void StopAnim ()
	{
		// Destroy takes effect at the end of the frame, so the animation stop on the next line
		// still runs.
		Destroy(this);
		animation.Stop("Fly");
	}
	public void DestroyGameObject ()
	{
		Destroy(gameObject);
	}
}
