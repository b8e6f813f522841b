// Stand-in for the game engine's GameObject and Transform (Unity 4 API): the object tree, activation
// with its messages, component lookup, messages by name, tags and layers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each object's components in one list with its Transform first, and registers the
	/// object with the engine unless built as an asset. The stub differs from Unity in a few
	/// places: tags and layers take any value, GameObject.Find compares whole names only, tag
	/// lookups never throw, and RequireComponent adds only one type.
	/// </summary>
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> _components = new List<Component>();
		[NonSerialized] internal Transform _transform;
		[NonSerialized] internal bool _active = true;
		// Only meaningful on a root: false for a prefab asset (outside the scene).
		[NonSerialized] internal bool _sceneRoot = true;
		private string _tag = "Untagged";
		private int _layer;

		public GameObject () : this("New Game Object")
		{
		}

		public GameObject (string name) : this(name, true)
		{
		}

		public GameObject (string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		internal GameObject (string name, bool register)
		{
			this.name = name;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			if (register)
			{
				Engine.AddTree(this);
			}
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }

		public string tag
		{
			get { return _tag; }
			// Any string is accepted here, while Unity throws when the tag is not defined in the
			// tag manager.
			set { _tag = value; }
		}

		public int layer
		{
			get { return _layer; }
			// Any int is accepted here, while Unity rejects a layer outside 0 to 31.
			set { _layer = value; }
		}

		public bool activeSelf { get { return _active; } }

		public bool activeInHierarchy
		{
			get { return _active && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); }
		}

		internal bool inScene
		{
			get { return _transform.root.gameObject._sceneRoot; }
		}

		// Active in the scene: messages reach its components.
		internal bool alive
		{
			get { return !_destroyed && activeInHierarchy && inScene; }
		}

		public void SetActive (bool value)
		{
			if (_active != value)
			{
				_active = value;
				Engine.Refresh(this);
			}
		}

		// ---- Components ----

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent (Type type)
		{
			// Only the first type of each RequireComponent is added here, while Unity also adds
			// the second and third types an attribute names.
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(r.m_Type0) == null)
				{
					AddComponent(r.m_Type0);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = this;
			_components.Add(c);
			Engine.AddComponent(c);
			Engine.Refresh(c);
			return c;
		}

		public T GetComponent<T> ()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent (Type type)
		{
			foreach (Component c in _components)
			{
				if (!c._destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent (string type)
		{
			foreach (Component c in _components)
			{
				if (!c._destroyed && c.GetType().Name == type)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T> ()
		{
			List<T> list = new List<T>();
			foreach (Component c in _components)
			{
				if (!c._destroyed && c is T)
				{
					list.Add((T)(object)c);
				}
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T> ()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		// Itself first, then its active children depth first.
		public Component GetComponentInChildren (Type type)
		{
			if (!activeInHierarchy)
			{
				return null;
			}
			Component c = GetComponent(type);
			if (c != null)
			{
				return c;
			}
			foreach (Transform child in _transform._children)
			{
				c = child.gameObject.GetComponentInChildren(type);
				if (c != null)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T> ()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		private void CollectInChildren<T> (List<T> list, bool includeInactive)
		{
			if (!includeInactive && !_active)
			{
				return;
			}
			list.AddRange(GetComponents<T>());
			foreach (Transform child in _transform._children)
			{
				child.gameObject.CollectInChildren(list, includeInactive);
			}
		}

		public T GetComponentInParent<T> ()
		{
			for (Transform t = _transform; t != null; t = t._parent)
			{
				if (t.gameObject.activeInHierarchy)
				{
					T c = t.gameObject.GetComponent<T>();
					if (c != null)
					{
						return c;
					}
				}
			}
			return default(T);
		}

		// ---- Shortcuts ----

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		// ---- Messages ----

		public void SendMessage (string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage (string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in _components.ToArray())
			{
				if (c is MonoBehaviour && !c._destroyed)
				{
					received |= Engine.Call((MonoBehaviour)c, methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		// ---- Lookup ----

		public static GameObject Find (string name)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				// Only the whole name is compared here, while Unity reads a name containing a
				// slash as a path down the hierarchy, so such names match differently.
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject FindWithTag (string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				// An undefined tag gives an empty array here, and so null from FindWithTag, while
				// Unity throws for a tag not defined in the tag manager.
				if (go._tag == tag && go.activeInHierarchy)
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value); }
		}

		// Keeps the world position, rotation and scale, as the engine does.
		private void SetParent (Transform value)
		{
			if (value == _parent)
			{
				return;
			}
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			GameObject go = gameObject;
			bool wasInScene = go.inScene;
			if (_parent != null)
			{
				_parent._children.Remove(this);
			}
			_parent = value;
			if (value != null)
			{
				value._children.Add(this);
			}
			else
			{
				go._sceneRoot = wasInScene;
			}
			position = pos;
			rotation = rot;
			Vector3 ps = _parent != null ? _parent.lossyScale : Vector3.one;
			_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			Engine.Refresh(go);
		}

		private static float Div (float a, float b)
		{
			return b == 0 ? 0 : a / b;
		}

		public Transform root
		{
			get { return _parent == null ? this : _parent.root; }
		}

		public int childCount { get { return _children.Count; } }

		public Transform GetChild (int index)
		{
			return _children[index];
		}

		public Transform Find (string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.FindDirect(part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}

		private Transform FindDirect (string name)
		{
			foreach (Transform child in _children)
			{
				if (child.gameObject.name == name)
				{
					return child;
				}
			}
			return null;
		}

		public Transform FindChild (string name)
		{
			return Find(name);
		}

		public IEnumerator GetEnumerator ()
		{
			return _children.ToArray().GetEnumerator();
		}

		// ---- Position, rotation, scale ----

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		internal Vector3 lossyScale
		{
			get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		internal Vector3 TransformPoint (Vector3 p)
		{
			Vector3 local = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
			return _parent == null ? local : _parent.TransformPoint(local);
		}

		internal Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 q = _parent == null ? p : _parent.InverseTransformPoint(p);
			Vector3 r = Quaternion.Inverse(_localRotation) * (q - _localPosition);
			return new Vector3(Div(r.x, _localScale.x), Div(r.y, _localScale.y), Div(r.z, _localScale.z));
		}

		internal Vector3 TransformDirection (Vector3 d)
		{
			return rotation * d;
		}

		internal Vector3 InverseTransformDirection (Vector3 d)
		{
			return Quaternion.Inverse(rotation) * d;
		}

		public void Translate (Vector3 translation)
		{
			position += rotation * translation;
		}

		public void Rotate (Vector3 eulerAngles)
		{
			_localRotation = _localRotation * Quaternion.Euler(eulerAngles);
		}

		public void LookAt (Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation(worldPosition - position);
		}
	}
}
