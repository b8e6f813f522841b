/*
 * Drives a guard that chases the player. Each FixedUpdate it computes forward, lateral and
 * vertical speeds, copies the player's jumps, applies gravity and translates. It then snaps its
 * height to the ground and clamps its z to between the player's z and the configured maximum
 * distance behind. Its animation follows the player's character state. Awake caches the Game
 * singleton and Start fetches the player and camera. setPlay resets state through Init before the
 * chase starts, and setLose switches to a catch mode that steers toward the player's
 * TargetPositionZ.
 */
using System;
using UnityEngine;

public class GuardController : MonoBehaviour {

	#region Animations

	/// <summary>
	/// animate passes these clip names to CrossFade and Play, so the animator must have states with
	/// the same names. In the Atrapa case "2" is appended to atrapaAnimation's name when
	/// AnimationLose2 is set.
	/// </summary>
	[Serializable]
	public class GuardAnimations {
		[SerializeField]
		public AnimationClip waitAnimation;
		[SerializeField]
		public AnimationClip InitGameAnimation;
		[SerializeField]
		public AnimationClip loseAnimation;
		[SerializeField]
		public AnimationClip loseBusMovil;
		[SerializeField]
		public AnimationClip runAnimation;
		[SerializeField]
		public AnimationClip jumpAnimation;
		[SerializeField]
		public AnimationClip crouchAnimation;
		[SerializeField]
		public AnimationClip turnAnimation;
		[SerializeField]
		public AnimationClip atrapaAnimation;
	}

	#endregion

	#region Atributos
	
	// Referencia al componente animacion
	[SerializeField] private Animator _animation;
	
	[SerializeField] private GuardAnimations _guardAnimations;
	
	// State del guardia
	[SerializeField]
	private eCharacterState _guardState;
	
	/// <summary>
	/// Layers hit by the downward ground rays and by the upward recovery ray used after a deep
	/// fall.
	/// </summary>
	[SerializeField] LayerMask _layerObstacles;
	[SerializeField] Transform _body;
	/// <summary>
	/// Shown or hidden together by checkRenderers, depending on the guard's z distance ahead of the
	/// camera.
	/// </summary>
	[SerializeField] Renderer[] _bodyRenderers;
	
	[SerializeField] Transparent _shadow;
	[SerializeField] Transform _shadowTransform;
	
	[SerializeField] Transform _handTransform;
	/// <summary>
	/// Set by setLose and cleared only by Init. While true, the guard homes in on _targetPositionZ
	/// and the player's height instead of chasing.
	/// </summary>
	private bool _lose;
	private bool _isGrounded;
	private Vector3 movement;
	private float _runSpeed;
	/// <summary>
	/// Seconds left during which the guard matches the player's forward speed. It counts down in
	/// FixedUpdate and is refilled from GuardNearMaxTimer when the guard re-enters the minimum
	/// distance.
	/// </summary>
	private float _playerNearTimmer;
	private bool _isNear;
	private bool _playerCollided;
	private bool _frontMovilBusCollided;
	private bool _animationLose2;
	/// <summary>
	/// Only used in lose mode; FixedUpdate copies it from the player's TargetPositionZ each step.
	/// </summary>
	private float _targetPositionZ;
	
	[SerializeField] float Height;
	[SerializeField] float LateralSpeed;
	[SerializeField] float _verticalSpeed;
	/// <summary>
	/// Proportional to the x gap to the player, recomputed every step.
	/// </summary>
	private float _lateralSpeed;
	private float _forwardSpeed;
	private float _deltaTime;
	
	
	/// <summary>
	/// Highest ground hit lowered by 0.2, or y -20 when the last ground check hit nothing.
	/// </summary>
	private Vector3 _contactPoint;

	// Metodo parabolico
	private bool _jump;
	/// <summary>
	/// Jump bookkeeping: _jump means a copied jump is pending, _jumpPosition is the z where it must
	/// fire, and _jumpVelocity is the launch speed. _jumping stays true until vertical speed turns
	/// negative.
	/// </summary>
	private bool _jumping;
	private float _jumpPosition;
	private float _jumpVelocity;
	
	// Tiempo que pierden los guardias al iniciar la partida
	private float _initialWaitTimer;

	// INYECCIONES
	private Game _game;
	private Transform _playerTransform;
	private PlayerController _playerController;
	private Transform _camara;
	
	private bool _renderersActive;
	
	private float _animationTimmer;
	#endregion
	#region Metodos
	// Use this for initialization
	// Recordar que es inicializada una vez que el _game esta inicializado
	void Start () {
		// Relies on Awake having already cached _game.
		_playerTransform = _game.getPlayer().transform;
		_playerController = _game.getPlayerController();
		_camara = GameObject.FindWithTag("MainCamera").transform;
	}
	
	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	void Awake()
	{
		// _runSpeed is read once here. The chase scales it by the current run speed factor on
		// every step.
		_game = Game.Instance;
		_runSpeed = _game.getBaseRunSpeed();
	}
	
	// Inicializacion de valores
	public void Init(){
		
		// Holds forward speed at zero for the first half second after Init.
		_initialWaitTimer = 0.5f;
		GameStarted = false;
		
		_playerNearTimmer = 0f;
		_lateralSpeed = 0f;
		_verticalSpeed = 0f;
		_forwardSpeed = Game.Instance.getBaseRunSpeed() * Game.Instance.getRunSpeedFactor();
		// Starting from changeAnimation means the first animate call finds a different state and
		// picks a clip, unless the player is also in that state.
		_guardState = eCharacterState.changeAnimation;
		_lose = false;
		// Starting as near means the near timer only starts after the guard has dropped into the
		// min–max band and then comes back within the minimum distance.
		_isNear = true;
		_targetPositionZ = 0f;
		_frontMovilBusCollided = false;
		_renderersActive = true;
	}
	
	// Calcula la velocidad y SmoothDamp para ir a la direccion deseada
	private void UpdateSmoothedMovementDirection(){
		
		
		float lateralGap;
		float backMovement;
		
		float deltaSpeed = 0f;
		
		// Lateral speed is proportional to the x gap. For example, LateralSpeed 5 with a gap of 1
		// gives 5 units/s, and the speed shrinks as the guard lines up with the player.
		lateralGap = _playerTransform.transform.position.x - transform.position.x;
		_lateralSpeed = LateralSpeed * lateralGap;
		
		// backMovement is how far the guard trails the player in z, and the branches below choose
		// a speed from it. Beyond the maximum distance no branch applies, so the run speed times
		// the factor is kept and moveGuard clamps the position.
		if (GameStarted && !_lose){
			// Calculamos la posicion con respecto al player
			backMovement = _playerTransform.transform.position.z - transform.position.z;
			
			// Velocidad de la corrida
			deltaSpeed = _runSpeed * Game.Instance.getRunSpeedFactor();
			
			// Miramos al player
			Vector3 _lookAt = new Vector3(_playerTransform.position.x, transform.position.y, _playerTransform.position.z + 1.0f);
			_body.LookAt(_lookAt);
						
			// Player esta adelantado
			if (backMovement < 0f) {
				deltaSpeed = 0.1f; // No manejamos el cero porque ;evara la velocidad a Infinito
			} else if (_playerNearTimmer > 0f) {
				// While the near timer runs, the guard follows at 99.9% of the player's speed, so
				// the gap widens very slowly.
				deltaSpeed = _playerController.getForwardVelocity() * 0.999f;
			} else if (backMovement < _game.getGuardMinDistance()) {
				// Entering the minimum distance clears the collision speed-up. It also starts the
				// near timer, but only on the step the guard arrives from farther away.
				_playerCollided = false;
				if (!_isNear) {
					_isNear = true;
					_playerNearTimmer = Game.Instance.GuardNearMaxTimer;
					
				}
				deltaSpeed = _playerController.getForwardVelocity() * 0.9f;
				
				// Player esta lejano
			} else if (backMovement < _game.getGuardMaxDistance()) {
				_isNear = false;
				if (!_playerCollided) {
					deltaSpeed *= 0.9f;
				} else {
					deltaSpeed = _playerController.getForwardVelocity() * 1.25f;
				}
			} 
			
		} else if (_lose){ // Se comio un borde
			
			// Lose mode uses proportional steering: each speed is ten times the remaining gap. For
			// example, trailing the target by 0.5 gives 5 units/s forward.
			_body.transform.rotation = Quaternion.identity;
			backMovement = _targetPositionZ - transform.position.z;
			deltaSpeed = _runSpeed * Game.Instance.getRunSpeedFactor();
			_lateralSpeed = lateralGap * 10f;
			deltaSpeed = backMovement * 10.0f;
		} else {
			// Before the game starts, all speeds are zero and the guard stands still.
			_forwardSpeed = 0f;
			_lateralSpeed = 0f;
			deltaSpeed = 0f;
		}
		
		// The initial wait overrides whatever forward speed was chosen above.
		if (_initialWaitTimer > 0f) {
			_initialWaitTimer -= _deltaTime;
			_forwardSpeed = 0f;
		} else {
			_forwardSpeed = deltaSpeed;
		}
		
	}
	
	//Calculo de movimento Parabolico
	private void Jump(){
		// The guard copies the player's jump. When the player starts rising (except with a
		// jetpack), it records the player's z and upward speed. Once the guard's z passes that
		// point, it launches with the same speed, so it clears the same obstacle.
		float jumpVelocity = _playerController.getVerticalVelocity();
		if (jumpVelocity > 0f && !_jump && _playerController.CharacterState != eCharacterState.JetPackJumping) {
			_jump = true;
			_jumpPosition = _playerTransform.position.z;
			_jumpVelocity = jumpVelocity;
		}
		if (_jumpPosition < transform.position.z && _jump) {
			_verticalSpeed = _jumpVelocity;
			_jump = false;
			_jumping = true;
			
		}
		
		// Superhack CHANCHO
		if (InFracturedHole && !_jumping) {
			// While in the fractured hole and not already jumping, a jump with a fixed speed of
			// 7.5 is queued at the guard's own z. It fires once the guard moves forward past that
			// z.
			_jump = true;
			_jumpPosition = transform.position.z;
			_jumpVelocity = 7.5f;
		}
	}
	
	
	
	// Metodo que aplica la gravedad
	private void ApplyGravity(){
		// In lose mode, gravity applies while the guard is inside the fractured hole and above y
		// -4. Otherwise vertical speed is ten times the height gap to the player, pulling the
		// guard to the player's height.
		if (_lose) {
			float heightGap = _playerTransform.transform.position.y - transform.position.y;
			if (transform.position.y > -4f && InFracturedHole) {
				_verticalSpeed -= Common.cGravity * _deltaTime;
			} else {
				_verticalSpeed = heightGap * 10f;
			}
		} else {
			// Gravity acts while the guard is airborne or rising from a jump. Clearing _jumping
			// once it falls lets the grounded snap in moveGuard take over again.
			if (!_isGrounded || _jumping) { 
				_verticalSpeed -= Common.cGravity * _deltaTime;
			} else { 
				_verticalSpeed = 0f;
			}
			
			if(_verticalSpeed < 0f){
				_jumping = false;
			}
		}
	}
	
	private void checkRenderers() {
		// Renderers are on only while the guard is more than 5 units ahead of the camera in z. The
		// flag makes changeRenderers run only when this flips.
		if (transform.position.z - _camara.position.z > 5f) {
			if (!_renderersActive) {
				_renderersActive = true;
				changeRenderers();
			}
		} else {
			if (_renderersActive) {
				_renderersActive = false;
				changeRenderers();
			}
		}
	}
	
	private void changeRenderers() {
		foreach (Renderer _renderer in _bodyRenderers) {
			_renderer.enabled = _renderersActive;
		}
	}
	
	private void showShadow() {
		if (_isGrounded) {
			// The shadow fades toward opaque when grounded and toward invisible when airborne,
			// moving by a deltaTime fraction each step. It sits 0.1 above the guard's y, at the
			// shadow anchor's x and z.
			_shadow.Alpha = Mathf.Lerp(_shadow.Alpha, 1f, _deltaTime);
		} else {
			_shadow.Alpha = Mathf.Lerp(_shadow.Alpha, 0f, _deltaTime);
		}
		_shadow.transform.position = new Vector3(_shadowTransform.position.x, transform.position.y + 0.1f, _shadowTransform.position.z);
	}
	
	// Metodo parar mover el guardia
	private void moveGuard(){

		// Hacemos el vector de movimiento
		movement =	  Vector3.forward 	* _forwardSpeed +	
					  Vector3.up 		* _verticalSpeed + 
					  Vector3.right 	* _lateralSpeed;
		
		// Normalizamos con el tiempo
		movement *= _deltaTime;
		
		// Movemos el guardia
		transform.Translate(movement);
		
		// Ajustamos su altura
		Vector3 thePosition = transform.position;
		
		// When grounded and not rising, y is snapped to the contact point. After falling below y
		// -10, an upward ray of 15 units looks for ground. The guard is placed on that ground, or
		// at y 0 when nothing is hit, at the maximum distance behind the player.
		if (!_lose){
			// Movemos el guardia en las alturas
			if (_isGrounded && !_jumping) {
				thePosition.y = _contactPoint.y;
				transform.position = thePosition;
			} else {
				if (transform.position.y < -10f) {
					RaycastHit[] hits = Physics.RaycastAll(transform.position, Vector3.up, 15.0f, _layerObstacles);
					if (hits.Length > 0) {
						transform.position = new Vector3(transform.position.x, hits[0].point.y, _playerTransform.position.z
						                                 - Game.Instance.getGuardMaxDistance());
					} else {
						transform.position = new Vector3(transform.position.x, 0f, _playerTransform.position.z
						                                 - Game.Instance.getGuardMaxDistance());
					}
				}
			}
		} 
		
		// The z clamp keeps the guard at most the max distance behind the player and never ahead.
		// For example, with the player at 100, max 8 and the guard at 90, the guard moves to 92.
		if (_playerTransform.position.z - transform.position.z > _game.getGuardMaxDistance()) {
			transform.position = new Vector3(transform.position.x, transform.position.y, _playerTransform.position.z
			                                 - _game.getGuardMaxDistance());
		} else if (_playerTransform.position.z - transform.position.z < 0f) {
			transform.position = new Vector3(transform.position.x, transform.position.y, _playerTransform.position.z);
		}
	}
	
	void FixedUpdate() {
		// Until the player transform exists, this step only retries fetching it.
		if (!_playerTransform) {
			_playerTransform = _game.getPlayer().transform;
			return;
		}
		
		// Ajustamos las fisicas con el juego
		_deltaTime = Time.fixedDeltaTime;
		
		// Timer de players near
		if (_playerNearTimmer > 0f) {
			_playerNearTimmer -= _deltaTime;
		} else {
			_playerNearTimmer = 0f;
		}
		
		// Vemos si esta encorralado en el piso
		_isGrounded = checkIsGrounded();
		
		checkRenderers();
		
		showShadow();
		
		// Si perdemos, seteamos usa logica
		if (_lose) {
			// A trigger collider no longer blocks physically, so the guard can pass through while
			// catching the player.
			collider.isTrigger = true;
			_targetPositionZ = _playerController.TargetPositionZ;
		}
		
		// Updateamos la velocidad
		UpdateSmoothedMovementDirection();
	
		// Aplicamos gravedad
		Jump();
		ApplyGravity();
		moveGuard();
		
		// Hacemos que el guardia corra
		animate();
	}

	private void animate() {

		// Preparamos las variables
		string clipName;
		// The clip is re-chosen when the player's state changes or every 0.5 s. The run and catch
		// cases skip any clip that is already current or next, so these refreshes don't restart
		// it.
		eCharacterState _playerState = _playerController.CharacterState;

		// Hacemos que siempre nos mire a los ojos
		_animation.SetLookAtPosition(_playerTransform.position + Vector3.up * 1.25f);
		// Keeps the guard's look-at target 1.25 above the player's position.
		_animation.SetLookAtWeight(1);
		_animationTimmer += _deltaTime;

		
		// CrossFade de animaciones
		if (_playerState != _guardState || _animationTimmer > 0.5f) {
			
			_animationTimmer = 0f;
			_guardState = _playerState; 
			// Determino la animacion
			float _blend = 0.15f;
			switch (_guardState){
			// Idle leaves the current clip playing.
			case eCharacterState.Idle:
				break;
			case eCharacterState.Jumping:
				_animation.CrossFade(_guardAnimations.jumpAnimation.name, _blend);
				break;
			case eCharacterState.Crouching:
				_animation.CrossFade(_guardAnimations.crouchAnimation.name, _blend);

				break;
			case eCharacterState.Running:
				clipName = _guardAnimations.runAnimation.name;
				if (!_animation.GetCurrentAnimatorStateInfo(0).IsName(clipName)) {
					if (!_animation.GetNextAnimatorStateInfo(0).IsName(clipName)) {
						_animation.CrossFade(clipName, _blend);
					}
				}
				break;
			case eCharacterState.Falling:
				_animation.CrossFade(_guardAnimations.jumpAnimation.name, _blend);
				break;
			case eCharacterState.Wait:
				_animation.Play(_guardAnimations.waitAnimation.name, 0);
				break;
			case eCharacterState.Lose:
				// On Lose the guard plays the bus clip after a front bus collision; otherwise it
				// keeps running.
				if (_frontMovilBusCollided) {
					_animation.CrossFade(_guardAnimations.loseBusMovil.name, _blend);
				} else {
					_animation.CrossFade(_guardAnimations.runAnimation.name, _blend);
				}
				break;
			case eCharacterState.Atrapa:
				// A front bus collision suppresses the catch clip.
				if (!_frontMovilBusCollided) {					
					clipName = _guardAnimations.atrapaAnimation.name;
					if (_animationLose2){
						clipName += "2";
					}
					if (!_animation.GetCurrentAnimatorStateInfo(0).IsName(clipName)) {
						if (!_animation.GetNextAnimatorStateInfo(0).IsName(clipName)) {
							_animation.Play(clipName, 0);
						}
					}	
				}
				
				break;
			
			case eCharacterState.InitGame:
				_animation.Play(_guardAnimations.InitGameAnimation.name,0);
				break;
			}
		}
	}
	
	private bool checkIsGrounded() {
		// Casts 1.2 down from 1 above and 0.25 ahead of the guard, reaching 0.2 below its feet.
		// Its own collider and FracturedTrigger hits are ignored. The contact point starts at y
		// -20, so any hit replaces it. For example, ground at y 0 gives a contact y of -0.2.
		_contactPoint = Vector3.down * 20f;
		Vector3 origin = transform.position + Vector3.up * 1f + Vector3.forward * 0.25f;
		Debug.DrawRay(origin, Vector3.down * 1.2f, Color.green);
		bool groundControl = false;
		RaycastHit[] hits = Physics.RaycastAll(origin, Vector3.down, 1.2f, _layerObstacles);
		foreach (RaycastHit _hit in hits) {
			if (_hit.collider.gameObject != gameObject) {
				if (_hit.collider.tag == "FracturedTrigger") {
					continue;
				}
				groundControl = true;
				if (_hit.point.y - 0.2f > _contactPoint.y) {
					_contactPoint = _hit.point - Vector3.up * 0.2f;
				}
			}
		}
		return groundControl;
	}
	
	#endregion
	
	#region metodos Auxialires
	
	/// <summary>
	/// Init resets all chase state first, then GameStarted lets movement begin after the
	/// half-second hold.
	/// </summary>
	public void setPlay() {
		Init();
		GameStarted = true;
	}	
	
	public void setLose() {
		_lose = true;
	}
	
	#endregion
	
	#region Propiedades
	
	public Transform HandTransform {
		get {
			return _handTransform;
		}
	}
	
	/// <summary>
	/// Read in the min–max band to trigger the 1.25 speed-up, and cleared when the guard comes
	/// within the minimum distance.
	/// </summary>
	public bool PlayerCollided {
		get {
			return _playerCollided;
		}
		set {
			_playerCollided = value;
		}
	}
	
	
	/// <summary>
	/// Chooses the bus lose clip and blocks the catch clip.
	/// </summary>
	public bool FrontMovilBusCollided{
		get {
			return _frontMovilBusCollided;
		}
		set {
			_frontMovilBusCollided = value;
		}
	}
	
	/// <summary>
	/// Selects the catch clip whose name ends in "2".
	/// </summary>
	public bool AnimationLose2{
		get {
			return _animationLose2;
		}
		set {
			_animationLose2 = value;
		}
	}
	
	// Esta en true cuando el player esta en el hoyo marron
	// Soluciona bug de salto
	public bool InFracturedHole {
		get;
		set;
	}
	
	/// <summary>
	/// While false and not in lose mode, the guard stands still.
	/// </summary>
	public bool GameStarted {
		get;
		set;
	}
	#endregion
	
}
