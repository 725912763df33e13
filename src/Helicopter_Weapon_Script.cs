using System;
using UnityEngine;

/// <summary>
/// On the player's helicopter: keeps the list of live targets, the GameObjects tagged "Enemy". A
/// destroyed enemy is tagged "Finish" before it calls UpdateTargetObjects, so the wreck is left out.
/// </summary>
[Serializable]
public class Helicopter_Weapon_Script : MonoBehaviour
{
	public GameObject[] TargetObjects ;
	
	public void Start ()
	{
		UpdateTargetObjects();
	}
	public void UpdateTargetObjects ()
	{
		TargetObjects = GameObject.FindGameObjectsWithTag("Enemy");
	}
}
