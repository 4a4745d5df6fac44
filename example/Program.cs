// The host's part: builds the game's level from its scripts on the engine stand-in and plays it
// for the seconds given (100 when none are), the player's skull touching every live enemy five
// times a second. Clips and splashes are blank placeholders with names.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Uses the public GameObject constructor, so the object joins the live level at once and each
// script added to it gets Awake right away.
GameObject Make (string name, float x, float y, float z)
{
	var made = new GameObject (name);
	made.transform.position = new Vector3 (x, y, z);
	return made;
}

// Prefabs stay out of Engine.Objects, so Load keeps them and only their clones are live; the
// "ghost" tag is what the loop below touches, and anything passed to Touch needs a Collider.
GameObject Enemy (string name)
{
	var prefab = Engine.Prefab (name);
	prefab.tag = "ghost";
	prefab.AddComponent<Collider> ();
	prefab.AddComponent<AudioSource> ();
	return prefab;
}

AudioClip Clip (string name) => new AudioClip { name = name };

var ghost = Enemy ("ghost");
ghost.AddComponent<Animator> ();
ghost.AddComponent<Hit> ().impact = Clip ("ghost hurt");
var boss = Enemy ("boss");
boss.AddComponent<Animation> ();
var bossScript = boss.AddComponent<Hit1> ();
bossScript.impact = Clip ("boss hurt");
bossScript.splashPrefab = Engine.Prefab ("boss splash");
var last = Enemy ("last enemy");
last.AddComponent<Hit2> ().impact = Clip ("last enemy hurt");

// Set inside the level builder, so each reload of level 0 points it at the new skull.
GameObject skull = null;
Engine.Level (0, () => {
	Make ("center1", 0, 1, 12);
	Make ("skullStart", 0, 1, 8).AddComponent<sequence2> ().splashPrefab = last;
	Make ("ghost spawner", 3, 1, 3).AddComponent<sequence> ().splashPrefab = ghost;
	Make ("boss spawner", 0, 1, 6).AddComponent<sequence1> ().splashPrefab = boss;
	var label = Make ("score label", 0, 3, 12);
	label.AddComponent<AudioSource> ();
	label.AddComponent<Text> ();
	var score = label.AddComponent<ScoreManager> ();
	score.impact = Clip ("fanfare");
	score.splashPrefab = Engine.Prefab ("score splash");
	var opening = Make ("intro", 0, 2, 10);
	opening.AddComponent<AudioSource> ();
	var introScript = opening.AddComponent<intro> ();
	introScript.impact = Clip ("intro theme");
	introScript.splashPrefab = Engine.Prefab ("intro splash");
	var bird = Make ("bird", 0, 4, 20).AddComponent<MovingBird> ();
	bird.horizontalSpeed = 0.5f;
	bird.verticalSpeed = 1;
	bird.amplitude = 3;
	var zone = Make ("death zone", 0, -5, 0);
	// A trigger collider makes each contact with this zone arrive as OnTriggerEnter, not
	// OnCollisionEnter.
	zone.AddComponent<Collider> ().isTrigger = true;
	zone.AddComponent<death> ();
	skull = Make ("skull", 0, 1, 14);
	skull.tag = "skull";
	skull.AddComponent<Collider> ();
	skull.AddComponent<AudioSource> ();
	skull.AddComponent<hitSkel> ().impact = Clip ("skull crack");
});

// int.Parse throws on a first argument that is not a whole number.
int seconds = args.Length > 0 ? int.Parse (args[0]) : 100;
Engine.Load (0);
// Frames are a fixed 0.02 s, 50 a second, and every tenth frame queues touches, so 100 seconds
// give 5000 frames and 500 rounds, each delivered in that same frame's physics step.
for (int frame = 0; frame < seconds * 50; frame++) {
	if (frame % 10 == 0)
		foreach (var enemy in Engine.Objects.Where (o => o.tag == "ghost").ToList ())
			Engine.Touch (skull, enemy);
	Engine.Frame (1 / 50f);
}
