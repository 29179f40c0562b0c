// Stand-in for the Unity engine's own loop, for the program that hosts the scripts (the example and
// the tests): loading objects built in code, running frames, sending messages by name, coroutines
// and Invoke timers. Sounds, movies, scene loads and quitting are only noted in Host.notes.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		internal class Routine {
			public MonoBehaviour owner;
			public string name;
			public IEnumerator steps;
			public bool invoke;
			public double until;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static bool loading;
		internal static double now;
		static int frame;
		public static List<string> notes = new List<string>();

		public static void Note (string what) {
			notes.Add(what);
		}

		// Forgets every object and all saved state, as a fresh start of the program.
		public static void Clear () {
			objects.Clear();
			routines.Clear();
			notes.Clear();
			now = 0;
			Time.timeScale = 1;
			PlayerPrefs.values.Clear();
			Input.Clear();
		}

		// Objects made inside build wake as a scene does once it is loaded: every Awake, then every
		// OnEnable, so fields set in code are there when they run.
		public static void Load (System.Action build) {
			loading = true;
			build();
			loading = false;
			List<GameObject> woken = objects.FindAll(g => !g.live && g.activeInHierarchy);
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject g in woken) {
				g.live = true;
				foreach (Component c in g.components) {
					if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);
				}
			}
			foreach (MonoBehaviour b in scripts) {
				b.awoken = true;
				Call(b, "Awake");
			}
			foreach (MonoBehaviour b in scripts) {
				if (b.enabled) Call(b, "OnEnable");
			}
		}

		// One frame of dt seconds: Start where due, bodies moved by their velocity, Update, then due
		// Invoke timers and coroutines.
		public static void Frame (float dt) {
			Time.deltaTime = dt * Time.timeScale;
			now += Time.deltaTime;
			frame++;
			foreach (MonoBehaviour b in Running()) {
				if (!b.started && b.gameObject.activeInHierarchy && b.enabled) {
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (GameObject g in objects.ToArray()) {
				Rigidbody2D body = g.GetComponent<Rigidbody2D>();
				if (body != null && g.activeInHierarchy) {
					g.transform.position = g.transform.position + (Vector3)body.velocity * Time.deltaTime;
				}
			}
			foreach (MonoBehaviour b in Running()) {
				if (b.gameObject.activeInHierarchy && b.enabled) Call(b, "Update");
			}
			foreach (Routine r in routines.ToArray()) {
				if (!routines.Contains(r) || r.frame >= frame || now + 1e-6 < r.until) continue;
				if (r.invoke) {
					routines.Remove(r);
					Call(r.owner, r.name);
				} else {
					Step(r);
				}
			}
			Input.EndFrame();
		}

		static List<MonoBehaviour> Running () {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray()) {
				if (g.activeInHierarchy) list.AddRange(g.components.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c));
			}
			return list;
		}

		internal static void StartRoutine (MonoBehaviour owner, string name) {
			Routine r = new Routine { owner = owner, name = name, steps = (IEnumerator)Call(owner, name) };
			routines.Add(r);
			Step(r);
		}

		// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds game time.
		static void Step (Routine r) {
			if (!r.steps.MoveNext()) {
				routines.Remove(r);
				return;
			}
			r.frame = frame;
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.until = wait == null ? now : now + wait.seconds;
		}

		// Tells the scripts of an object, and of its active children, that it went on or off.
		internal static void Refresh (GameObject g) {
			bool on = g.activeInHierarchy;
			if (loading || g.live == on) return;
			g.live = on;
			foreach (Component c in g.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null) continue;
				if (on && !b.awoken) {
					b.awoken = true;
					Call(b, "Awake");
				}
				if (b.enabled) Call(b, on ? "OnEnable" : "OnDisable");
				if (!on) b.StopAllCoroutines();
			}
			foreach (Transform child in g.transform) {
				Refresh(child.gameObject);
			}
		}

		internal static void Wake (Component c) {
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled) Call(b, "OnEnable");
		}

		internal static object Call (Component c, string name, object arg = null) {
			MethodInfo m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 1 ? new object[] { arg } : null;
			return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}
