// The host's level 0, the scene that Unity would load: every object, tag, name and prefab that src/
// looks up, built with the Unity stand-in.
using System;
using System.IO;
using UnityEngine;

public static class Level {
	/// <summary>
	/// Build reads this flag only while it runs, so it must be set before Engine.Start builds level
	/// 0; its value goes to LevelGen.isRecording.
	/// </summary>
	public static bool record;

	/// <summary>
	/// An object gets a sphere collider only when radius is above 0, so the default radius of 0
	/// leaves it without one, and trigger then has no effect.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, string tag = "Untagged", float radius = 0, bool trigger = false) {
		GameObject g = new GameObject(name) { tag = tag };
		g.transform.parent = parent;
		if (radius > 0) {
			Collider c = g.AddComponent<Collider>();
			c.radius = radius;
			c.isTrigger = trigger;
		}
		return g;
	}

	/// <summary>
	/// AddComponent runs while Engine.Load holds Awake back, and AsPrefab takes the object and its
	/// children out of the scene before Wake runs, so the template's own Awake never runs; only its
	/// Instantiate copies wake.
	/// </summary>
	static T Prefab<T>(GameObject g) where T : MonoBehaviour, new() {
		T script = g.AddComponent<T>();
		g.AsPrefab();
		return script;
	}

	static GUIText Label(string name, Transform parent, bool enabled = false) {
		GUIText text = Make(name, parent).AddComponent<GUIText>();
		text.enabled = enabled;
		return text;
	}

	/// <summary>
	/// File.ReadAllText throws on a missing file, so every text file named here must sit beside the
	/// executable or the build stops.
	/// </summary>
	static TextAsset Text(string file) => new TextAsset { text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, file)) };

	/// <summary>
	/// Prefabs are made first, so the scene objects below can hold references to them.
	/// </summary>
	public static void Build(int index) {
		GameObject g = Make("Bullet", null, "Bullet", .25f);
		g.AddComponent<Renderer>().material = new Material();
		Bullet bullet = Prefab<Bullet>(g);
		bullet.speed = 10;
		g = Make("Nazi", null, "Nazi", .5f);
		g.AddComponent<Renderer>().material = new Material();
		Nazi nazi = Prefab<Nazi>(g);
		nazi.bulletPrefab = bullet;
		Wing wing = Prefab<Wing>(Make("Wing"));
		wing.naziPrefab = nazi;
		g = Make("Lines", null, "BlackLine", 1, true);
		Make("Collider", g.transform);
		Lines lines = Prefab<Lines>(g);
		g = Make("Trail");
		g.AddComponent<LineRenderer>().material = new Material();
		// Control is handed the LineRenderer rather than the LineMaster, and Instantiate on a
		// component returns the matching component of the copy.
		LineRenderer trail = Prefab<LineMaster>(g).GetComponent<LineRenderer>();
		g = Make("KillZone", null, "Untagged", .5f, true);
		g.AddComponent<ParticleEmitter>();
		KillZone killZone = Prefab<KillZone>(g);
		Bomb bomb = Prefab<Bomb>(Make("Bomb", null, "Untagged", .5f, true));

		GameObject cam = Make("Main Camera", null, "MainCamera");
		cam.transform.position = new Vector3(0, 50, 0);
		// LookRotation((0,-1,0), forward) gives right = Cross((0,0,1),(0,-1,0)) = (1,0,0) and up =
		// (0,0,1), so screen right is world +x and screen up is world +z.
		cam.transform.rotation = Quaternion.LookRotation(new Vector3(0, -1, 0), Vector3.forward);
		cam.AddComponent<Camera>();
		cam.AddComponent<LineRenderer>();
		cam.AddComponent<CameraFollow>().camSpeed = 3;
		foreach (string wall in new[] { "L", "R", "U", "D" }) Make(wall);

		GameObject logic = Make("Logic", null, "Logic");
		logic.AddComponent<GUIText>();
		for (int p = 1; p <= 2; p++) {
			// Logic.Awake scans its direct children for Ink, so each Ink must sit directly under
			// Logic.
			GameObject ink = Make("Ink" + p, logic.transform);
			Make("Charge", ink.transform).AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 20, 100);
			for (int b = 1; b <= 3; b++) Make("Bomb" + b, ink.transform).AddComponent<GUITexture>();
			Ink i = ink.AddComponent<Ink>();
			// This flag picks Logic.inks slot 1 for player 2 and slot 0 for player 1.
			i.isPlayer2 = p == 2;
			i.fullBomb = new Texture();
			i.emptyBomb = new Texture();
		}
		Logic l = logic.AddComponent<Logic>();
		l.bombPrefab = bomb;
		l.killZone = killZone;
		LevelGen gen = logic.AddComponent<LevelGen>();
		gen.naziPrefab = nazi;
		gen.wingPrefab = wing;
		gen.isRecording = record;
		gen.posLog = Text("spawnlog.txt");

		Material redLine = new Material { color = Color.red };
		for (int p = 1; p <= 2; p++) {
			// Each player is found by the tag Player1 or Player2, which Heart, Nazi and Logic look
			// up.
			GameObject player = Make("Player" + p, null, "Player" + p, .5f);
			player.transform.position = new Vector3(p == 1 ? -5 : 5, 1, 0);
			Make("Arrow", player.transform);
			Control c = player.AddComponent<Control>();
			c.isPlayer1 = p == 1;
			c.redLine = redLine;
			c.linePrefab = trail;
			c.lineCollider = lines;
			c.log = Text("p" + p + "log.txt");
		}

		GameObject heart = Make("EndHeart");
		heart.transform.position = new Vector3(0, 1, 120);
		heart.AddComponent<AudioSource>();
		heart.AddComponent<EndHeart>().clapSound = new AudioClip();
		for (int x = -20; x <= 20; x += 10) {
			GameObject h = Make("Heart", heart.transform, "Untagged", 5, true);
			h.transform.position = new Vector3(x, 1, 120);
			h.AddComponent<Heart>();
		}

		GameObject ending = Make("Ending");
		ending.AddComponent<Camera>().enabled = false;
		foreach (string name in new[] { "Score", "Scores1", "Scores2", "Restart" }) Label(name, ending.transform);
		EndingGUI gui = ending.AddComponent<EndingGUI>();
		gui.origScores = Text("origScores.txt");
		gui.tutText = Label("Tutorial", ending.transform, true);
		for (int p = 1; p <= 2; p++) {
			GameObject initials = Make("Initials" + p, ending.transform);
			for (int k = 1; k <= 4; k++) Label("InitialSelector" + k, initials.transform, true).text = "A";
			Make("UpArrow", initials.transform).AddComponent<GUITexture>();
			Make("DownArrow", initials.transform).AddComponent<GUITexture>();
			Initials i = initials.AddComponent<Initials>();
			i.isPlayer2 = p == 2;
			i.gui = gui;
			if (p == 1) gui.p1inits = i; else gui.p2inits = i;
		}
	}
}
