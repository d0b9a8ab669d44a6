// Stand-in for the Unity engine (UnityEngine): the frame loop that the host steps, the scenes that
// the host registers, and Time, Screen, Application, PlayerPrefs and Debug as the game's scripts call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Engine {
		internal class Coroutine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public int frame;
			public float time;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> toAwake = new List<MonoBehaviour>();
		internal static bool loading;
		internal static string nextScene;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static int frame;
		static float time;

		public static string LoadedScene { get; private set; }
		public static IEnumerable<GameObject> Objects {
			get { return objects; }
		}

		// The host builds each scene in code: the loader makes its objects and wires their fields.
		public static void Register(string scene, Action build) {
			scenes[scene] = build;
		}

		// A fresh start: no objects, nothing saved, a screen of that size.
		public static void Reset(int width, int height) {
			objects.ForEach(o => o.destroyed = true);
			objects.Clear();
			coroutines.Clear();
			PlayerPrefs.values.Clear();
			nextScene = null;
			Screen.width = width;
			Screen.height = height;
		}

		// Every object goes but those kept by DontDestroyOnLoad; then the scene is built and awoken.
		public static void Load(string scene) {
			nextScene = null;
			foreach (GameObject o in objects.Where(o => !Kept(o)).ToList()) {
				o.destroyed = true;
				objects.Remove(o);
			}
			loading = true;
			scenes[scene]();
			loading = false;
			LoadedScene = scene;
			toAwake.ToList().ForEach(b => b.Call("Awake"));
			toAwake.Clear();
		}

		static bool Kept(GameObject o) {
			return o.persistent || (o.transform.parent != null && Kept(o.transform.parent.gameObject));
		}

		public static void Step(float deltaTime) {
			frame++;
			time += deltaTime;
			Time.deltaTime = deltaTime;
			List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			Func<MonoBehaviour, bool> live = b => !b.gameObject.destroyed && b.gameObject.activeInHierarchy;
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started && live(b)).ToList()) {
				b.started = true;
				b.Call("Start");
			}
			foreach (string method in new[] { "FixedUpdate", "Update" }) {
				foreach (MonoBehaviour b in behaviours.Where(b => b.started).ToList()) {
					if (live(b)) b.Call(method);
				}
			}
			foreach (Coroutine c in coroutines.Where(c => frame >= c.frame && time >= c.time).ToList()) {
				coroutines.Remove(c);
				Resume(c);
			}
			if (nextScene != null) Load(nextScene);
		}

		// Runs a coroutine to its next yield: 0 waits a frame, a WaitForSeconds its seconds of game time.
		internal static void Resume(Coroutine c) {
			if (c.owner.gameObject.destroyed || !c.routine.MoveNext()) return;
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.frame = frame + 1;
			c.time = time + (wait == null ? 0 : wait.seconds);
			coroutines.Add(c);
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
	}

	public static class Screen {
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	public static class Application {
		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) {
			Engine.nextScene = name;
		}

		public static void OpenURL(string url) {
			Console.WriteLine("OpenURL " + url);
		}
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue) {
			return values.ContainsKey(key) ? (int)values[key] : defaultValue;
		}

		public static void SetInt(string key, int value) {
			values[key] = value;
		}

		public static float GetFloat(string key, float defaultValue) {
			return values.ContainsKey(key) ? (float)values[key] : defaultValue;
		}

		public static void SetFloat(string key, float value) {
			values[key] = value;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogWarning(object message) {
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message) {
			Console.WriteLine("Error: " + message);
		}
	}
}
