// A stand-in for the Unity engine: the camera, sphere colliders, rays and contacts, only as far
// as src/ and the start use them.
using System.Linq;

namespace UnityEngine {
	public class Camera : Component {
		public static Camera main => (Camera)Engine.scene.Select(g => g.GetComponent("Camera")).FirstOrDefault(c => c != null);

		// Casts from the camera through the screen point, with a 60 degree field of view.
		public Ray ScreenPointToRay(Vector3 point) {
			float k = 0.577f / (Screen.height / 2f);
			var through = new Vector3((point.x - Screen.width / 2f) * k, (point.y - Screen.height / 2f) * k, 1);
			return new Ray(transform.position, transform.rotation * through);
		}
	}

	public class SphereCollider : Component {
		public float radius = 0.5f;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public static class Physics {
		// The nearest collider in front of the ray within the distance.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) {
			hit = new RaycastHit();
			foreach (var collider in Engine.Colliders()) {
				var d = ray.direction;
				var toCentre = collider.transform.position - ray.origin;
				float along = toCentre.x * d.x + toCentre.y * d.y + toCentre.z * d.z;
				float missBy = (toCentre - d * along).magnitude;
				if (missBy > collider.radius)
					continue;
				float entry = along - System.MathF.Sqrt(collider.radius * collider.radius - missBy * missBy);
				if (entry < 0 || entry > distance)
					continue;
				distance = entry;
				hit.transform = collider.transform;
			}
			return hit.transform != null;
		}
	}
}
