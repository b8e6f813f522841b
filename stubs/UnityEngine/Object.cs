// Stand-in for the game engine's base object (Unity 4 API: UnityEngine.Object): destroyed objects
// compare equal to null; Instantiate deep-copies object trees; Destroy acts at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool _destroyed;
		private string _name = "";

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		internal static bool IsNull (Object o)
		{
			return ReferenceEquals(o, null) || o._destroyed;
		}

		public static bool operator == (Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
			{
				return an && bn;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool (Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals (object o)
		{
			return ReferenceEquals(this, o) || (o == null && _destroyed);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode();
		}

		public override string ToString ()
		{
			// Gives the short type name, as "Cube (GameObject)"; Unity gives the full name, as
			// "Cube (UnityEngine.GameObject)".
			return name + " (" + GetType().Name + ")";
		}

		// ---- Instantiate ----

		public static Object Instantiate (Object original)
		{
			return Clone(original, null, default(Quaternion));
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position, rotation);
		}

		private static Object Clone (Object original, Vector3? position, Quaternion rotation)
		{
			if (IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject;
			Component sourceComponent = original as Component;
			if (sourceComponent != null)
			{
				source = sourceComponent.gameObject;
			}
			if (ReferenceEquals(source, null))
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, map);
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (pair.Key is Component)
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			root.name = source.name + "(Clone)";
			root._sceneRoot = true;
			Transform t = root.transform;
			t._localPosition = position.HasValue ? position.Value : source.transform.position;
			t._localRotation = position.HasValue ? rotation : source.transform.rotation;
			Engine.AddTree(root);
			Engine.Refresh(root);
			return sourceComponent != null ? (Object)map[sourceComponent] : root;
		}

		private static GameObject CloneTree (GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy._active = source._active;
			map[source] = copy;
			foreach (Component c in source._components)
			{
				Component cc = c is Transform ? copy.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if (!(c is Transform))
				{
					cc._gameObject = copy;
					copy._components.Add(cc);
				}
				map[c] = cc;
			}
			foreach (Transform child in source.transform._children)
			{
				GameObject cg = CloneTree(child.gameObject, map);
				cg.transform._parent = copy.transform;
				copy.transform._children.Add(cg.transform);
			}
			return copy;
		}

		// Copies the serialized fields (public or [SerializeField], and every field of the engine's
		// own types that is not [NonSerialized]); references into the copied tree point at the copies;
		// other fields keep the values the copy's constructor gave them.
		private static void CopyFields (object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = IsSerialized(f) ? CopyValue(f.GetValue(from), map) : Skip;
					if (value != Skip)
					{
						f.SetValue(to, value);
					}
				}
			}
		}

		private static bool IsSerialized (FieldInfo f)
		{
			if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral)
			{
				return false;
			}
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.DeclaringType.Assembly == typeof(Object).Assembly;
		}

		// What the engine does not serialize (dictionaries, delegates...): the copy keeps its own.
		private static readonly object Skip = new object();

		private static object CopyValue (object v, Dictionary<object, object> map)
		{
			if (v == null)
			{
				return null;
			}
			Type t = v.GetType();
			if (v is Object)
			{
				object mapped;
				if (map != null && map.TryGetValue(v, out mapped))
				{
					return mapped;
				}
				return v;
			}
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType)
			{
				return v;
			}
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e = CopyValue(a.GetValue(i), map);
					copy.SetValue(e == Skip ? null : e, i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v)
				{
					object e = CopyValue(o, map);
					list.Add(e == Skip ? null : e);
				}
				return list;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = Activator.CreateInstance(t, true);
				CopyFields(v, copy, map);
				return copy;
			}
			return Skip;
		}

		// ---- Destroy ----

		public static void Destroy (Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy (Object obj, float t)
		{
			if (!IsNull(obj))
			{
				Engine.QueueDestroy(obj, t);
			}
		}

		public static void DestroyObject (Object obj)
		{
			Destroy(obj, 0f);
		}

		/// <summary>
		/// Empty here. Unity keeps the target, and for a GameObject its whole hierarchy, alive when
		/// a new level loads.
		/// </summary>
		public static void DontDestroyOnLoad (Object target)
		{
		}

		// ---- Find ----

		public static T FindObjectOfType<T> () where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType (Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType (Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go._components)
				{
					if (type.IsInstanceOfType(c) && !c._destroyed)
					{
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}
	}
}
