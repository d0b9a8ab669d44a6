// Stand-in for the Unity engine (UnityEngine): its objects, components and behaviours,
// only the members that the game's scripts call. Not the engine: Engine.cs steps them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name { get; set; }

		/// <summary>
		/// Only public fields are copied, and every copied behaviour gets Awake even when the copy
		/// is inactive; Unity also copies serialized private fields and awakes a behaviour only
		/// once its object is active.
		/// </summary>
		public static Object Instantiate(Object original) {
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy((GameObject)original, map);
			foreach (var pair in map) {
				foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					object value = f.GetValue(pair.Key);
					f.SetValue(pair.Value, value is Object && map.ContainsKey((Object)value) ? map[(Object)value] : value);
				}
			}
			foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>().ToList()) {
				b.Call("Awake");
			}
			return copy;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> map) {
			var copy = new GameObject(original.name + "(Clone)");
			copy.SetActive(original.activeSelf);
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component c in original.components.Skip(1)) {
				map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
			}
			foreach (Transform child in original.transform.children) {
				Copy(child.gameObject, map).transform.parent = copy.transform;
			}
			return copy;
		}

		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).persistent = true;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool persistent;
		internal bool destroyed;

		public GameObject(string name) {
			this.name = name;
			Attach(new Transform());
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public Transform transform {
			get { return (Transform)components[0]; }
		}

		/// <summary>
		/// Only sets the flag; Unity also runs OnEnable or OnDisable and, on first activation,
		/// Awake.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Awake runs here even on an inactive object, unlike Unity, which waits for activation.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T component = (T)Attach(new T());
			if (component is MonoBehaviour) {
				if (Engine.loading) {
					Engine.toAwake.Add(component as MonoBehaviour);
				} else {
					(component as MonoBehaviour).Call("Awake");
				}
			}
			return component;
		}

		internal Component Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		// Calls the method of that name, private ones too, on each behaviour; false when none has it.
		public bool SendMessage(string methodName) {
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) {
				received |= b.Call(methodName);
			}
			return received;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform {
			get { return gameObject.transform; }
		}
		public Rigidbody rigidbody {
			get { return GetComponent<Rigidbody>(); }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = new Quaternion(0, 0, 0, 1);
		internal readonly List<Transform> children = new List<Transform>();
		Transform mParent;

		public Transform parent {
			get { return mParent; }
			set {
				if (mParent != null) mParent.children.Remove(this);
				mParent = value;
				if (mParent != null) mParent.children.Add(this);
			}
		}

		/// <summary>
		/// Adds the parents' offsets alone; Unity's position also applies each parent's rotation
		/// and scale.
		/// </summary>
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
	}

	public class MonoBehaviour : Component {
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.Resume(new Engine.Coroutine { owner = this, routine = routine });
		}

		internal bool Call(string methodName) {
			string key = GetType().FullName + "." + methodName;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method)) {
				method = methods[key] = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
			}
			if (method == null) return false;
			method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
			return true;
		}
	}

	public class BoxCollider : Component {
		public Vector3 center;
		public Vector3 size;
	}

	public class Rigidbody : Component {
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);

		public void MoveRotation(Quaternion rot) {
			rotation = rot;
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute {
		public RangeAttribute(float min, float max) {
		}
	}
}
