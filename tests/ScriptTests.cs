// The game's scripts, each run on the engine stand-in the way the engine runs it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Engine, Console output and ScoreManager.score are static, so each test starts from a fresh empty
/// level 0 and tests are kept from running in parallel.
/// </summary>
public class ScriptTests
{
	readonly StringWriter log = new ();

	public ScriptTests ()
	{
		// Sends every Engine.Print line into log, which Lines reads.
		Console.SetOut (log);
		// Load needs level 0 to be registered, since it looks the index up in its dictionary.
		Engine.Level (0, () => { });
		Engine.Load (0);
		ScoreManager.score = 0;
	}

	/// <summary>
	/// Engine.Frame reads the Collider of both objects in each contact, so every object a test
	/// touches needs one.
	/// </summary>
	static GameObject Make (string name, string tag = "Untagged", bool trigger = false)
	{
		var made = new GameObject (name) { tag = tag };
		made.AddComponent<Collider> ().isTrigger = trigger;
		made.AddComponent<AudioSource> ();
		return made;
	}

	// A live copy of an enemy prefab carrying script T, its impact clip named "impact".
	static GameObject Enemy<T> (string name) where T : MonoBehaviour, new()
	{
		var prefab = Engine.Prefab (name);
		prefab.tag = "ghost";
		prefab.AddComponent<Collider> ();
		prefab.AddComponent<AudioSource> ();
		prefab.AddComponent<Animator> ();
		prefab.AddComponent<Animation> ();
		((dynamic)prefab.AddComponent<T> ()).impact = new AudioClip { name = "impact" };
		// The prefab stays out of the level and the live clone is named with "(Clone)", which the
		// log checks below match.
		return (GameObject)UnityEngine.Object.Instantiate (prefab, new Vector3 (0, 0, 5), Quaternion.Euler (0, 0, 0));
	}

	static void Run (float seconds)
	{
		// Rounding turns a float product into a whole frame count, for example 0.9f gives 45
		// frames and 73.9f gives 3695.
		for (int frame = 0; frame < Math.Round (seconds * 50); frame++)
			Engine.Frame (0.02f);
	}

	static void Hit (GameObject by, GameObject target, int times = 1)
	{
		for (int hit = 0; hit < times; hit++) {
			Engine.Touch (by, target);
			// One frame per touch, since contacts are delivered in the next frame's physics step
			// and then cleared.
			Run (0.02f);
		}
	}

	// The console lines since the last call.
	string Lines ()
	{
		string lines = log.ToString ();
		// Clearing the builder makes the next call return only lines printed after this one.
		log.GetStringBuilder ().Clear ();
		return lines;
	}

	/// <summary>
	/// Split gives one more piece than there are matches: "a b a" split on "a" gives 3 pieces, so
	/// 2.
	/// </summary>
	static int Count (string lines, string part) => lines.Split (part).Length - 1;

	static GameObject Ghost ()
	{
		// center1 exists before the ghost is spawned, at z 17 and turned 90 degrees about y; the
		// test below expects the ghost to reach z 17.
		var center = Make ("center1");
		center.transform.position = new Vector3 (0, 0, 17);
		center.transform.rotation = Quaternion.Euler (0, 90, 0);
		return Enemy<Hit> ("ghost");
	}

	static GameObject Boss ()
	{
		// The boss test expects the single spawn of "last" at this object's position (1, 2, 3).
		var skullStart = Make ("skullStart");
		skullStart.transform.position = new Vector3 (1, 2, 3);
		skullStart.AddComponent<sequence2> ().splashPrefab = Engine.Prefab ("last");
		var boss = Enemy<Hit1> ("boss");
		boss.GetComponent<Hit1> ().splashPrefab = Engine.Prefab ("splash");
		return boss;
	}

	[Fact]
	public void GhostWalksToCenterAndDiesOnTheFourthSkullHit ()
	{
		var ghost = Ghost ();
		Run (6);
		Assert.Equal (11, ghost.transform.position.z, 2);
		// Euler(0, 45, 0).y is sin 22.5 degrees, about 0.383, so after 6 s the ghost has turned
		// halfway to center1's 90 degrees.
		Assert.Equal (Quaternion.Euler (0, 45, 0).y, ghost.transform.rotation.y, 3);
		Run (7);
		Assert.Equal (17, ghost.transform.position.z, 3);
		var skull = Make ("skull", "skull");
		Hit (skull, ghost, 3);
		string lines = Lines ();
		Assert.Equal (3, Count (lines, "ghost(Clone) triggers Melee Attack\n"));
		Assert.Equal (3, Count (lines, "ghost(Clone) plays clip impact\n"));
		// The fourth hit is the one that plays Die and raises the score from 0 to 1.
		Hit (skull, ghost);
		Assert.Contains ("ghost(Clone) plays animation Die", Lines ());
		Assert.Equal (1, ScoreManager.score);
		// Removal is expected between 45 and 55 frames after the fatal hit.
		Run (0.9f);
		Assert.Contains (ghost, Engine.Objects);
		Run (0.2f);
		Assert.DoesNotContain (ghost, Engine.Objects);
	}

	[Fact]
	public void BossDiesOnThe25thHitThenSkullStartSpawnsOnce ()
	{
		var boss = Boss ();
		var skull = Make ("skull", "skull");
		// Each of the first 24 hits plays the impact clip; the 25th plays death1 and brings the
		// score to 10.
		Hit (skull, boss, 24);
		Assert.Equal (24, Count (Lines (), "boss(Clone) plays clip impact"));
		Hit (skull, boss);
		Assert.Contains ("boss(Clone) plays animation death1\n", Lines ());
		Assert.Equal (10, ScoreManager.score);
		// Nothing with "last" in it is printed for 1.9 s after the boss dies; within the next 3 s
		// the boss is removed and "last" is spawned once.
		Run (1.9f);
		Assert.DoesNotContain ("last", Lines ());
		Run (3);
		string lines = Lines ();
		Assert.Contains ("removed boss(Clone)", lines);
		Assert.Equal (1, Count (lines, "spawned last(Clone) at (1.00, 2.00, 3.00)"));
	}

	[Fact]
	public void LastEnemyDiesOnThe30thHit ()
	{
		var enemy = Enemy<Hit2> ("last");
		var skull = Make ("skull", "skull");
		Hit (skull, enemy, 29);
		Assert.Equal (29, Count (Lines (), "last(Clone) plays clip impact"));
		Hit (skull, enemy);
		Assert.Equal (10, ScoreManager.score);
		// Destroy only queues the object, and it leaves at the end of a frame, so one more frame
		// is run before checking.
		Run (0.02f);
		Assert.DoesNotContain (enemy, Engine.Objects);
	}

	[Fact]
	public void EnemiesIgnoreOtherTagsAndGoOnDeath ()
	{
		var ghost = Ghost ();
		var boss = Boss ();
		var enemy = Enemy<Hit2> ("last");
		var rock = Make ("rock");
		foreach (var target in new[] { ghost, boss, enemy })
			Hit (rock, target);
		Assert.DoesNotContain ("impact", Lines ());
		Hit (Make ("zone", "death", true), ghost);
		var wall = Make ("wall", "death");
		// Queued without a frame, this contact is delivered in the next Hit's frame together with
		// the wall touching the enemy.
		Engine.Touch (wall, boss);
		Hit (wall, enemy);
		Assert.DoesNotContain (Engine.Objects, o => o.tag == "ghost");
	}

	[Fact]
	public void WavesSpawn25GhostsOnSchedule ()
	{
		var spawner = Make ("spawner");
		spawner.transform.position = new Vector3 (7, 1, 7);
		spawner.AddComponent<sequence> ().splashPrefab = Engine.Prefab ("ghost");
		string spawns = "";
		// Runs 80 s and, on each frame that adds an object, records the whole second and the
		// position of the newest object.
		for (int frame = 0; frame < 80 * 50; frame++) {
			int before = Engine.Objects.Count;
			Engine.Frame (0.02f);
			var at = Engine.Objects.Last ().transform.position;
			if (Engine.Objects.Count > before)
				spawns += $"{frame / 50}:{at.x},{at.y},{at.z} ";
		}
		// 25 entries; the ones at (7, 1, 7) match the spawner's own position.
		Assert.Equal ("3:7,1,7 6:-1,1,0 9:2,1,0 13:1,1,0 16:7,1,7 19:0,1,0 22:7,1,7 28:-4,1,4 31:2,1,4 35:-4,1,5 38:-1,1,5 41:2,1,6 44:-1,1,0 " +
			"47:2,1,0 51:1,1,0 54:7,1,7 57:0,1,0 60:7,1,7 66:-4,1,6 68:-3,1,4 70:0,1,5 71:-2,1,5 73:-3,1,4 74:2,1,6 76:1,1,5 ", spawns);
	}

	[Fact]
	public void BossSpawnsOnceAt74Seconds ()
	{
		var spawner = Make ("spawner");
		spawner.transform.position = new Vector3 (4, 0, 9);
		spawner.AddComponent<sequence1> ().splashPrefab = Engine.Prefab ("boss");
		// 73.9 s is 3695 frames with no boss line; within the next 10 s exactly one boss appears
		// at the spawner's position.
		Run (73.9f);
		Assert.DoesNotContain ("boss", Lines ());
		Run (10);
		Assert.Equal (1, Count (Lines (), "spawned boss(Clone) at (4.00, 0.00, 9.00)"));
	}

	[Fact]
	public void IntroSplashesAt80AndGoesAt90Seconds ()
	{
		var intro = Make ("intro");
		var script = intro.AddComponent<intro> ();
		script.impact = new AudioClip { name = "fanfare" };
		script.splashPrefab = Engine.Prefab ("splash");
		// 79.9 s with no splash, then within 0.2 s the splash at the origin and the fanfare; the
		// intro object stays through 90.0 s and is gone 5 frames later.
		Run (79.9f);
		Assert.DoesNotContain ("splash", Lines ());
		Run (0.2f);
		string lines = Lines ();
		Assert.Contains ("spawned splash(Clone) at (0.00, 0.00, 0.00)", lines);
		Assert.Contains ("intro plays clip fanfare", lines);
		Run (9.9f);
		Assert.Contains (intro, Engine.Objects);
		Run (0.1f);
		Assert.DoesNotContain (intro, Engine.Objects);
	}

	[Fact]
	public void ScoreOf45SplashesOnceAndReloadsTheLevel4SecondsLater ()
	{
		var splash = Engine.Prefab ("splash");
		// The score label is built by the level, so the reload checked below builds it again.
		Engine.Level (0, () => {
			var label = Make ("score");
			label.AddComponent<Text> ();
			var script = label.AddComponent<ScoreManager> ();
			script.impact = new AudioClip { name = "cheer" };
			script.splashPrefab = splash;
		});
		Engine.Load (0);
		ScoreManager.score = 45;
		Run (3.9f);
		string lines = Lines ();
		Assert.Contains ("score shows Score: 45", lines);
		Assert.Equal (1, Count (lines, "score plays clip cheer"));
		Assert.Equal (1, Count (lines, "spawned splash(Clone) at (0.00, 1.60, 18.00)"));
		// The reload comes between 3.9 and 4.1 s, and afterwards the score reads 0.
		Run (0.2f);
		Assert.Contains ("loaded level 0", Lines ());
		Assert.Equal (0, ScoreManager.score);
	}

	[Fact]
	public void DeathZonesRemoveGhostsAndLetOthersPass ()
	{
		var rock = Make ("rock");
		var zone = Make ("zone", "Untagged", true);
		zone.AddComponent<death> ();
		var logging = Make ("logging zone", "Untagged", true);
		logging.AddComponent<death1> ();
		foreach (var by in new[] { zone, logging }) {
			var ghost = Make ("ghost", "ghost");
			// Both contacts are delivered in the one frame Hit runs: the ghost is removed and the
			// rock, untagged, stays.
			Engine.Touch (by, ghost);
			Hit (by, rock);
			Assert.DoesNotContain (ghost, Engine.Objects);
			Assert.Contains (rock, Engine.Objects);
		}
		// Three "Hello" lines in all, counted over both zones together.
		Assert.Equal (3, Count (Lines (), "Hello"));
	}

	[Fact]
	public void SkullPlaysItsClipOnGhostsOnly ()
	{
		var skull = Make ("skull", "skull");
		skull.AddComponent<hitSkel> ().impact = new AudioClip { name = "crack" };
		Hit (skull, Make ("rock"));
		Assert.DoesNotContain ("crack", Lines ());
		Hit (skull, Make ("ghost", "ghost"));
		Assert.Contains ("skull plays clip crack", Lines ());
	}

	[Fact]
	public void BirdSwaysAboutTheOriginAndKeepsItsDepth ()
	{
		var bird = Make ("bird");
		bird.transform.position = new Vector3 (5, 5, 9);
		var script = bird.AddComponent<MovingBird> ();
		script.horizontalSpeed = 2;
		script.verticalSpeed = 3;
		script.amplitude = 4;
		// Engine.clock is never reset between tests, so t can be any value; it is still the clock
		// that Update sees, because the clock only advances at the end of Frame.
		float t = Time.realtimeSinceStartup;
		Run (0.02f);
		Assert.Equal ((float)Math.Cos (t * 2) * 4, bird.transform.position.x, 4);
		Assert.Equal ((float)Math.Sin (t * 3) * 4, bird.transform.position.y, 4);
		// The depth is left at 9 while x and y come from the cosine and sine terms.
		Assert.Equal (9, bird.transform.position.z);
	}
}
