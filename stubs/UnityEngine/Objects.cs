// Stand-in for the Unity engine: objects, game objects, components, transforms and behaviours.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class Object {
		static int lastId;
		readonly int id = ++lastId;
		internal bool destroyed;

		public virtual string name { get; set; }
		public int GetInstanceID() => id;

		// False for null and for destroyed objects; == null is true for destroyed ones, as in Unity.
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => id;
		/// <summary>
		/// This returns only the name, where Unity's Object.ToString appends the type in
		/// parentheses, as in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() => name;

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) => Engine.Destroy(obj);
		public static Object Instantiate(Object original) => Engine.Instantiate(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, position, rotation);
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		internal readonly List<Component> components = new();
		internal bool prefab;

		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			Engine.Added(c);
			return c;
		}

		internal Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T GetComponentInChildren<T>() { T[] all = GetComponentsInChildren<T>(); return all.Length > 0 ? all[0] : default(T); }
		// This object's components, then its children's, depth first.
		public T[] GetComponentsInChildren<T>() { List<T> list = new List<T>(); Collect(transform, list); return list.ToArray(); }
		static void Collect<T>(Transform t, List<T> list) {
			foreach (Component c in t.gameObject.components) if (c is T) list.Add((T)(object)c);
			foreach (Transform child in t.children) Collect(child, list);
		}

		public Light light => GetComponent<Light>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Animation animation => GetComponent<Animation>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();

		// Scene objects only (not prefabs, not destroyed).
		public static GameObject Find(string name) => Engine.objects.Find(g => g.name == name);
		/// <summary>
		/// A tag that is not defined gives an empty array here, and null from
		/// FindGameObjectWithTag, unlike Unity, which throws for an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(g => g.tag == tag).ToArray();
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(g => g.tag == tag);
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

		public Light light => gameObject.light;
		public AudioSource audio => gameObject.audio;
		public Animation animation => gameObject.animation;
		public ParticleEmitter particleEmitter => gameObject.particleEmitter;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal int createdFrame;
		public static void print(object message) => Debug.Log(message);
	}

	// Position and rotation (no scale), local to the parent; world values computed.
	public class Transform : Component {
		Transform parentT;
		internal readonly List<Transform> children = new();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get => parentT;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentT?.children.Remove(this);
				parentT = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get => parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition;
			set => localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
		}

		public Quaternion rotation {
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}

		/// <summary>
		/// This is read-only in this stub, unlike Unity, where setting Transform.eulerAngles also
		/// rotates the transform.
		/// </summary>
		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;

		// Rotates in self space by Euler angles (degrees).
		public void Rotate(Vector3 eulers) => localRotation = Quaternion.Normalize(localRotation * Quaternion.Euler(eulers));
		// Rotates in self space around an axis given in local coordinates.
		public void Rotate(Vector3 axis, float angle) => localRotation = Quaternion.Normalize(localRotation * Quaternion.AngleAxis(angle, axis));

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
			position += relativeTo == Space.World ? translation : TransformDirection(translation);

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public void LookAt(Transform target) => LookAt(target.position);
		// Forward points at the position, up leans to world up.
		public void LookAt(Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
		}
	}
}
