// The start: does the engine's part for the scripts in src/ (builds a scene, adds the scripts, runs frames,
// delivers hits) through the stand-in in stubs/UnityEngine, and prints what each script did.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// Each GameObject adds itself to Engine.scene in its constructor, so every object made here is
// seen by the frames and by tag searches.
GameObject Make (string name, float x, float y, float z, string tag = "Untagged")
{
	GameObject obj = new GameObject(name);
	obj.tag = tag;
	obj.transform.position = new Vector3(x, y, z);
	return obj;
}
// Prefabs sit at y -100 with a Collider that each clone copies, so a Collision built on a clone
// finds a collider; they stay in the scene, untagged.
GameObject Prefab (string name)
{
	GameObject prefab = Make(name, 0, -100, 0);
	prefab.AddComponent<Collider>();
	return prefab;
}
void RunSeconds (float seconds)
{
	for (int frame = 0; frame < seconds * 60; frame++) Engine.RunFrame(1 / 60f);
}

// The scene.
GameObject player = Make("Player", 0, 60, 0, "Player");
// Its Start, on the first frame, fills TargetObjects with the objects tagged Enemy at that moment.
Helicopter_Weapon_Script weapon = player.AddComponent<Helicopter_Weapon_Script>();
GameObject homingMissile = Prefab("HomingMissilePrefab"), rocket = Prefab("RocketProjectile"), bullet = Prefab("Bullet"), bomb = Prefab("Bomb");
GameObject missile = Prefab("Missile"), explosion = Prefab("Explosion");

GameObject heli = Make("EnemyHeli", 0, 40, 30, "Enemy");
Rigidbody body = heli.AddComponent<Rigidbody>();
body.isKinematic = true;
body.constraints = RigidbodyConstraints.FreezeAll;
heli.AddComponent<Renderer>().materials = new Material[] { new Material(), new Material() };
heli.AddComponent<Animation>().Play("Fly");
EnemyHeliAI heliAI = heli.AddComponent<EnemyHeliAI>();
// Kept inactive so that switching it on after the hit can be read back from activeSelf.
heliAI.ExplosionPrefab = Make("HeliExplosion", 0, 40, 30);
heliAI.ExplosionPrefab.SetActive(false);
heliAI.Pos1 = Make("Pos1", 30, 40, 30);
heliAI.Pos2 = Make("Pos2", 30, 40, -30);
heliAI.Pos3 = Make("Pos3", -30, 40, -30);
heliAI.Pos4 = Make("Pos4", -30, 40, 30);

GameObject apc = Make("Tank_APC", 40, 0, 80, "Enemy");
apc.AddComponent<Animator>();
Tank_APC_Script apcScript = apc.AddComponent<Tank_APC_Script>();
apcScript.explosion_Prefab = explosion;
GameObject ml = Make("Tank_ML", -40, 0, 80, "Enemy");
ml.AddComponent<Animator>();
Tank_ML_Script mlScript = ml.AddComponent<Tank_ML_Script>();
mlScript.MissilePrefab = missile;
mlScript.explosion_Prefab = explosion;
mlScript.RightLauncher = Make("RightLauncher", -38, 2, 80).transform;
mlScript.LeftLauncher = Make("LeftLauncher", -42, 2, 80).transform;
GameObject n1 = Make("Tank_N1", 0, 0, -90, "Enemy");
n1.AddComponent<Animator>();
Tank_N1_Script n1Script = n1.AddComponent<Tank_N1_Script>();
n1Script.MissilePrefab = missile;
n1Script.explosion_Prefab = explosion;
n1Script.MissileTube = Make("MissileTube", 0, 3, -90).transform;

// Both soldiers run to within 2 units (their Range) of their spread points.
Transform destination = Make("Destination", 10, 0, 20).transform;
List<SoldiersScript> soldiers = new List<SoldiersScript>();
foreach (string name in new string[] { "Marine_Troop_rifle", "Marine_Troop_RocketGun" })
{
	// z is 10 for the first soldier and 0 for the second, since soldiers.Count is 0 and then 1.
	GameObject soldier = Make(name, 10, 0, 10 - 10 * soldiers.Count, "Enemy");
	soldier.AddComponent<Animation>();
	SoldiersScript soldierScript = soldier.AddComponent<SoldiersScript>();
	soldierScript.Destination = destination;
	soldierScript.ExplosionPrefab = explosion;
	SoldierWeapon soldierWeapon = soldier.AddComponent<SoldierWeapon>();
	soldierWeapon.RocketPrefab = rocket;
	soldierWeapon.BulletPrefab = bullet;
	soldierWeapon.RocketLauncher = Make("RocketLauncher", 10, 1, 20);
	soldiers.Add(soldierScript);
}

// 40 seconds of frames.
List<string> reached = new List<string>();
// target holds the previous frame's heliAI.Target; when the new value differs, the old waypoint's
// name is recorded. Starting from null keeps the first assignment from counting.
Transform target = null;
for (int frame = 0; frame < 40 * 60; frame++)
{
	Engine.RunFrame(1 / 60f);
	if (target != null && heliAI.Target != target) reached.Add(target.gameObject.name);
	target = heliAI.Target;
}
// Called before Hit adds projectile clones, so the counts printed next are the shots the scripts
// fired; both tanks' missiles share one prefab and one count.
int Clones (GameObject prefab)
{
	return Engine.scene.Count(obj => obj.name == prefab.name + "(Clone)");
}
Console.WriteLine("Helicopter reached: " + string.Join(", ", reached));
Console.WriteLine($"Fired: {Clones(missile)} missiles, {Clones(rocket)} rockets, {Clones(bullet)} bullets");
foreach (SoldiersScript soldier in soldiers) Console.WriteLine($"{soldier.gameObject.name}: {soldier.enemyState}");

// The hits, as the physics engine would deliver them.
void Hit (Action<Collision> onCollisionEnter, GameObject enemy, GameObject projectile)
{
	// Each pass delivers a new clone at the enemy's position until the enemy is tagged Finish; the
	// cap of 100 ends the loop for an enemy that never gets that tag.
	int hits = 0;
	while (enemy.tag != "Finish" && hits < 100)
	{
		onCollisionEnter(new Collision(Object.Instantiate(projectile, enemy.transform.position, Quaternion.identity)));
		hits++;
	}
	Console.WriteLine($"{hits} x {projectile.name} on {enemy.name}; targets: {string.Join(", ", weapon.TargetObjects.Select(obj => obj.name))}");
}
Hit(heliAI.OnCollisionEnter, heli, homingMissile);
Hit(mlScript.OnCollisionEnter, ml, rocket);
Hit(apcScript.OnCollisionEnter, apc, bullet);
Hit(n1Script.OnCollisionEnter, n1, bomb);
// The flag takes effect on the next frame, just as the tests see enemyState turn DEAD after one
// RunFrame.
soldiers[0].Destroyed = true;
Engine.RunFrame(1 / 60f);
foreach (GameObject tank in new GameObject[] { apc, ml, n1 })
	Console.WriteLine($"{tank.name}: tag {tank.tag}, Destroy {tank.GetComponent("Animator") is Animator animator && animator.GetBool("Destroy")}");
// GetColor reads its dictionary directly, so this depends on the hit having set "_Color" on the
// first material.
Color color = body.renderer.materials[0].GetColor("_Color");
Console.WriteLine($"{heli.name}: tag {heli.tag}, explosion {heliAI.ExplosionPrefab.activeSelf}, kinematic {body.isKinematic}, {body.constraints}, colour {color.r}");
Console.WriteLine($"{soldiers[0].gameObject.name}: {soldiers[0].enemyState}");
RunSeconds(6);
Console.WriteLine($"After 6 s: EnemyHeliAI {(heli.GetComponent("EnemyHeliAI") == null ? "removed" : "on")}, Fly {(heli.GetComponent("Animation") is Animation fly && fly.IsPlaying("Fly") ? "playing" : "stopped")}");
// Destroy takes effect at the end of a frame, hence the frame before the scene is checked.
heliAI.DestroyGameObject();
Engine.RunFrame(1 / 60f);
Console.WriteLine("Gone: " + string.Join(", ", new GameObject[] { heli, apc, ml, n1, soldiers[0].gameObject, soldiers[1].gameObject }.Where(obj => !Engine.scene.Contains(obj)).Select(obj => obj.name)));

AppLevelData.GetInstance();
// The tests expect GetFontSize(20) to give 54 at this size, which is 1080 / 20.
Screen.width = 1920;
Screen.height = 1080;
// Keys are sorted so the printed order does not depend on the collection's own order.
Console.WriteLine("HelicoptersRank: " + string.Join(", ", AppLevelData.HelicoptersRank.Keys.Cast<string>().OrderBy(key => key).Select(key => key + " " + AppLevelData.HelicoptersRank[key])));
Console.WriteLine("GetFontSize(20): " + AppLevelData.GetFontSize(20));
