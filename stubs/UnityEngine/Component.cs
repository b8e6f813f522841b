// Stand-in for the game engine's Component, Behaviour and MonoBehaviour (Unity 4 API): lookups and
// messages through the owning GameObject, Invoke on scaled time, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject._transform; } }

		public override string name
		{
			get { return _gameObject.name; }
			set { _gameObject.name = value; }
		}

		public string tag
		{
			get { return _gameObject.tag; }
			set { _gameObject.tag = value; }
		}

		public Renderer renderer { get { return _gameObject.renderer; } }
		public Animation animation { get { return _gameObject.animation; } }
		public Collider collider { get { return _gameObject.collider; } }
		public Rigidbody rigidbody { get { return _gameObject.rigidbody; } }
		public AudioSource audio { get { return _gameObject.audio; } }
		public Camera camera { get { return _gameObject.camera; } }

		public T GetComponent<T> () { return _gameObject.GetComponent<T>(); }
		public Component GetComponent (Type type) { return _gameObject.GetComponent(type); }
		public Component GetComponent (string type) { return _gameObject.GetComponent(type); }
		public T[] GetComponents<T> () { return _gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T> () { return _gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T> () { return _gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T> () { return _gameObject.GetComponentInParent<T>(); }

		public void SendMessage (string methodName) { _gameObject.SendMessage(methodName); }
		public void SendMessage (string methodName, object value) { _gameObject.SendMessage(methodName, value); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { _gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					Engine.Refresh(this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal int _order;
		[NonSerialized] internal bool _awoken;
		[NonSerialized] internal bool _onEnabled;
		[NonSerialized] internal bool _started;

		/// <summary>
		/// A name with no matching method is dropped without a word when it comes due, because
		/// Engine.Call's false result is ignored. Unity logs an error for it.
		/// </summary>
		public void Invoke (string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time);
		}

		public void CancelInvoke (string methodName)
		{
			Engine.CancelInvoke(this, methodName);
		}

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal object _wait;
		internal float _until;
		internal int _frame;
		internal bool _done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;

		public WaitForSeconds (float seconds)
		{
			_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
