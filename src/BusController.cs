/*
 * Moves a bus toward world -Z each physics step, after snapping it at spawn onto one of three
 * lanes and onto the ground below it. Awake removes moving buses during the tutorial and places
 * the bus, Start scales its speed by the run-speed factor with a cap, and FixedUpdate drives the
 * rigidbody and spins the wheels. Setting Collided makes the bus chase the guard's hand instead of
 * using its own speed.
 */
using UnityEngine;

public class BusController : MonoBehaviour 
{
		[SerializeField]
		private float	_velocity;

		[SerializeField]
		private Transform[]		_wheels;

		private bool			_active;
		private bool			_collided;
		
		private Transform		_guardHand;
		
		private float			_deltaTime;
		
		private Transform		_player;

		public float Velocity {
			get {
				return _velocity;
			}
			set {
				_velocity = value;
			}
		}

		public bool Collided {
				get {
						return this._collided;
				}
				set {
						this._collided = value;
						// The hand is fetched here, so FixedUpdate's collided branch needs
						// Collided to be set through this property, not through the field.
						this._guardHand = Game.Instance.GuardController.HandTransform;
				}
		}

		void Awake()
		{
				// Only buses with positive velocity are removed in the tutorial; buses with zero
				// velocity stay.
				if(Game.Instance.GameState == eGameState.tutorial && this._velocity > 0)
				{
						Destroy(this.gameObject);
						return;
				}
			
				this._active = false;

				Vector3 v	 = this.transform.position;
				RaycastHit hit;
				// The ray starts 1 unit above the pivot and reaches 2 units, so it finds ground
				// within 1 unit above or below; with no hit the height is kept.
				if(Physics.Raycast(new Ray(v + Vector3.up, Vector3.down), out hit, 2.0f))
				{
						v.y = hit.point.y;
				}
				else
				{
						v.y = this.transform.position.y;
				}

				// Snaps to the nearest of three lanes: with a lane width of 3, x = -2 falls below
				// -1.5 and becomes -3, and x = 1 falls in the middle band and becomes 0.
				if(v.x < -Common.cLaneWidth / 2)
				{
						v.x = -Common.cLaneWidth;
				}
				else if(v.x > Common.cLaneWidth / 2)
				{
						v.x = Common.cLaneWidth;
				}
				else
				{
						v.x = 0.0f;
				}

				this.transform.position = v;
		}

		// Use this for initialization
		void Start ()
		{
				this._player = Game.Instance.getPlayer().transform;
				
				// Cap example: base velocity 10, MaxRunSpeed 30 and base run speed 15 give a cap
				// of 20, so a factor of 2.5 (which gives 25) is clamped to 20.
				float maxVelocity = this._velocity * (Game.Instance.MaxRunSpeed / Game.Instance.getBaseRunSpeed());
				this._velocity *= Game.Instance.getRunSpeedFactor();
				if(this._velocity > maxVelocity)
				{
						this._velocity = maxVelocity;
				}
		}
	
		void FixedUpdate ()
		{
				this._deltaTime = Time.fixedDeltaTime;
			
				float velocity = 0.0f;
				
				if(!this._player)
				{
						this._player = Game.Instance.getPlayer().transform;
						return;
				}
				
				this._active = Game.Instance.GameState == eGameState.play;
				
				if(this._collided)
				{
						//velocidad = mi posicion frontal - la posicion de la mano de guardia
						float velocity_collided	= (this.transform.position.z - ((BoxCollider)this.collider).size.z*0.5f) - (this._guardHand.position.z);
						// The gap is scaled into a speed, so the bus slows as its leading face
						// nears the hand and moves back if it passes it.
						velocity = velocity_collided*5.0f;
				}
				else
				{
						if(this._active)
						{
								velocity = this._velocity;
						}
						else
						{
								velocity = 0.0f;
						}
				}

				rigidbody.velocity = -Vector3.forward * velocity;
				
				foreach(Transform wheel in this._wheels)
				{
						// The wheels turn 180 degrees per second for each unit of speed.
						wheel.Rotate(Vector3.right * velocity * 180.0f * this._deltaTime);
				}
		}
	
		void OnCollisionEnter(Collision collision)
		{
		}
}
