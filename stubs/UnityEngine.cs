// Stand-in for the Unity engine's objects and components: what the game's scripts call, run by Engine.cs on simulated time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static bool operator == (Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return base.Equals (other); }
		public override int GetHashCode () { return base.GetHashCode (); }
		internal Object Copy () { return (Object)MemberwiseClone (); }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = Engine.Clone ((GameObject)original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Awaken (copy);
			return copy;
		}
		public static void Destroy (Object obj) { Destroy (obj, 0); }
		/// <summary>
		/// Only a GameObject can be destroyed in this stub: passing a component makes the cast
		/// throw, unlike Unity, which destroys just that component.
		/// </summary>
		public static void Destroy (Object obj, float t) { Engine.Destroy ((GameObject)obj, t); }
		public static void DontDestroyOnLoad (Object target) { ((GameObject)target).kept = true; }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		internal bool live, kept;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			if (Engine.building)
				Engine.Register (this);
		}

		public bool activeSelf { get; private set; } = true;
		public void SetActive (bool value) { activeSelf = value; }
		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T GetComponent<T> () {
			foreach (Component c in components)
				if (c is T found && !c.destroyed)
					return found;
			return default (T);
		}
		public T AddComponent<T> () where T : Component, new () {
			T c = new T ();
			c.gameObject = this;
			if (c is Transform t && transform is not null) {
				components.Remove (transform);
				transform = t;
			}
			components.Add (c);
			if (live)
				Engine.Register (c);
			if (live && !Engine.building && c is MonoBehaviour b)
				Engine.Awake (b);
			return c;
		}

		public static GameObject Find (string name) {
			foreach (GameObject go in Engine.objects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.objects.FindAll (go => go.tag == tag && go.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;
		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.invokes.Add (new Engine.Invoke { owner = this, method = methodName, next = Engine.time + time, rate = repeatRate });
		}
		public void CancelInvoke (string methodName) {
			Engine.invokes.RemoveAll (i => i.owner == this && i.method == methodName);
		}
		public static void print (object message) { Debug.Log (message); }
	}

	// Position and rotation are kept relative to the parent, so children follow it.
	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		internal Quaternion localRotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = p;
				rotation = r;
			}
		}
		public Vector3 position {
			// The parent's localScale is left out of world position here, unlike Unity, where a
			// scaled parent also scales its children's offsets.
			get { return parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform is null ? value : parentTransform.rotation.inverse * (value - parentTransform.position); }
		}
		public Quaternion rotation {
			get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform is null ? value : parentTransform.rotation.inverse * value; }
		}
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}
		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation (value); }
		}
		public void Translate (Vector3 translation) { position += rotation * translation; }
		public void Rotate (Vector3 eulers) { localRotation = localRotation * Quaternion.Euler (eulers); }
		public void LookAt (Vector3 worldPosition) { rotation = Quaternion.LookRotation (worldPosition - position); }
	}

	public class RectTransform : Transform { }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1;
		public void AddForce (Vector3 force) { velocity += force * (Time.fixedDeltaTime / mass); }
	}

	// A box of the given size round the object's position.
	public class Collider : Component {
		public Vector3 size = new Vector3 (1, 1, 1);
		public bool isTrigger;
		internal bool fresh = true;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class AudioClip : Object { }

	// Records whether it plays and which clip; nothing is heard.
	public class AudioSource : Component {
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class Camera : Component {
		public float fieldOfView = 60;
		/// <summary>
		/// In this stub the first active object with any camera counts as main, unlike Unity, which
		/// takes an enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects)
					if (go.activeInHierarchy && go.GetComponent<Camera> () is Camera c)
						return c;
				return null;
			}
		}
	}

	public class Light : Component { }

	public struct AnimatorStateInfo {
		public int nameHash;
		public float normalizedTime;
	}

	public class Animator : Component {
		AnimatorStateInfo state;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) { return state; }
		/// <summary>
		/// The layer is ignored and normalizedTime never advances after Play in this stub, unlike
		/// Unity, where it grows as the state plays.
		/// </summary>
		public void Play (int stateNameHash, int layer, float normalizedTime) {
			state = new AnimatorStateInfo { nameHash = stateNameHash, normalizedTime = normalizedTime };
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal double until;
		internal bool done;
	}

	public class AsyncOperation {
		internal bool isDone;
	}

	public class WWW {
		public float progress;
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// In this stub it is fixed at 0.02 and read-only, whereas Unity lets scripts set it.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float realtimeSinceStartup { get { return (float)Engine.time; } }
	}

	public static class Application {
		public static int targetFrameRate = 30;
		public static string persistentDataPath = ".";
	}

	public static class Screen {
		public static int width = 1080;
	}

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	// Touches are set by the start, frame by frame; the mouse follows the first finger.
	public static class Input {
		public static int touchCount { get { return Engine.touches.Count; } }
		public static Touch GetTouch (int index) { return Engine.touches [index]; }
		public static Vector3 mousePosition {
			get { return touchCount > 0 ? new Vector3 (Engine.touches [0].position.x, Engine.touches [0].position.y, 0) : Vector3.zero; }
		}
		/// <summary>
		/// The button number is ignored here, so any new first touch counts, unlike Unity, which
		/// tells the mouse buttons apart.
		/// </summary>
		public static bool GetMouseButtonDown (int button) { return touchCount > 0 && Engine.touches [0].phase == TouchPhase.Began; }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static AsyncOperation LoadSceneAsync (string sceneName) { return Engine.LoadLater (sceneName); }
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData { }

	public class EventTrigger : MonoBehaviour {
		public virtual void OnPointerClick (PointerEventData eventData) { }
		public virtual void OnPointerDown (PointerEventData eventData) { }
	}
}
