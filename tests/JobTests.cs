// The jobs of shared/JOBS.md, each through the game's scripts on the engine stand-in.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class JobTests
{
	readonly StringWriter log = new StringWriter ();

	public JobTests ()
	{
		Console.SetOut (log);
		Engine.Level (0, () => { });
		Engine.Load (0);
	}

	static GameObject Make (string name, string tag = "Untagged")
	{
		var made = new GameObject (name) { tag = tag };
		made.AddComponent<Collider> ();
		return made;
	}

	static GameObject Enemy (string name)
	{
		var prefab = Engine.Prefab (name);
		prefab.tag = "ghost";
		prefab.AddComponent<Collider> ();
		prefab.AddComponent<AudioSource> ();
		prefab.AddComponent<Animator> ();
		prefab.AddComponent<Animation> ();
		return prefab;
	}

	static GameObject Spawn (GameObject prefab, Vector3 at) =>
		(GameObject)UnityEngine.Object.Instantiate (prefab, at, Quaternion.Euler (0, 0, 0));

	static AudioClip Clip (string name) => new AudioClip { name = name };

	static void Run (float seconds)
	{
		for (int frame = 0; frame < Math.Round (seconds * 50); frame++)
			Engine.Frame (0.02f);
	}

	static void Hit (GameObject by, GameObject target, int times)
	{
		for (int hit = 0; hit < times; hit++) {
			Engine.Touch (by, target);
			Run (0.02f);
		}
	}

	// The console lines since the last call.
	string Lines ()
	{
		string lines = log.ToString ();
		log.GetStringBuilder ().Clear ();
		return lines;
	}

	static int Count (string lines, string part) => lines.Split (part).Length - 1;

	GameObject Ghost ()
	{
		var center = Make ("center1");
		center.transform.position = new Vector3 (0, 0, 12);
		center.transform.rotation = Quaternion.Euler (0, 90, 0);
		var prefab = Enemy ("ghost");
		prefab.AddComponent<Hit> ().impact = Clip ("impact");
		return Spawn (prefab, new Vector3 (0, 0, 0));
	}

	GameObject Boss ()
	{
		var last = Enemy ("last");
		last.AddComponent<Hit2> ();
		var skullStart = Make ("skullStart");
		skullStart.transform.position = new Vector3 (1, 2, 3);
		skullStart.AddComponent<sequence2> ().splashPrefab = last;
		var prefab = Enemy ("boss");
		var script = prefab.AddComponent<Hit1> ();
		script.impact = Clip ("impact");
		script.splashPrefab = Engine.Prefab ("splash");
		return Spawn (prefab, new Vector3 (0, 0, 5));
	}

	[Fact]
	public void GhostWalksToCenterAndDiesOnTheFourthSkullHit ()
	{
		var ghost = Ghost ();
		Run (6);
		Assert.Equal (6, ghost.transform.position.z, 2);
		Assert.Equal (Quaternion.Euler (0, 45, 0).y, ghost.transform.rotation.y, 3);
		Run (7);
		Assert.Equal (12, ghost.transform.position.z, 3);
		Assert.Equal (Quaternion.Euler (0, 90, 0).w, ghost.transform.rotation.w, 3);

		ScoreManager.score = 0;
		var skull = Make ("skull", "skull");
		Hit (skull, ghost, 3);
		string lines = Lines ();
		Assert.Equal (3, Count (lines, "ghost(Clone) triggers Melee Attack"));
		Assert.Equal (3, Count (lines, "ghost(Clone) plays clip impact"));
		Assert.Equal (0, ScoreManager.score);
		Hit (skull, ghost, 1);
		Assert.Contains ("ghost(Clone) plays animation Die", Lines ());
		Assert.Equal (1, ScoreManager.score);
		Run (0.9f);
		Assert.Contains (ghost, Engine.Objects);
		Run (0.2f);
		Assert.DoesNotContain (ghost, Engine.Objects);
	}

	[Fact]
	public void GhostIgnoresOtherTagsAndGoesOnADeathTrigger ()
	{
		var ghost = Ghost ();
		Hit (Make ("rock"), ghost, 4);
		Assert.DoesNotContain ("Melee Attack", Lines ());
		Assert.Equal (0, ghost.GetComponent<Hit> ().countCollisions);
		var zone = Make ("zone", "death");
		zone.GetComponent<Collider> ().isTrigger = true;
		Hit (zone, ghost, 1);
		Assert.DoesNotContain (ghost, Engine.Objects);
	}

	[Fact]
	public void BossDiesOnThe25thHitAndSkullStartSpawnsTheLastEnemyOnce ()
	{
		var boss = Boss ();
		var skull = Make ("skull", "skull");
		ScoreManager.score = 0;
		Hit (skull, boss, 24);
		Assert.Equal (24, Count (Lines (), "boss(Clone) plays clip impact"));
		Assert.Equal (0, ScoreManager.score);
		Hit (skull, boss, 1);
		string lines = Lines ();
		Assert.Contains ("boss(Clone) plays animation death1", lines);
		Assert.Contains ("spawned splash(Clone) at (0.00, 0.00, 5.00)", lines);
		Assert.Equal (10, ScoreManager.score);
		Run (1.9f);
		Assert.Contains (boss, Engine.Objects);
		Assert.DoesNotContain ("last(Clone)", Lines ());
		Run (0.2f);
		Assert.DoesNotContain (boss, Engine.Objects);
		Assert.Contains ("spawned last(Clone) at (1.00, 2.00, 3.00)", Lines ());
		Run (1);
		Assert.Single (Engine.Objects, o => o.name == "last(Clone)");
	}

	[Fact]
	public void LastEnemyDiesOnThe30thHit ()
	{
		var prefab = Enemy ("last");
		prefab.AddComponent<Hit2> ().impact = Clip ("impact");
		var enemy = Spawn (prefab, new Vector3 (0, 0, 0));
		var skull = Make ("skull", "skull");
		ScoreManager.score = 0;
		Hit (skull, enemy, 29);
		Assert.Equal (29, Count (Lines (), "last(Clone) plays clip impact"));
		Assert.Equal (0, ScoreManager.score);
		Hit (skull, enemy, 1);
		Assert.Equal (10, ScoreManager.score);
		Assert.Contains (enemy, Engine.Objects);
		Run (0.02f);
		Assert.DoesNotContain (enemy, Engine.Objects);
	}

	[Fact]
	public void BossAndLastEnemyGoOnADeathCollision ()
	{
		var boss = Boss ();
		var prefab = Enemy ("last");
		prefab.AddComponent<Hit2> ();
		var enemy = Spawn (prefab, new Vector3 (0, 0, 0));
		var wall = Make ("wall", "death");
		Engine.Touch (wall, boss);
		Hit (wall, enemy, 1);
		Assert.DoesNotContain (boss, Engine.Objects);
		Assert.DoesNotContain (enemy, Engine.Objects);
	}

	[Fact]
	public void WavesSpawn25GhostsOnSchedule ()
	{
		var spawner = Make ("spawner");
		spawner.transform.position = new Vector3 (7, 1, 7);
		spawner.AddComponent<sequence> ().splashPrefab = Engine.Prefab ("ghost");
		float start = Time.realtimeSinceStartup;
		var spawns = new System.Collections.Generic.List<string> ();
		for (int frame = 0; frame < 80 * 50; frame++) {
			int before = Engine.Objects.Count;
			float now = Time.realtimeSinceStartup - start;
			Engine.Frame (0.02f);
			if (Engine.Objects.Count > before) {
				var at = Engine.Objects.Last ().transform.position;
				spawns.Add ($"{now:F1} {at.x} {at.y} {at.z}");
			}
		}
		Assert.Equal ("3.0 7 1 7, 6.0 -1 1 0, 9.0 2 1 0, 13.0 1 1 0, 16.0 7 1 7, 19.0 0 1 0, 22.0 7 1 7, " +
			"28.0 -4 1 4, 31.0 2 1 4, 35.0 -4 1 5, 38.0 -1 1 5, 41.0 2 1 6, 44.0 -1 1 0, " +
			"47.0 2 1 0, 51.0 1 1 0, 54.0 7 1 7, 57.0 0 1 0, 60.0 7 1 7, " +
			"66.0 -4 1 6, 68.0 -3 1 4, 70.0 0 1 5, 71.0 -2 1 5, 73.0 -3 1 4, 74.0 2 1 6, 76.0 1 1 5",
			string.Join (", ", spawns));
	}

	[Fact]
	public void BossSpawnsOnceAt74Seconds ()
	{
		var spawner = Make ("spawner");
		spawner.transform.position = new Vector3 (4, 0, 9);
		spawner.transform.rotation = Quaternion.Euler (0, 30, 0);
		spawner.AddComponent<sequence1> ().splashPrefab = Engine.Prefab ("boss");
		Run (73.9f);
		Assert.DoesNotContain ("boss(Clone)", Lines ());
		Run (10);
		Assert.Equal (1, Count (Lines (), "spawned boss(Clone) at (4.00, 0.00, 9.00)"));
		Assert.Equal (spawner.transform.rotation.y, GameObject.Find ("boss(Clone)").transform.rotation.y);
	}

	[Fact]
	public void IntroSplashesAt80AndGoesAt90Seconds ()
	{
		var intro = Make ("intro");
		intro.transform.position = new Vector3 (0, 3, 0);
		intro.AddComponent<AudioSource> ();
		var script = intro.AddComponent<intro> ();
		script.impact = Clip ("fanfare");
		script.splashPrefab = Engine.Prefab ("splash");
		Run (79.9f);
		Assert.DoesNotContain ("splash", Lines ());
		Run (0.2f);
		string lines = Lines ();
		Assert.Contains ("spawned splash(Clone) at (0.00, 3.00, 0.00)", lines);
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
		Engine.Level (0, () => {
			var label = new GameObject ("score");
			label.AddComponent<AudioSource> ();
			label.AddComponent<Text> ();
			var script = label.AddComponent<ScoreManager> ();
			script.impact = Clip ("cheer");
			script.splashPrefab = splash;
		});
		ScoreManager.score = 7;
		Engine.Load (0);
		Assert.Equal (0, ScoreManager.score);
		Run (0.02f);
		Assert.Contains ("score shows Score: 0", Lines ());
		ScoreManager.score = 45;
		Run (3.9f);
		string lines = Lines ();
		Assert.Contains ("score shows Score: 45", lines);
		Assert.Equal (1, Count (lines, "score plays clip cheer"));
		Assert.Equal (1, Count (lines, "spawned splash(Clone) at (0.00, 1.60, 18.00)"));
		Assert.DoesNotContain ("loaded level", lines);
		Run (0.2f);
		Assert.Contains ("loaded level 0", Lines ());
		Assert.Equal (0, ScoreManager.score);
	}

	[Fact]
	public void DeathZonesRemoveGhostsAndLetOthersPass ()
	{
		var zone = Make ("zone");
		zone.GetComponent<Collider> ().isTrigger = true;
		zone.AddComponent<death> ();
		var ghost = Make ("ghost", "ghost");
		var rock = Make ("rock");
		Engine.Touch (zone, ghost);
		Hit (zone, rock, 1);
		Assert.Equal (1, Count (Lines (), "Hello"));
		Assert.DoesNotContain (ghost, Engine.Objects);
		Assert.Contains (rock, Engine.Objects);

		var logging = Make ("logging zone");
		logging.GetComponent<Collider> ().isTrigger = true;
		logging.AddComponent<death1> ();
		ghost = Make ("ghost", "ghost");
		Engine.Touch (logging, ghost);
		Hit (logging, rock, 1);
		Assert.Equal (2, Count (Lines (), "Hello"));
		Assert.DoesNotContain (ghost, Engine.Objects);
		Assert.Contains (rock, Engine.Objects);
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
		Run (0.02f);
		float t = Time.realtimeSinceStartup;
		Run (0.02f);
		Assert.Equal ((float)Math.Cos (t * 2) * 4, bird.transform.position.x, 4);
		Assert.Equal ((float)Math.Sin (t * 3) * 4, bird.transform.position.y, 4);
		Assert.Equal (9, bird.transform.position.z);
	}
}
