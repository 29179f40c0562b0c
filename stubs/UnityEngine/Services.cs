// Stand-in for the Unity engine's static services that the scripts call: Time, Input (pressed and
// released by the host), PlayerPrefs (kept in memory), Random, Debug, Application and Handheld
// (noted for the host), WaitForSeconds and AddComponentMenu.
using System.Collections.Generic;

namespace UnityEngine {

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public enum KeyCode {
		Escape
	}

	public static class Input {
		static HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();

		public static bool GetButtonDown (string buttonName) {
			return down.Contains(buttonName);
		}

		public static bool GetButtonUp (string buttonName) {
			return up.Contains(buttonName);
		}

		public static bool GetKeyDown (KeyCode key) {
			return down.Contains(key.ToString());
		}

		// For the host: a key or button goes down, and is held until released.
		public static void Press (string name) {
			down.Add(name);
		}

		public static void Release (string name) {
			up.Add(name);
		}

		internal static void EndFrame () {
			down.Clear();
			up.Clear();
		}

		internal static void Clear () {
			EndFrame();
		}
	}

	public static class PlayerPrefs {
		internal static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt (string key) {
			int value;
			return values.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt (string key, int value) {
			values[key] = value;
		}
	}

	public static class Random {
		static System.Random numbers = new System.Random();

		// The upper bound is excluded.
		public static int Range (int min, int max) {
			return numbers.Next(min, max);
		}
	}

	public static class Debug {
		public static void Log (object message) {
			System.Console.WriteLine(message);
		}
	}

	public static class Application {
		public static void LoadLevel (string name) {
			Host.Note("LoadLevel " + name);
		}

		public static void Quit () {
			Host.Note("Quit");
		}
	}

	public enum FullScreenMovieControlMode {
		Hidden
	}

	public static class Handheld {
		public static void PlayFullScreenMovie (string path, Color bgColor, FullScreenMovieControlMode controlMode) {
			Host.Note("Movie " + path);
		}
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class AddComponentMenu : System.Attribute {
		public AddComponentMenu (string menuName) {
		}
	}
}

// Used by some scripts' using lines and never called.
namespace UnityEngine.UI {
}

namespace UnityEngine.SceneManagement {
}
