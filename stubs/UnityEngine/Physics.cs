// Stand-in for the game engine's physics (Unity 4 API): world-space boxes of colliders, raycasts with
// layer masks (and the touch picking the renderer would do), CharacterController.Move landing on
// solid boxes, Rigidbody velocity in fixed steps, trigger enters, and the fixed table of layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		public int value;

		public static implicit operator int (LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask (int value) { return new LayerMask { value = value }; }

		// The layers of the scene, fixed.
		private static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Gui", "Obstacle", "Player", "Collectable" };

		public static int NameToLayer (string layerName)
		{
			return Array.IndexOf(_names, layerName);
		}
	}

	public struct Ray
	{
		private Vector3 _origin;
		private Vector3 _direction;
		// Made by Camera.ScreenPointToRay: stands in for the renderer's picking (see EngineHost.TouchTarget).
		internal bool _pick;
		internal Vector3 _screenPoint;

		public Ray (Vector3 origin, Vector3 direction)
		{
			_origin = origin;
			_direction = direction.normalized;
			_pick = false;
			_screenPoint = Vector3.zero;
		}

		public Vector3 origin { get { return _origin; } }
		public Vector3 direction { get { return _direction; } }
	}

	public struct RaycastHit
	{
		internal Collider _collider;

		public Collider collider { get { return _collider; } }
		/// <summary>
		/// This is always the collider's own transform here. Unity gives the transform of the
		/// collider's attached rigidbody when there is one, and that can be a parent's.
		/// </summary>
		public Transform transform { get { return _collider == null ? null : _collider.transform; } }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
	}

	/// <summary>
	/// Empty here, and no OnCollisionEnter is ever sent, because solid colliders never push apart
	/// or report touching. Unity's Collision carries the contacts, the relative velocity and the
	/// other collider.
	/// </summary>
	public class Collision
	{
	}

	public class Collider : Component
	{
		private bool _enabled = true;
		public bool isTrigger;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		// The collider's box in its own space.
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }

		internal bool Live
		{
			get { return _enabled && !_destroyed && _gameObject.alive; }
		}

		// World-space axis-aligned box around the turned and scaled box: min and max corners.
		internal void WorldBox (out Vector3 min, out Vector3 max)
		{
			Transform t = transform;
			Vector3 centre = t.TransformPoint(LocalCenter);
			Vector3 h = Vector3.Scale(t.lossyScale, LocalSize * 0.5f);
			Quaternion r = t.rotation;
			Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
			Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			min = centre - e;
			max = centre + e;
		}

		internal bool Overlaps (Collider other)
		{
			Vector3 amin, amax, bmin, bmax;
			WorldBox(out amin, out amax);
			other.WorldBox(out bmin, out bmax);
			return amin.x < bmax.x && amax.x > bmin.x && amin.y < bmax.y && amax.y > bmin.y && amin.z < bmax.z && amax.z > bmin.z;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		internal override Vector3 LocalCenter { get { return center; } }
		/// <summary>
		/// This is a box 2·radius wide and deep and max(height, 2·radius) tall, so 1 by 2 by 1 with
		/// the defaults. Unity's controller is a capsule with rounded ends.
		/// </summary>
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }

		// Moves by motion; a downward move stops on the top of a solid box beneath.
		public void Move (Vector3 motion)
		{
			// Returns nothing, never blocks sideways or upward motion, and never slides along
			// walls or slopes. Unity's Move returns CollisionFlags, stops at any solid collider
			// and calls OnControllerColliderHit.
			Vector3 min, max;
			WorldBox(out min, out max);
			float drop = 0;
			if (motion.y < 0)
			{
				float bottom = min.y, lowest = min.y + motion.y;
				float landing = float.MinValue;
				Vector3 nmin = min + new Vector3(motion.x, 0, motion.z), nmax = max + new Vector3(motion.x, 0, motion.z);
				foreach (Collider c in Engine._colliders.ToArray())
				{
					if (c == this || c.isTrigger || !c.Live || Physics.Ignored(gameObject.layer, c.gameObject.layer))
					{
						continue;
					}
					Vector3 bmin, bmax;
					c.WorldBox(out bmin, out bmax);
					bool below = nmin.x < bmax.x && nmax.x > bmin.x && nmin.z < bmax.z && nmax.z > bmin.z;
					if (below && bmax.y <= bottom + 0.01f && bmax.y >= lowest && bmax.y > landing)
					{
						landing = bmax.y;
					}
				}
				if (landing > float.MinValue)
				{
					drop = landing - lowest;
				}
			}
			transform.position += motion + new Vector3(0, drop, 0);
			Physics.Moved(this);
		}
	}

	/// <summary>
	/// Only its velocity moves it, once per fixed step, with no gravity, mass, drag or forces. A
	/// Unity rigidbody falls under gravity by default and is pushed by collisions.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void MovePosition (Vector3 position)
		{
			transform.position = position;
			Physics.Moved(this);
		}
	}

	public static class Physics
	{
		private const int DefaultRaycastLayers = ~(1 << 2);

		private static HashSet<int> _ignored = new HashSet<int>();
		private static HashSet<KeyValuePair<Collider, Collider>> _touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Reset ()
		{
			_ignored.Clear();
			_touching.Clear();
			_moved.Clear();
		}

		public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore)
		{
			int a = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
			if (ignore)
			{
				_ignored.Add(a);
			}
			else
			{
				_ignored.Remove(a);
			}
		}

		internal static bool Ignored (int layer1, int layer2)
		{
			return _ignored.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
		}

		// ---- Raycasts ----

		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = Cast(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		public static RaycastHit[] RaycastAll (Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			return Cast(new Ray(origin, direction), distance, layerMask);
		}

		public static RaycastHit[] RaycastAll (Vector3 origin, Vector3 direction, float distance)
		{
			return RaycastAll(origin, direction, distance, DefaultRaycastLayers);
		}

		// Hits sorted by distance.
		private static RaycastHit[] Cast (Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			GameObject target = ray._pick ? PickTarget(ray._screenPoint) : null;
			if (ray._pick && target == null)
			{
				return hits.ToArray();
			}
			foreach (Collider c in Engine._colliders)
			{
				if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0 || (target != null && c.gameObject != target))
				{
					continue;
				}
				Vector3 min, max;
				c.WorldBox(out min, out max);
				Vector3 origin = ray.origin;
				if (target != null)
				{
					// Picking: the ray through the target, parallel to the camera's view.
					Vector3 centre = (min + max) * 0.5f;
					origin = centre - ray.direction * Vector3.Dot(centre - ray.origin, ray.direction);
				}
				float d;
				Vector3 normal;
				// As in the engine, a ray that starts inside a box does not hit it.
				if (Intersect(origin, ray.direction, min, max, out d, out normal) && d > 0 && d <= maxDistance)
				{
					RaycastHit h = new RaycastHit();
					h._collider = c;
					h.distance = d;
					h.point = origin + ray.direction * d;
					h.normal = normal;
					hits.Add(h);
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		private static GameObject PickTarget (Vector3 screenPoint)
		{
			GameObject target = EngineHost.TouchTarget;
			if (target == null || !target.alive)
			{
				return null;
			}
			bool touched = (Input.mousePosition - screenPoint).sqrMagnitude < 0.25f;
			foreach (Touch t in Input._touches)
			{
				touched |= ((Vector3)t.position - screenPoint).sqrMagnitude < 0.25f;
			}
			return touched ? target : null;
		}

		// Slab test; d is the entry distance (0 when the origin is inside).
		private static bool Intersect (Vector3 o, Vector3 dir, Vector3 min, Vector3 max, out float d, out Vector3 normal)
		{
			float tmin = 0, tmax = float.MaxValue;
			normal = Vector3.zero;
			float[] os = { o.x, o.y, o.z }, ds = { dir.x, dir.y, dir.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			d = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				float sign = -1;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
					sign = 1;
				}
				if (t1 > tmin)
				{
					tmin = t1;
					normal = new Vector3(i == 0 ? sign : 0, i == 1 ? sign : 0, i == 2 ? sign : 0);
				}
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax)
				{
					return false;
				}
			}
			d = tmin;
			return true;
		}

		// ---- Motion and triggers ----

		private static HashSet<Component> _moved = new HashSet<Component>();

		internal static void Moved (Component mover)
		{
			_moved.Add(mover);
		}

		// One fixed step: rigidbodies move by their velocity, then trigger enters for what moved.
		internal static void Step (float dt)
		{
			foreach (Rigidbody rb in Engine._rigidbodies.ToArray())
			{
				if (!rb._destroyed && rb.gameObject.alive && rb.velocity != Vector3.zero)
				{
					rb.transform.position += rb.velocity * dt;
					_moved.Add(rb);
				}
			}
			if (_moved.Count == 0)
			{
				return;
			}
			List<Collider> movers = new List<Collider>();
			foreach (Component m in _moved)
			{
				if (m is Collider)
				{
					movers.Add((Collider)m);
				}
				else if (!m._destroyed)
				{
					movers.AddRange(m.gameObject.GetComponentsInChildren<Collider>());
				}
			}
			_moved.Clear();
			_touching.RemoveWhere(p => !p.Key.Live || !p.Value.Live || !p.Key.Overlaps(p.Value));
			List<Collider> live = Engine._colliders.FindAll(c => c.Live);
			Vector3[] mins = new Vector3[live.Count], maxs = new Vector3[live.Count];
			for (int i = 0; i < live.Count; i++)
			{
				live[i].WorldBox(out mins[i], out maxs[i]);
			}
			// Trigger enters need no rigidbody on either side, and they come only for colliders
			// reported as moved. Unity also needs a rigidbody or CharacterController on one of the
			// pair. Unity sends OnTriggerStay and OnTriggerExit as well, and neither is ever sent
			// here.
			foreach (Collider m in movers)
			{
				if (!m.Live)
				{
					continue;
				}
				Vector3 amin, amax;
				m.WorldBox(out amin, out amax);
				for (int i = 0; i < live.Count; i++)
				{
					Collider other = live[i];
					Vector3 bmin = mins[i], bmax = maxs[i];
					if (other == m || !(m.isTrigger || other.isTrigger) || other.gameObject == m.gameObject || Ignored(m.gameObject.layer, other.gameObject.layer)
						|| !(amin.x < bmax.x && amax.x > bmin.x && amin.y < bmax.y && amax.y > bmin.y && amin.z < bmax.z && amax.z > bmin.z))
					{
						continue;
					}
					if (_touching.Add(Order(m, other)))
					{
						Send(m, other);
						Send(other, m);
					}
				}
			}
		}

		private static KeyValuePair<Collider, Collider> Order (Collider a, Collider b)
		{
			return a.GetHashCode() < b.GetHashCode() ? new KeyValuePair<Collider, Collider>(a, b) : new KeyValuePair<Collider, Collider>(b, a);
		}

		// OnTriggerEnter(other) to the collider's object and to the object of its rigidbody.
		private static void Send (Collider to, Collider other)
		{
			if (!to.Live)
			{
				return;
			}
			to.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
			for (Transform t = to.transform._parent; t != null; t = t._parent)
			{
				if (t.gameObject.GetComponent<Rigidbody>() != null)
				{
					t.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
					break;
				}
			}
		}
	}
}
