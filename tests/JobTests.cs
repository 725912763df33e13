/*
 * Each test builds its scene from nothing. The constructor empties Engine.scene, resets
 * AppLevelData and places a player tagged "Player" at (0, 60, 0). Helpers then add enemies whose
 * prefabs mostly sit at y -100. Time moves only through Engine.RunFrame, and hits go straight to
 * OnCollisionEnter with a fresh projectile clone. Results are read back from kept state: tags,
 * Animator bools, the last clip, Rigidbody fields, and clones found by their "(Clone)" name. Tests
 * run one at a time because the engine's lists, Time and AppLevelData are static.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of ../shared/jobs.md, through the scripts as a scene joins them: GameObjects made, scripts added,
/// public fields set, frames run by the stand-in and hits delivered to OnCollisionEnter.
/// </summary>
public class JobTests
{
	private GameObject player ;
	
	/// <summary>
	/// xUnit makes a new instance for each Fact, so this runs before every test, and the player's
	/// script gets its Start on the test's first RunFrame.
	/// </summary>
	public JobTests ()
	{
		Engine.scene.Clear();
		AppLevelData.ResetGameData();
		player = Make("Player", 0, 60, 0, "Player");
		player.AddComponent<Helicopter_Weapon_Script>();
	}
	private static GameObject Make (string name, float x, float y, float z, string tag = "Untagged")
	{
		GameObject obj = new GameObject(name);
		obj.tag = tag;
		obj.transform.position = new Vector3(x, y, z);
		return obj;
	}
	/// <summary>
	/// Rounds seconds * 60 to whole frames, so Run(4.9f) is 294 frames. Without the rounding, a
	/// float product just above a whole number would add a frame and shift the 5 s boundaries the
	/// tests check.
	/// </summary>
	private static void Run (float seconds)
	{
		for (int frame = 0; frame < Math.Round(seconds * 60); frame++) Engine.RunFrame(1 / 60f);
	}
	/// <summary>
	/// Each call makes a new prefab at (5, 0, 5) with a Collider, then one clone per hit. The
	/// Collision therefore finds the clone's Collider, and (5, 0, 5) is where the APC test expects
	/// its explosion.
	/// </summary>
	private static void Hit (Action<Collision> onCollisionEnter, string projectile, int times = 1)
	{
		GameObject prefab = Make(projectile, 5, 0, 5);
		prefab.AddComponent<Collider>();
		for (int i = 0; i < times; i++) onCollisionEnter(new Collision(Object.Instantiate(prefab, prefab.transform.position, Quaternion.identity)));
	}
	/// <summary>
	/// Matches the exact clone name, so prefabs are not counted, and keeps scene order, which is
	/// creation order.
	/// </summary>
	private static GameObject[] Clones (string name)
	{
		return Engine.scene.Where(obj => obj.name == name + "(Clone)").ToArray();
	}
	/// <summary>
	/// For unit quaternions |dot| is 1 when they give the same rotation; the absolute value covers
	/// q and -q, which are one rotation.
	/// </summary>
	private static void AssertSameRotation (Quaternion expected, Quaternion actual)
	{
		Assert.Equal(1, Math.Abs(expected.x * actual.x + expected.y * actual.y + expected.z * actual.z + expected.w * actual.w), 4);
	}
	private string[] Targets ()
	{
		return ((Helicopter_Weapon_Script)player.GetComponent("Helicopter_Weapon_Script")).TargetObjects.Select(obj => obj.name).ToArray();
	}
	/// <summary>
	/// Pos1 lies straight ahead on +z, so the first move can be checked along z. centerOfMass
	/// starts at (1, 2, 3) so the script's change to it shows.
	/// </summary>
	private EnemyHeliAI Heli ()
	{
		GameObject heli = Make("EnemyHeli", 0, 40, 0, "Enemy");
		heli.AddComponent<Rigidbody>().centerOfMass = new Vector3(1, 2, 3);
		heli.AddComponent<Renderer>().materials = new Material[] { new Material(), new Material() };
		heli.AddComponent<Animation>().Play("Fly");
		EnemyHeliAI ai = heli.AddComponent<EnemyHeliAI>();
		ai.ExplosionPrefab = Make("Explosion", 0, 0, 0);
		ai.ExplosionPrefab.SetActive(false);
		ai.Pos1 = Make("Pos1", 0, 40, 100);
		ai.Pos2 = Make("Pos2", 100, 40, 100);
		ai.Pos3 = Make("Pos3", 100, 40, 0);
		ai.Pos4 = Make("Pos4", 50, 40, -50);
		return ai;
	}
	/// <summary>
	/// Reflection lets one helper serve all three tanks; MissilePrefab uses ?. because GetField
	/// gives null for a type without that field.
	/// </summary>
	private T Tank<T> (string name, float x, float z) where T : MonoBehaviour, new()
	{
		GameObject tank = Make(name, x, 0, z, "Enemy");
		tank.AddComponent<Animator>();
		T script = tank.AddComponent<T>();
		typeof(T).GetField("explosion_Prefab").SetValue(script, Make("TankExplosion", 0, -100, 0));
		typeof(T).GetField("MissilePrefab")?.SetValue(script, Make("Missile", 0, -100, 0));
		return script;
	}
	private Tank_ML_Script TankML (float x, float z)
	{
		Tank_ML_Script ml = Tank<Tank_ML_Script>("Tank_ML", x, z);
		ml.RightLauncher = Make("RightLauncher", x + 2, 2, z).transform;
		ml.LeftLauncher = Make("LeftLauncher", x - 2, 2, z).transform;
		return ml;
	}
	private Tank_N1_Script TankN1 (float x, float z)
	{
		Tank_N1_Script n1 = Tank<Tank_N1_Script>("Tank_N1", x, z);
		n1.MissileTube = Make("MissileTube", x, 3, z).transform;
		return n1;
	}
	/// <summary>
	/// Dismantle: the Animator's "Destroy", the "Finish" tag, the target list refreshed, the tank gone 5 s later.
	/// </summary>
	private void AssertDismantled (MonoBehaviour tank)
	{
		Assert.True(((Animator)tank.GetComponent("Animator")).GetBool("Destroy"));
		Assert.Equal("Finish", tank.gameObject.tag);
		Assert.Empty(Targets());
		// 4.9 s then 0.2 s brackets the removal: the tank is still there just before 5 s after the
		// hit and gone just after.
		Run(4.9f);
		Assert.Contains(tank.gameObject, Engine.scene);
		Run(0.2f);
		Assert.DoesNotContain(tank.gameObject, Engine.scene);
	}
	private SoldiersScript Soldier (string name, float x, float z, float destinationX, float destinationZ)
	{
		GameObject soldier = Make(name, x, 0, z, "Enemy");
		soldier.AddComponent<Animation>();
		SoldiersScript script = soldier.AddComponent<SoldiersScript>();
		script.Destination = Make("Destination", destinationX, 0, destinationZ).transform;
		script.ExplosionPrefab = Make("SoldierExplosion", 0, -100, 0);
		SoldierWeapon weapon = soldier.AddComponent<SoldierWeapon>();
		weapon.RocketPrefab = Make("Rocket", 0, -100, 0);
		weapon.BulletPrefab = Make("SoldierBullet", 0, -100, 0);
		weapon.RocketLauncher = Make("RocketLauncher", x, 1, z);
		return script;
	}

	[Fact]
	public void EnemyHeliPatrolsItsWaypoints ()
	{
		EnemyHeliAI ai = Heli();
		Engine.RunFrame(0.1f);
		// After one 0.1 s frame, z of centerOfMass is -2, and the heli has moved 1.05 units toward
		// Pos1, which is 10.5 units per second.
		Assert.Equal(new Vector3(1, 2, -2), ai.rigidbody.centerOfMass);
		Assert.Same(ai.Pos1.transform, ai.Target);
		Assert.Equal(1.05f, ai.transform.position.z, 4);
		AssertSameRotation(Quaternion.Slerp(Quaternion.identity, Quaternion.LookRotation(new Vector3(0, 0, 100)), 0.15f), ai.transform.rotation);
		foreach (GameObject[] step in new GameObject[][] { new[] { ai.Pos1, ai.Pos2 }, new[] { ai.Pos2, ai.Pos3 }, new[] { ai.Pos3, ai.Pos4 }, new[] { ai.Pos4, ai.Pos1 } })
		{
			// Standing 1.5 units short of a waypoint counts as reached; Pos4 leads back to Pos1.
			ai.transform.position = step[0].transform.position - new Vector3(1.5f, 0, 0);
			Engine.RunFrame(0.1f);
			Assert.Same(step[1].transform, ai.Target);
		}
	}

	[Fact]
	public void EnemyHeliIsShotDownByOneMissile ()
	{
		EnemyHeliAI ai = Heli();
		GameObject heli = ai.gameObject;
		Engine.RunFrame(0.1f);
		Hit(ai.OnCollisionEnter, "HomingMissilePrefab");
		Assert.True(ai.ExplosionPrefab.activeSelf);
		Assert.Equal("Finish", heli.tag);
		Assert.Empty(Targets());
		Assert.False(ai.rigidbody.isKinematic);
		Assert.Equal(RigidbodyConstraints.None, ai.rigidbody.constraints);
		// Color compares exactly as a record struct, so both materials must hold these values to
		// the last bit.
		Assert.All(ai.renderer.materials, material => Assert.Equal(new Color(0.165f, 0.165f, 0.165f, 1), material.GetColor("_Color")));
		Assert.All(ai.renderer.materials, material => Assert.Equal(new Color(0, 0, 0, 1), material.GetColor("_SpecColor")));
		Quaternion before = heli.transform.rotation;
		ai.transform.position = ai.Target.position;
		// A frame with deltaTime 0 still adds 3 degrees of yaw, so the wreck's spin is a fixed
		// step per frame.
		Engine.RunFrame(0);
		AssertSameRotation(before * Quaternion.Euler(0, 3, 0), heli.transform.rotation);
		// The AI script is still on after 3.9 s more and gone by 4.1 s.
		Run(3.9f);
		Assert.Same(ai, heli.GetComponent("EnemyHeliAI"));
		Run(0.2f);
		Assert.Null(heli.GetComponent("EnemyHeliAI"));
		Assert.False(ai.animation.IsPlaying("Fly"));
		ai.DestroyGameObject();
		Engine.RunFrame(0.1f);
		Assert.DoesNotContain(heli, Engine.scene);
	}

	[Fact]
	public void EnemyHeliRocketsAndBulletsShareOneCounter ()
	{
		EnemyHeliAI ai = Heli();
		Engine.RunFrame(0.1f);
		// Five rockets and a bullet leave it tagged Enemy; one more rocket makes it Finish.
		Hit(ai.OnCollisionEnter, "RocketProjectile", 5);
		Hit(ai.OnCollisionEnter, "Bullet");
		Assert.Equal("Enemy", ai.gameObject.tag);
		Hit(ai.OnCollisionEnter, "RocketProjectile");
		Assert.Equal("Finish", ai.gameObject.tag);
	}

	[Fact]
	public void ApcTankIsDestroyedByFourteenBulletsAndThenIgnoresHits ()
	{
		Tank_APC_Script apc = Tank<Tank_APC_Script>("Tank_APC", 20, 20);
		Engine.RunFrame(0.1f);
		// The fourteenth bullet spawns the explosion at the bullet's spot (5, 0, 5), not the
		// tank's (20, 0, 20). The rocket after it leaves CollisionsCount at 14.
		Hit(apc.OnCollisionEnter, "Bullet", 13);
		Assert.Equal("Enemy", apc.gameObject.tag);
		Assert.Empty(Clones("TankExplosion"));
		Hit(apc.OnCollisionEnter, "Bullet");
		Assert.Equal(new Vector3(5, 0, 5), Clones("TankExplosion").Single().transform.position);
		Hit(apc.OnCollisionEnter, "RocketProjectile");
		Assert.Equal(14, apc.CollisionsCount);
		AssertDismantled(apc);
	}

	[Fact]
	public void MlTankTurnsToThePlayerAndFiresFromBothLaunchers ()
	{
		Tank_ML_Script ml = TankML(30, 40);
		Engine.RunFrame(0.1f);
		// (30, -60, 40) is the tank minus the player, so the tank's yaw becomes that of the line
		// from the player to it.
		Quaternion away = Quaternion.LookRotation(new Vector3(30, -60, 40));
		Assert.Equal(away.eulerAngles.y, ml.transform.rotation.eulerAngles.y, 3);
		// The right launcher fires at about 10 s, aimed along (-30, 60, -40), the tank-to-player
		// line; the left one follows 0.3 s later.
		Run(9.9f);
		GameObject right = Clones("Missile").Single();
		Assert.Equal(ml.RightLauncher.position, right.transform.position);
		AssertSameRotation(Quaternion.LookRotation(new Vector3(-30, 60, -40)), right.transform.rotation);
		Run(0.3f);
		GameObject left = Clones("Missile").Single(missile => missile != right);
		Assert.Equal(ml.LeftLauncher.position, left.transform.position);
		AssertSameRotation(right.transform.rotation, left.transform.rotation);
	}

	[Fact]
	public void MlTankHoldsFireOutOfRangeAndOnceDestroyed ()
	{
		// The far tank is about 266.8 units from the player and the near one about 78.1, so only
		// the near tank fires; once bombed, it never fires its left launcher.
		TankML(0, 260);
		Tank_ML_Script near = TankML(0, 50);
		Run(10);
		Assert.Single(Clones("Missile"));
		Hit(near.OnCollisionEnter, "Bomb");
		Run(0.5f);
		Assert.Single(Clones("Missile"));
	}

	[Fact]
	public void MlTankIsDestroyedByTwentyBullets ()
	{
		Tank_ML_Script ml = TankML(20, 20);
		Engine.RunFrame(0.1f);
		Hit(ml.OnCollisionEnter, "Bullet", 19);
		Assert.Equal("Enemy", ml.gameObject.tag);
		Hit(ml.OnCollisionEnter, "Bullet");
		Assert.Single(Clones("TankExplosion"));
		AssertDismantled(ml);
	}

	[Fact]
	public void N1TankFiresOnTheFirstFrameInRangeThenEveryFiveSeconds ()
	{
		Tank_N1_Script n1 = TankN1(-30, 40);
		// Console.Out is swapped for one frame to catch the print, then restored.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Engine.RunFrame(0.1f);
		Console.SetOut(console);
		Assert.Equal("FireMissie", output.ToString().Trim());
		Assert.Equal(n1.MissileTube.position, Clones("Missile").Single().transform.position);
		float yaw = Quaternion.LookRotation(new Vector3(-30, -60, 40)).eulerAngles.y;
		Assert.Equal(yaw, n1.transform.rotation.eulerAngles.y, 3);
		// No second missile by 4.9 s, then one at 5 s; index 1 is the newer one, flying at the yaw
		// plus 180, toward the player.
		Run(4.9f);
		Assert.Single(Clones("Missile"));
		Run(0.1f);
		Assert.Equal((yaw + 180) % 360, Clones("Missile")[1].transform.rotation.eulerAngles.y, 3);
	}

	[Fact]
	public void N1TankHoldsFireOutOfRangeAndOnceDestroyed ()
	{
		// The tank at z -260 never fires; the near one fires on its first frame and, once bombed,
		// not again.
		TankN1(0, -260);
		Tank_N1_Script near = TankN1(0, -50);
		Engine.RunFrame(0.1f);
		Hit(near.OnCollisionEnter, "Bomb");
		Run(5);
		Assert.Single(Clones("Missile"));
	}

	[Fact]
	public void N1TankIsDestroyedByOneMissile ()
	{
		Tank_N1_Script n1 = TankN1(20, 20);
		Engine.RunFrame(0.1f);
		Hit(n1.OnCollisionEnter, "HomingMissilePrefab");
		AssertDismantled(n1);
	}

	[Fact]
	public void SoldierWaitsRunsFiresAndDies ()
	{
		// The checked soldier is the second of two sharing AppLevelData.EnemyCount; it starts at
		// (20, 0, 0) with its destination at (10, 0, 10).
		SoldiersScript first = Soldier("First", 0, 0, 10, 10);
		SoldiersScript soldier = Soldier("Marine_Troop_RocketGun", 20, 0, 10, 10);
		Engine.RunFrame(0.1f);
		Assert.Equal(EnemyStates.IDLE, soldier.enemyState);
		Run(0.2f);
		Assert.Equal(EnemyStates.RUN, soldier.enemyState);
		Assert.InRange(soldier.transform.position.x, 19, 19.99f);
		Run(20);
		Assert.Equal(EnemyStates.FIRE, first.enemyState);
		Assert.Equal(EnemyStates.FIRE, soldier.enemyState);
		Assert.InRange(soldier.transform.position.x, 6, 10);
		Assert.InRange(soldier.transform.position.z, 10, 14);
		// Its yaw is the player-to-soldier yaw plus 180, so it faces the player; 360 is added
		// below 180 so both sides compare within 180 to 540.
		Assert.Equal(Quaternion.LookRotation(soldier.transform.position - player.transform.position).eulerAngles.y + 180, soldier.transform.rotation.eulerAngles.y + (soldier.transform.rotation.eulerAngles.y < 180 ? 360 : 0), 3);
		Assert.True(soldier.animation.IsPlaying("Rocket_Fire_Position"));
		soldier.Destroyed = true;
		Engine.RunFrame(0.1f);
		Assert.Equal(EnemyStates.DEAD, soldier.enemyState);
		Assert.Single(Clones("SoldierExplosion"));
		Assert.True(soldier.animation.IsPlaying("MRG_Daying_on_back"));
		Run(5.1f);
		Assert.DoesNotContain(soldier.gameObject, Engine.scene);
	}

	[Fact]
	public void EvenSoldierSpreadsTheOtherWayAndRifleAnimations ()
	{
		// With EnemyCount preset to 2, the soldier is still IDLE at 0.45 s and firing by 0.55 s.
		AppLevelData.EnemyCount = 2;
		SoldiersScript soldier = Soldier("Marine_Troop_rifle", 14, 6, 10, 10);
		Run(0.45f);
		Assert.Equal(EnemyStates.IDLE, soldier.enemyState);
		Run(0.1f);
		Assert.Equal(EnemyStates.FIRE, soldier.enemyState);
		Assert.True(soldier.animation.IsPlaying("Fire_standing"));
		soldier.Destroyed = true;
		Engine.RunFrame(0.1f);
		Assert.True(soldier.animation.IsPlaying("Die_knocked_backward"));
	}

	[Fact]
	public void RocketSoldierFiresFromItsLauncherThenWaitsOutTheDelay ()
	{
		SoldiersScript soldier = Soldier("Marine_Troop_RocketGun", 5, 5, 5, 5);
		SoldierWeapon weapon = (SoldierWeapon)soldier.GetComponent("SoldierWeapon");
		// Frames run until the first rocket appears, for at most 11 s.
		for (int frame = 0; frame < 11 * 60 && Clones("Rocket").Length == 0; frame++) Engine.RunFrame(1 / 60f);
		GameObject rocket = Clones("Rocket").Single();
		Assert.Equal(weapon.RocketLauncher.transform.position, rocket.transform.position);
		AssertSameRotation(soldier.transform.rotation, rocket.transform.rotation);
		Assert.Empty(Clones("SoldierBullet"));
		Run(4.9f);
		Assert.Single(Clones("Rocket"));
	}

	[Fact]
	public void RifleSoldierFiresBulletsAtThePlayerInRangeOnly ()
	{
		SoldiersScript soldier = Soldier("Marine_Troop_rifle", 5, 5, 5, 5);
		// At (0, 60, 180) the player is about 185.1 units from the soldier and draws no bullets;
		// at (0, 60, 100), about 112.5 units, it does.
		player.transform.position = new Vector3(0, 60, 180);
		Run(11);
		Assert.Empty(Clones("SoldierBullet"));
		player.transform.position = new Vector3(0, 60, 100);
		Run(11);
		AssertSameRotation(Quaternion.LookRotation(player.transform.position - soldier.transform.position), Clones("SoldierBullet").First().transform.rotation);
		Assert.Empty(Clones("Rocket"));
	}

	[Fact]
	public void PlayerTargetListLeavesWrecksOut ()
	{
		// The untagged Tree is left out, and retagging the wreck changes nothing until
		// UpdateTargetObjects fetches the list again.
		Make("Tank", 0, 0, 0, "Enemy");
		GameObject wreck = Make("Wreck", 0, 0, 0, "Enemy");
		Make("Tree", 0, 0, 0);
		Engine.RunFrame(0.1f);
		Assert.Equal(new[] { "Tank", "Wreck" }, Targets());
		wreck.tag = "Finish";
		((Helicopter_Weapon_Script)player.GetComponent("Helicopter_Weapon_Script")).UpdateTargetObjects();
		Assert.Equal(new[] { "Tank" }, Targets());
	}

	[Fact]
	public void LevelDataRanksFontSizeAndReset ()
	{
		Assert.Same(AppLevelData.GetInstance(), AppLevelData.GetInstance());
		Assert.Equal(1, AppLevelData.HelicoptersRank[AppLevelData.GUNSHIP_HELI_KEY]);
		Assert.Equal(2, AppLevelData.HelicoptersRank[AppLevelData.MI24_HELI_KEY]);
		Screen.width = 1920;
		Screen.height = 1080;
		// At 1920 x 1080 a size of 20 gives 54, which is 1080 / 20.
		Assert.Equal(54, AppLevelData.GetFontSize(20));
		Assert.Throws<DivideByZeroException>(() => AppLevelData.GetFontSize(0));
		Soldier("One", 0, 0, 0, 0);
		Soldier("Two", 0, 0, 0, 0);
		Engine.RunFrame(0.1f);
		Assert.Equal(2, AppLevelData.EnemyCount);
		// After the reset, the next soldier counts from 1 again.
		AppLevelData.ResetGameData();
		SoldiersScript next = Soldier("Three", 0, 0, 5, 5);
		Engine.RunFrame(0.1f);
		Assert.Equal(1, AppLevelData.EnemyCount);
		Assert.Equal(EnemyStates.RUN, next.enemyState);
	}
}
