// A stand-in for the Unity engine: the scene, its objects and the frame loop, only as far as
// src/ and the start use them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		public static implicit operator bool(Object obj) => (object)obj != null;

		// Copies a GameObject and its components into the scene, under the same name.
		public static Object Instantiate(Object original) {
			var source = (GameObject)original;
			var copy = new GameObject(source.name) { tag = source.tag };
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			foreach (var component in source.components)
				copy.components.Add(component.CopyTo(copy));
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// The object leaves the scene at the end of the frame.
		public static void Destroy(Object obj) => Engine.destroyed.Add((GameObject)obj);
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) : this(name, true) { }

		GameObject(string name, bool inScene) {
			this.name = name;
			transform = new Transform { gameObject = this };
			if (inScene)
				Engine.scene.Add(this);
		}

		// A prefab: an object outside the scene, so it neither runs nor is found.
		public static GameObject Prefab(string name) => new GameObject(name, false);

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);

		public static GameObject Find(string name) => Engine.scene.Find(g => g.name == name);

		public static GameObject FindWithTag(string tag) => Engine.scene.Find(g => g.tag == tag);

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.FindAll(g => g.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool started;

		public Transform transform => gameObject.transform;
		public Renderer renderer => (Renderer)gameObject.GetComponent("Renderer");

		internal Component CopyTo(GameObject owner) {
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			copy.started = false;
			return copy;
		}
	}

	public class MonoBehaviour : Component { }

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		// Turns by the given degrees about the object's own axes: z, then x, then y.
		public void Rotate(Vector3 degrees) => rotation = rotation
			* Quaternion.AngleAxis(degrees.y, new Vector3(0, 1, 0))
			* Quaternion.AngleAxis(degrees.x, new Vector3(1, 0, 0))
			* Quaternion.AngleAxis(degrees.z, new Vector3(0, 0, 1));

		// Turns to face the point, keeping the top up.
		public void LookAt(Vector3 point) {
			var d = point - position;
			float toDegrees = 180 / System.MathF.PI;
			rotation = Quaternion.AngleAxis(System.MathF.Atan2(d.x, d.z) * toDegrees, new Vector3(0, 1, 0))
				* Quaternion.AngleAxis(-System.MathF.Atan2(d.y, System.MathF.Sqrt(d.x * d.x + d.z * d.z)) * toDegrees, new Vector3(1, 0, 0));
		}
	}

	// The host's side: the scene, and one frame of messages sent by method name.
	public static class Engine {
		public static List<GameObject> scene = new List<GameObject>();
		internal static HashSet<GameObject> destroyed = new HashSet<GameObject>();
		static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

		public static void Reset() {
			scene.Clear();
			destroyed.Clear();
			touching.Clear();
			Application.quit = false;
		}

		internal static IEnumerable<SphereCollider> Colliders() => scene.SelectMany(g => g.components).OfType<SphereCollider>();

		public static void Frame() {
			var scripts = scene.SelectMany(g => g.components).ToList();
			foreach (var script in scripts.Where(s => !s.started)) {
				script.started = true;
				Send(script, "Start");
			}
			foreach (var script in scripts)
				Send(script, "Update");
			Contacts();
			GUI.drawn.Clear();
			foreach (var script in scripts)
				Send(script, "OnGUI");
			scene.RemoveAll(destroyed.Contains);
			destroyed.Clear();
			Input.held.Clear();
			Input.down.Clear();
			Input.up.Clear();
			Input.axes.Clear();
			GUI.clicked = null;
		}

		// Two colliders that start to overlap each get OnCollisionEnter with the other.
		static void Contacts() {
			var colliders = Colliders().ToList();
			var now = new HashSet<(SphereCollider, SphereCollider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					var (a, b) = (colliders[i], colliders[j]);
					if ((a.transform.position - b.transform.position).magnitude >= a.radius + b.radius)
						continue;
					now.Add((a, b));
					if (touching.Contains((a, b)))
						continue;
					foreach (var script in a.gameObject.components.ToList())
						Send(script, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
					foreach (var script in b.gameObject.components.ToList())
						Send(script, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
				}
			touching = now;
		}

		static void Send(Component script, string message, params object[] args) =>
			script.GetType().GetMethod(message)?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
	}
}
