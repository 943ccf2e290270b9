// The example program plays Unity's part, which Unity is not here to do: it builds a scene's objects in
// code, sends Start to their scripts, then runs one frame for each line of standard input (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Example {
	/// <summary>
	/// Each frame adds this much to Time.time and moves every body by its velocity times this, so a
	/// velocity of 300 moves a body 6 units in one frame.
	/// </summary>
	public const float STEP = 0.02f;
	/// <summary>
	/// Every object that Build makes, in the order it makes them. SendAll and the final printout
	/// walk only this list, so objects the scripts create get no messages from here, and a
	/// destroyed object stays in the list.
	/// </summary>
	public static List<GameObject> made = new List<GameObject>();

	public static void Main(string[] args) {
		// Any scene name other than "episode" builds the heartbeat scene.
		Build(args.Length > 0 ? args[0] : "heartbeat");
		for (string line; (line = Console.ReadLine()) != null; )
			Frame(line);
		foreach (var o in made)
			Console.WriteLine(o.name + " " + o.transform.position + (o.rigidbody != null ? " velocity " + o.rigidbody.velocity : ""));
	}

	static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", GameObject parent = null) {
		var o = new GameObject(name);
		o.tag = tag;
		o.transform.parent = parent == null ? null : parent.transform;
		o.transform.localPosition = new Vector3(x, y, 0);
		made.Add(o);
		return o;
	}

	public static void Build(string scene) {
		// Clears the scene, this list, the clock and the keys, so that each test can call Build
		// again in the same process.
		GameObject.scene.Clear();
		made.Clear();
		Time.time = 0;
		Input.SetKeys(new KeyCode[0]);
		if (scene == "episode") {
			Make("Title").AddComponent<NextEpisode>().nextEpisode = "Episode2";
			Make("Exit", 5).AddComponent<Exit>().next_level = "Level2";
			Make("Hole", -5).AddComponent<Hole>();
			Make("Player").AddComponent<Collider>();
		} else {
			Make("Heart").AddComponent<Pulse>();
			Make("WaveOverlay").AddComponent<Renderer>();
			Make("WaveLine").AddComponent<LineRenderer>();
			Make("LeftAudioSource").AddComponent<AudioSource>();
			Make("RightAudioSource").AddComponent<AudioSource>();
			// Makes three waves, each 10 wide in x: WaveLine1 at frequency 1 and the other two at
			// 2. Only WaveLine1 then gets MatchWave.
			for (int i = 1; i <= 3; i++) {
				var wave = Make("WaveLine" + i);
				wave.transform.localScale = new Vector3(10, 1, 1);
				wave.AddComponent<LineRenderer>();
				wave.AddComponent<AudioSource>();
				wave.AddComponent<RenderWave>().frequency = i == 1 ? 1 : 2;
			}
			GameObject.Find("WaveLine1").AddComponent<MatchWave>();
			var player = Make("Player", 0, 1, "Player");
			player.AddComponent<Player>();
			player.AddComponent<Rigidbody>();
			player.AddComponent<Collider>();
			Make("Floor", 0, 0, "Floor").AddComponent<Collider>();
			Make("Switch", 5).AddComponent<Switch>().frequency = 2;
			Make("Gush", -5).AddComponent<Gush>().transform.forward = Vector3.up;
			var platform = Make("Platform", 10);
			platform.AddComponent<Rigidbody>();
			platform.AddComponent<MovingPlatform>();
			// The waypoints are children of the platform, so their positions are offsets from it:
			// Waypoint0 at local (1, 0) sits at world (11, 0).
			var waypoints = Make("Waypoints", parent: platform);
			Make("Waypoint0", 1, 0, parent: waypoints);
			Make("Waypoint1", 3, 0, parent: waypoints);
			Make("Waypoint2", 3, 2, parent: waypoints);
			Make("Morse").AddComponent<morsecode>();
		}
		// Start is sent only once the whole scene exists, so a Start method can find any object
		// that Build makes.
		SendAll("Start");
	}

	// One frame: its keys held, then its messages, Update, the bodies' moves and LateUpdate.
	public static void Frame(string line) {
		Time.time += STEP;
		// A word that parses as a KeyCode is held for this frame. Message words parse as no key.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var keys = new List<KeyCode>();
		foreach (var word in words) {
			KeyCode key;
			if (Enum.TryParse(word, out key))
				keys.Add(key);
		}
		Input.SetKeys(keys);
		// A word has the form Object.Method or Object.Method:Other. With Other, an OnTrigger
		// method gets Other's Collider, and any other method gets a Collision with one contact
		// whose normal points from Other to Object: Player at (0, 1) against Floor at (0, 0) gives
		// (0, 1, 0). Without Other the argument is null.
		foreach (var word in words.Where(w => w.Contains('.'))) {
			var part = word.Split('.', ':');
			var obj = GameObject.Find(part[0]);
			var other = part.Length > 2 ? GameObject.Find(part[2]) : null;
			object value = null;
			if (other != null && part[1].StartsWith("OnTrigger"))
				value = other.GetComponent<Collider>();
			else if (other != null)
				value = new Collision { gameObject = other, contacts = new[] { new ContactPoint { normal = Vector3.Normalize(obj.transform.position - other.transform.position) } } };
			obj.SendMessage(part[1], value);
		}
		SendAll("Update");
		// Bodies move between Update and LateUpdate, by their velocity alone, with no gravity or
		// collision.
		foreach (var o in made.Where(o => o.rigidbody != null))
			o.transform.position += o.rigidbody.velocity * STEP;
		SendAll("LateUpdate");
	}

	static void SendAll(string message) {
		foreach (var o in made)
			o.SendMessage(message, null);
	}
}
