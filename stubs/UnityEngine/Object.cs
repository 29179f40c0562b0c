// Stand-in for the Unity engine's objects (UnityEngine.Object, Component, Behaviour, MonoBehaviour,
// GameObject, Transform): only what the scripts call, with Unity's rules for turning objects off and
// on. The engine itself (scenes, frames, messages, coroutines) is Host.cs.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }

		// As in Unity, a missing object tests false: if (GetComponent<LineRenderer>()).
		public static implicit operator bool (Object o) {
			return !ReferenceEquals(o, null);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		bool on = true;

		public bool enabled {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (gameObject.live) Host.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public void StartCoroutine (string methodName) {
			Host.StartRoutine(this, methodName);
		}

		public void StopCoroutine (string methodName) {
			Host.routines.RemoveAll(r => r.owner == this && r.name == methodName && !r.invoke);
		}

		public void StopAllCoroutines () {
			Host.routines.RemoveAll(r => r.owner == this && !r.invoke);
		}

		public void Invoke (string methodName, float time) {
			Host.routines.Add(new Host.Routine { owner = this, name = methodName, until = Host.now + time, invoke = true });
		}

		public void CancelInvoke (string methodName) {
			Host.routines.RemoveAll(r => r.owner == this && r.name == methodName && r.invoke);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf = true;
		internal List<Component> components = new List<Component>();
		// Whether the scripts have been told that this object is on (OnEnable) or off (OnDisable).
		internal bool live;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			live = !Host.loading;
			Host.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject gameObject { get { return this; } }

		public void SetActive (bool value) {
			activeSelf = value;
			Host.Refresh(this);
		}

		public T GetComponent<T> () where T : Component {
			return (T)components.Find(c => c is T);
		}

		public T AddComponent<T> () where T : Component, new() {
			return (T)Add(new T());
		}

		Component Add (Component c) {
			c.gameObject = this;
			components.Add(c);
			if (live) Host.Wake(c);
			return c;
		}

		// Active objects only, as in Unity.
		public static GameObject Find (string name) {
			return Host.objects.Find(g => g.name == name && g.activeInHierarchy);
		}

		// Calls the method of that name on every script of this object, with arg where it takes one.
		public void SendMessage (string methodName, object arg = null) {
			foreach (Component c in components.ToArray()) {
				Host.Call(c, methodName, arg);
			}
		}
	}

	public class Transform : Component, IEnumerable {
		List<Transform> children = new List<Transform>();
		Transform up;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// Setting the parent keeps the world position.
		public Transform parent {
			get { return up; }
			set {
				Vector3 world = position;
				if (up != null) up.children.Remove(this);
				up = value;
				if (up != null) up.children.Add(this);
				position = world;
				Host.Refresh(gameObject);
			}
		}

		public Vector3 position {
			get { return up == null ? localPosition : up.position + localPosition; }
			set { localPosition = up == null ? value : value - up.position; }
		}

		public Quaternion rotation {
			get { return up == null ? localRotation : up.rotation * localRotation; }
			set { localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value; }
		}

		public Transform GetChild (int index) {
			return children[index];
		}

		public Transform FindChild (string name) {
			return children.Find(c => c.name == name);
		}

		public IEnumerator GetEnumerator () {
			return children.ToArray().GetEnumerator();
		}

		public void Rotate (float x, float y, float z) {
			localRotation = localRotation * Quaternion.Euler(x, y, z);
		}

		public void Translate (float x, float y, float z) {
			localPosition = localPosition + new Vector3(x, y, z);
		}
	}
}
