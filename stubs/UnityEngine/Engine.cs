// Stand-in for the game engine's player loop (Unity 4 API): the scene's objects, messages by name,
// the frame (Start, FixedUpdate with physics, Update, Invoke, coroutines, LateUpdate, end-of-frame
// coroutines, destroys) and Time. Internal; the host drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
	}

	internal static class Engine
	{
		private class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
		}

		internal static List<GameObject> _objects = new List<GameObject>();
		internal static List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		internal static List<Collider> _colliders = new List<Collider>();
		internal static List<Rigidbody> _rigidbodies = new List<Rigidbody>();
		internal static List<Animation> _animations = new List<Animation>();
		private static List<Invocation> _invokes = new List<Invocation>();
		private static List<Coroutine> _coroutines = new List<Coroutine>();
		private static List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
		private static Dictionary<Type, Dictionary<string, Message[]>> _methods = new Dictionary<Type, Dictionary<string, Message[]>>();
		private static int _order;
		private static float _fixedAccumulator;
		internal static int frame;

		internal static void Reset ()
		{
			foreach (GameObject go in _objects)
			{
				go._destroyed = true;
				foreach (Component c in go._components)
				{
					c._destroyed = true;
				}
			}
			_objects.Clear();
			_behaviours.Clear();
			_colliders.Clear();
			_rigidbodies.Clear();
			_animations.Clear();
			_invokes.Clear();
			_coroutines.Clear();
			_destroys.Clear();
			_order = 0;
			_mouseDownOn = null;
			_fixedAccumulator = 0;
			frame = 0;
			Time.deltaTime = 0;
			Time.unscaledDeltaTime = 0;
			Time.time = 0;
			Time.fixedDeltaTime = 0.02f;
			Time.timeScale = 1;
		}

		// ---- Scene ----

		internal static void AddTree (GameObject go)
		{
			_objects.Add(go);
			foreach (Component c in go._components)
			{
				AddComponent(c);
			}
			foreach (Transform child in go._transform._children)
			{
				AddTree(child.gameObject);
			}
		}

		internal static void AddComponent (Component c)
		{
			if (c is MonoBehaviour)
			{
				((MonoBehaviour)c)._order = ++_order;
				_behaviours.Add((MonoBehaviour)c);
			}
			if (c is Collider)
			{
				_colliders.Add((Collider)c);
			}
			if (c is Rigidbody)
			{
				_rigidbodies.Add((Rigidbody)c);
			}
			if (c is Animation)
			{
				_animations.Add((Animation)c);
			}
		}

		internal static IEnumerable<GameObject> SceneObjects ()
		{
			for (int i = 0; i < _objects.Count; i++)
			{
				GameObject go = _objects[i];
				if (!go._destroyed && go.inScene)
				{
					yield return go;
				}
			}
		}

		// Brings the messages of a tree in line with its state: Awake on first activation, OnEnable /
		// OnDisable as it comes alive or goes; coroutines stop when its object goes inactive.
		internal static void Refresh (GameObject go)
		{
			EachComponent(go, Refresh);
		}

		// The action on each component of the tree, an object's own before its children's; the lists
		// are copied first, as the action may change them.
		private static void EachComponent (GameObject go, Action<Component> action)
		{
			foreach (Component c in go._components.ToArray())
			{
				action(c);
			}
			foreach (Transform child in go._transform._children.ToArray())
			{
				EachComponent(child.gameObject, action);
			}
		}

		internal static void Refresh (Component c)
		{
			Animation an = c as Animation;
			if (an != null)
			{
				an.Refresh();
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
			{
				return;
			}
			bool alive = !mb._destroyed && mb._gameObject.alive;
			if (alive && !mb._awoken)
			{
				mb._awoken = true;
				Call(mb, "Awake", null);
				alive = !mb._destroyed && mb._gameObject.alive;
			}
			bool enable = alive && mb.enabled;
			if (enable && !mb._onEnabled)
			{
				mb._onEnabled = true;
				Call(mb, "OnEnable", null);
			}
			else if (!enable && mb._onEnabled)
			{
				mb._onEnabled = false;
				Call(mb, "OnDisable", null);
			}
			if (!alive)
			{
				StopCoroutines(mb);
			}
		}

		// ---- Messages ----

		private class Message
		{
			public MethodInfo method;
			public Type parameter;
		}

		private static Message[] Methods (Type type, string name)
		{
			Dictionary<string, Message[]> byName;
			if (!_methods.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, Message[]>();
				_methods[type] = byName;
			}
			Message[] found;
			if (!byName.TryGetValue(name, out found))
			{
				List<Message> list = new List<Message>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						ParameterInfo[] ps = m.GetParameters();
						if (m.Name == name && ps.Length <= 1 && !m.IsGenericMethodDefinition)
						{
							list.Add(new Message { method = m, parameter = ps.Length == 1 ? ps[0].ParameterType : null });
						}
					}
				}
				found = list.ToArray();
				byName[name] = found;
			}
			return found;
		}

		// Calls the method of that name (any access): the one-parameter overload when a value is
		// given, else the parameterless one. False when there is none.
		internal static bool Call (MonoBehaviour mb, string name, object value)
		{
			Message[] methods = Methods(mb.GetType(), name);
			if (methods.Length == 0)
			{
				return false;
			}
			Message chosen = methods[0];
			foreach (Message m in methods)
			{
				if ((value != null) == (m.parameter != null))
				{
					chosen = m;
					break;
				}
			}
			object[] args = null;
			if (chosen.parameter != null)
			{
				args = new object[] { value ?? (chosen.parameter.IsValueType ? Activator.CreateInstance(chosen.parameter) : null) };
			}
			try
			{
				object result = chosen.method.Invoke(mb, args);
				if (result is IEnumerator)
				{
					// Here any message that returns an IEnumerator is run as a coroutine, Update
					// and Awake included. Unity lets only some messages, such as Start, be
					// coroutines.
					StartCoroutine(mb, (IEnumerator)result);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		// Behaviours added meanwhile wait for the next pass; the lists only shrink in RunDestroys.
		private static void Dispatch (string name)
		{
			int n = _behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour mb = _behaviours[i];
				if (mb._started && mb._onEnabled && !mb._destroyed && Methods(mb.GetType(), name).Length > 0)
				{
					Call(mb, name, null);
				}
			}
		}

		// As in the engine, what a Start creates starts in the same pass, before the frame's physics.
		private static void RunStarts ()
		{
			for (int i = 0; i < _behaviours.Count; i++)
			{
				MonoBehaviour mb = _behaviours[i];
				if (!mb._started && mb._onEnabled && !mb._destroyed)
				{
					mb._started = true;
					Call(mb, "Start", null);
				}
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke (MonoBehaviour mb, string method, float time)
		{
			_invokes.Add(new Invocation { owner = mb, method = method, at = Time.time + time });
		}

		internal static void CancelInvoke (MonoBehaviour mb, string method)
		{
			_invokes.RemoveAll(i => i.owner == mb && i.method == method);
		}

		private static void RunInvokes ()
		{
			List<Invocation> due = _invokes.FindAll(i => i.at <= Time.time);
			due.Sort((a, b) => a.at.CompareTo(b.at));
			foreach (Invocation i in due)
			{
				// one cancelled by an earlier one this frame
				if (!_invokes.Contains(i))
				{
					continue;
				}
				_invokes.Remove(i);
				if (!Object.IsNull(i.owner))
				{
					Call(i.owner, i.method, null);
				}
			}
		}

		// ---- Coroutines ----

		internal static Coroutine StartCoroutine (MonoBehaviour mb, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c._owner = mb;
			c._stack.Push(routine);
			Advance(c);
			if (!c._done)
			{
				_coroutines.Add(c);
			}
			return c;
		}

		internal static void StopCoroutines (MonoBehaviour mb)
		{
			foreach (Coroutine c in _coroutines)
			{
				if (c._owner == (object)mb)
				{
					c._done = true;
				}
			}
			_coroutines.RemoveAll(c => c._done);
		}

		// Runs the coroutine to its next yield and records what it waits for.
		private static void Advance (Coroutine c)
		{
			while (true)
			{
				IEnumerator top = c._stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
					c._stack.Clear();
				}
				if (!more)
				{
					if (c._stack.Count > 0)
					{
						c._stack.Pop();
					}
					if (c._stack.Count == 0)
					{
						c._done = true;
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					c._stack.Push((IEnumerator)y);
					continue;
				}
				c._wait = y;
				c._frame = frame;
				if (y is WaitForSeconds)
				{
					c._until = Time.time + ((WaitForSeconds)y)._seconds;
				}
				return;
			}
		}

		private static void RunCoroutines (bool endOfFrame)
		{
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (c._done)
				{
					continue;
				}
				if (c._owner._destroyed || !c._owner._gameObject.alive)
				{
					c._done = true;
					continue;
				}
				bool ready;
				if (c._wait is WaitForEndOfFrame)
				{
					ready = endOfFrame;
				}
				else if (endOfFrame)
				{
					ready = false;
				}
				else if (c._wait is WaitForSeconds)
				{
					ready = Time.time >= c._until && frame > c._frame;
				}
				else if (c._wait is Coroutine)
				{
					ready = ((Coroutine)c._wait)._done;
				}
				else
				{
					ready = frame > c._frame;
				}
				if (ready)
				{
					Advance(c);
				}
			}
			_coroutines.RemoveAll(c => c._done);
		}

		// ---- Destroy ----

		internal static void QueueDestroy (Object obj, float t)
		{
			_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		// Destroys what is due, and what their OnDestroy destroys, then drops them from the lists.
		private static void RunDestroys ()
		{
			List<KeyValuePair<Object, float>> due = _destroys.FindAll(d => d.Value <= Time.time);
			if (due.Count == 0)
			{
				return;
			}
			while (due.Count > 0)
			{
				_destroys.RemoveAll(d => d.Value <= Time.time);
				foreach (KeyValuePair<Object, float> d in due)
				{
					DestroyNow(d.Key);
				}
				due = _destroys.FindAll(d => d.Value <= Time.time);
			}
			_objects.RemoveAll(o => o._destroyed);
			_behaviours.RemoveAll(o => o._destroyed);
			_colliders.RemoveAll(o => o._destroyed);
			_rigidbodies.RemoveAll(o => o._destroyed);
			_animations.RemoveAll(o => o._destroyed);
			_invokes.RemoveAll(i => i.owner._destroyed);
			foreach (Coroutine c in _coroutines)
			{
				c._done |= c._owner._destroyed;
			}
			_coroutines.RemoveAll(c => c._done);
		}

		private static void DestroyNow (Object obj)
		{
			if (obj._destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				SendDestroyMessages(go);
				Transform parent = go._transform._parent;
				if (parent != null)
				{
					parent._children.Remove(go._transform);
				}
				MarkDestroyed(go);
			}
			else if (comp != null && !(comp is Transform))
			{
				SendDestroyMessages(comp);
				comp._destroyed = true;
				comp._gameObject._components.Remove(comp);
			}
			else
			{
				obj._destroyed = true;
			}
		}

		private static void SendDestroyMessages (GameObject go)
		{
			EachComponent(go, SendDestroyMessages);
		}

		private static void SendDestroyMessages (Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb._destroyed)
			{
				return;
			}
			if (mb._onEnabled)
			{
				mb._onEnabled = false;
				Call(mb, "OnDisable", null);
			}
			if (mb._awoken)
			{
				Call(mb, "OnDestroy", null);
			}
		}

		private static void MarkDestroyed (GameObject go)
		{
			go._destroyed = true;
			foreach (Component c in go._components)
			{
				c._destroyed = true;
			}
			foreach (Transform child in go._transform._children)
			{
				MarkDestroyed(child.gameObject);
			}
		}

		// ---- Frame ----

		private static GameObject _mouseDownOn;

		// OnMouseDown to the object a beginning touch is aimed at (EngineHost.TouchTarget, when it has
		// a live collider), OnMouseUp to the same object when the touch ends.
		private static void MouseMessages ()
		{
			GameObject target = EngineHost.TouchTarget;
			if (Input.GetMouseButtonDown(0) && target != null && target.alive)
			{
				Collider c = target.GetComponent<Collider>();
				if (c != null && c.Live)
				{
					_mouseDownOn = target;
					target.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
				}
			}
			// Only OnMouseDown and OnMouseUp are sent. Unity also sends OnMouseDrag, OnMouseEnter,
			// OnMouseExit, OnMouseOver and OnMouseUpAsButton.
			if (Input.GetMouseButtonUp(0) && _mouseDownOn != null)
			{
				GameObject down = _mouseDownOn;
				_mouseDownOn = null;
				down.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
			}
		}

		// OnApplicationPause(paused) to every live behaviour.
		internal static void ApplicationPause (bool paused)
		{
			foreach (MonoBehaviour mb in _behaviours.ToArray())
			{
				if (mb._onEnabled && !mb._destroyed)
				{
					Call(mb, "OnApplicationPause", paused);
				}
			}
		}

		internal static void Step (float dt)
		{
			frame++;
			Time.unscaledDeltaTime = dt;
			// The dt is not capped. Unity limits a frame's deltaTime to Time.maximumDeltaTime, a
			// third of a second by default. Here one long step adds all of its time to Time.time
			// and runs every fixed step it covers.
			float scaled = dt * Time.timeScale;
			Time.time += scaled;
			RunStarts();
			_fixedAccumulator += scaled;
			while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0)
			{
				_fixedAccumulator -= Time.fixedDeltaTime;
				// During FixedUpdate, Time.time here already holds the whole frame's time. In
				// Unity it reads Time.fixedTime, the time of that fixed step.
				Time.deltaTime = Time.fixedDeltaTime;
				Dispatch("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				RunStarts();
			}
			Time.deltaTime = scaled;
			RunStarts();
			MouseMessages();
			Dispatch("Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (Animation a in _animations.ToArray())
			{
				a.Advance(scaled);
			}
			Dispatch("LateUpdate");
			RunCoroutines(true);
			RunDestroys();
			Input.EndFrame();
		}
	}
}
