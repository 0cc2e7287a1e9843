// Stand-in for Unity's built-in components (UnityEngine): cameras, audio, rendering, particles,
// physics, the network and the phone. They keep state only: no rendering, sound or vehicle dynamics.
using System;
using System.Text;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main {
			get {
				foreach(GameObject go in Engine.objects){
					Camera c = go.camera;
					if(go.tag == "MainCamera" && c != null && c.enabled && go.activeInHierarchy){
						return c;
					}
				}
				return null;
			}
		}

		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		/// <summary>
		/// Only an orthographic view along +z is modelled: the camera's rotation and perspective
		/// are ignored, unlike Unity's Camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint (Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}

		public Ray ScreenPointToRay (Vector3 p) {
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
		}
	}

	public class AudioSource : Behaviour {
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool mute;
		public bool isPlaying;

		public void Play () {
			isPlaying = true;
		}

		public void Stop () {
			isPlaying = false;
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class ParticleSystem : Component {
		public float gravityModifier;
		public bool isPlaying;

		public void Play () {
			isPlaying = true;
		}

		public void Stop () {
			isPlaying = false;
		}
	}

	public class ParticleEmitter : Component {
		public float minEmission;
		public float maxEmission;
		public bool emit = true;

		/// <summary>
		/// Gives maxEmission cut to an int while emit is set, else 0, where Unity's counts the
		/// particles alive.
		/// </summary>
		public int particleCount { get { return emit ? (int)maxEmission : 0; } }
	}

	public class GUITexture : Behaviour {
		public Color color = Color.white;
		public Rect pixelInset;
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
		public byte[] bytes;

		/// <summary>
		/// All arguments are ignored and no pixels are kept; Unity allocates a texture of the given
		/// size and format.
		/// </summary>
		public Texture2D (int width, int height, TextureFormat format, bool mipmap) {
		}
	}

	public enum TextureFormat { ARGB32, DXT1 }

	public class Rigidbody : Component {
		public Vector3 centerOfMass;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
	}

	public class Collider : Component {
		public Rigidbody attachedRigidbody {
			get {
				Rigidbody body = null;
				for(Transform t = transform; t != null && body == null; t = t.parent){
					body = t.GetComponent<Rigidbody>();
				}
				return body;
			}
		}

		internal virtual bool Bounds (out Vector3 min, out Vector3 max) {
			min = max = Vector3.zero;
			return false;
		}

		public bool Raycast (Ray ray, out RaycastHit hit, float maxDistance) {
			return Physics.Hit(this, ray.origin, ray.direction, maxDistance, out hit);
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The box stays aligned to the world axes, sized from lossyScale times size, so a rotated
		/// object's box does not turn with it as it does in Unity.
		/// </summary>
		internal override bool Bounds (out Vector3 min, out Vector3 max) {
			Vector3 s = Vector3.Scale(transform.lossyScale, size);
			Vector3 half = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) / 2;
			Vector3 c = transform.TransformPoint(center);
			min = c - half;
			max = c + half;
			return half != Vector3.zero;
		}
	}

	public class WheelCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		public float suspensionDistance = 0.1f;
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
		public float rpm;
	}

	public class Collision {
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;

		public Ray (Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics {
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			bool found = false;
			foreach(Collider c in Engine.Colliders()){
				RaycastHit hit;
				if(Hit(c, origin, direction, distance, out hit) && (!found || hit.distance < hitInfo.distance)){
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		// A ray that starts inside a box does not hit it, as in Unity.
		internal static bool Hit (Collider c, Vector3 origin, Vector3 direction, float distance, out RaycastHit hit) {
			hit = new RaycastHit();
			Vector3 min, max;
			if(!c.Bounds(out min, out max)){
				return false;
			}
			Vector3 d = direction.normalized;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for(int i = 0; i < 3; i++){
				float o = Axis(origin, i), v = Axis(d, i), lo = Axis(min, i), hi = Axis(max, i);
				if(Mathf.Abs(v) < 1e-9f){
					if(o < lo || o > hi){
						return false;
					}
				}else{
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					near = Mathf.Max(near, Mathf.Min(t1, t2));
					far = Mathf.Min(far, Mathf.Max(t1, t2));
				}
			}
			if(near > far || near < 0 || near > distance){
				return false;
			}
			hit.point = origin + d * near;
			hit.distance = near;
			hit.collider = c;
			return true;
		}

		internal static bool Overlap (Collider a, Collider b) {
			Vector3 amin, amax, bmin, bmax;
			return a.Bounds(out amin, out amax) && b.Bounds(out bmin, out bmax)
				&& amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}

		static float Axis (Vector3 v, int i) {
			return i == 0 ? v.x : i == 1 ? v.y : v.z;
		}
	}

	// Hands its URL to the host's handler, the network's stand-in; with no handler the request fails.
	public class WWW {
		public static Func<string, byte[]> handler;
		public string url;
		public byte[] bytes;
		public bool isDone = true;

		/// <summary>
		/// The handler answers at once, so the request is complete when the constructor returns,
		/// whereas Unity's WWW downloads in the background until isDone turns true.
		/// </summary>
		public WWW (string url) {
			this.url = url;
			bytes = handler == null ? null : handler(url);
		}

		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

		public void LoadImageIntoTexture (Texture2D tex) {
			tex.bytes = bytes;
		}
	}

	// The phone's stand-in: the activity answers the display's rotation and the configuration's
	// orientation from the values the host sets.
	public class AndroidJavaObject : IDisposable {
		public static int rotation;
		public static int orientation;

		public T Call<T> (string methodName, params object[] args) {
			return (T)(methodName == "getRotation" ? (object)rotation : new AndroidJavaObject());
		}

		public T Get<T> (string fieldName) {
			return (T)(object)orientation;
		}

		public T GetStatic<T> (string fieldName) {
			return (T)(object)new AndroidJavaObject();
		}

		public void Dispose () {
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) {
		}
	}

	public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu (string menuName) {
		}
	}

	public sealed class RequireComponent : Attribute {
		public Type type;

		public RequireComponent (Type type) {
			this.type = type;
		}
	}
}

namespace UnityEngine.UI {
}
