// Stand-in for Unity's object model (UnityEngine): objects, components, behaviours and transforms.
// The engine itself is not rebuilt; Engine.cs runs the messages as Unity's player loop would.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Unlike Unity's Object, this class defines no == operator or bool conversion, so after
	/// Destroy an object still compares unequal to null and only the internal destroyed flag marks
	/// it.
	/// </summary>
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static Object Instantiate (Object original) {
			return Engine.Clone(original);
		}

		public static void Destroy (Object obj) {
			Destroy(obj, 0);
		}

		public static void Destroy (Object obj, float t) {
			if(obj != null){
				Engine.DestroyLater(obj, t);
			}
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool inScene;

		public GameObject () : this("New Game Object") {
		}

		public GameObject (string name) {
			this.name = name;
			transform = new Transform();
			transform.owner = this;
			components.Add(transform);
			Engine.Created(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool active {
			get { return activeSelf; }
			set {
				bool was = activeInHierarchy;
				activeSelf = value;
				if(Engine.Live(this) && was != activeInHierarchy){
					if(value){
						Engine.Wake(this);
					}else{
						Engine.Sleep(this);
					}
				}
			}
		}

		public T GetComponent<T> () where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent (Type type) {
			foreach(Component c in components){
				if(type.IsInstanceOfType(c) && !c.destroyed){
					return c;
				}
			}
			return null;
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent (Type type) {
			foreach(RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true)){
				if(GetComponent(required.type) == null){
					AddComponent(required.type);
				}
			}
			Component c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			if(Engine.Live(this) && activeInHierarchy){
				Engine.Wake(c);
			}
			return c;
		}

		public void SendMessage (string methodName) {
			foreach(Component c in components.ToArray()){
				Engine.Send(c, methodName);
			}
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public static GameObject Find (string name) {
			foreach(GameObject go in Engine.objects){
				if(go.name == name && go.activeInHierarchy){
					return go;
				}
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, where Unity throws; matching is a
		/// plain string comparison against each listed object's tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}
	}

	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T> () where T : Component {
			return owner.GetComponent<T>();
		}

		public AudioSource audio { get { return owner.audio; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Collider collider { get { return owner.collider; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public GUITexture guiTexture { get { return owner.guiTexture; } }
	}

	public class Behaviour : Component {
		internal bool isEnabled = true;
		internal bool awoken;
		internal bool started;

		public bool enabled {
			get { return isEnabled; }
			set {
				if(isEnabled == value){
					return;
				}
				isEnabled = value;
				if(awoken && Engine.Live(owner) && owner.activeInHierarchy){
					Engine.Send(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		/// <summary>
		/// Returns nothing here, while Unity's StartCoroutine returns a Coroutine that can later be
		/// stopped.
		/// </summary>
		public void StartCoroutine (System.Collections.IEnumerator routine) {
			Engine.StartCoroutine(this, routine);
		}

		public static void print (object message) {
			Debug.Log(message);
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			// Setting the parent keeps localPosition, localRotation and localScale, so the
			// object's world position, rotation and scale change with the new parent; Unity's
			// parent setter keeps the world ones instead.
			set {
				if(parentTransform != null){
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if(value != null){
					value.children.Add(this);
				}
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale {
			get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Rotate (float xAngle, float yAngle, float zAngle) {
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public Vector3 TransformPoint (Vector3 point) {
			Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parent == null ? inParent : parent.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint (Vector3 point) {
			Vector3 inParent = parent == null ? point : parent.InverseTransformPoint(point);
			Vector3 p = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(Over(p.x, localScale.x), Over(p.y, localScale.y), Over(p.z, localScale.z));
		}

		static float Over (float a, float b) {
			return b == 0 ? 0 : a / b;
		}

		public void LookAt (Transform target) {
			LookAt(target.position);
		}

		public void LookAt (Vector3 point) {
			if(point != position){
				rotation = Quaternion.LookRotation(point - position, Vector3.up);
			}
		}
	}
}
