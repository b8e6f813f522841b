using UnityEngine;


/// <summary>
/// Turns the player controller's state into Animator parameters, clips and the stars effect.
/// </summary>
public class PlayerAnimator : MonoBehaviour
{

	#region Atributos
	
	[SerializeField] private GameObject _estrellas;
	
	// Control de velocidad
	private float velocity;
	
	// Reeferencia a la animacion
	private Animator _animation;
	private bool _lose;
	private float crossFadeTime;
	private float _idleTimer;
	private bool _idleBase;
	private bool _fallToCrouchPlayed;
	
	// Referencia al jugador
	private PlayerController _playerController;
	
	private eCharacterState _lastCharacterState;
	private eCharacterState _characterState;
	
	private float _deltaTime;
	private bool _change;
	private bool _shoesAnimation;
	private float _maxDeltaChange;
	
	private float _deltaChange;
	
	private bool _animationLose2;
	
	private bool _firstRun = true;
	
	private bool _firstIdle = true;
	
	private bool isAlert;
	private bool isAlertIdle;
	
	private bool arrancaPlayer;
	#endregion
	
	#region Propiedades
	
	public bool IsAlert{
		set {
			isAlert = value;
		}
	}
	
	public bool AnimationLose2 {
		get {
			return _animationLose2;
		}
		set {
			_animationLose2 = value;
		}
	}
	
	public bool GameStarted {
		get;
		set;
	}
	
	#endregion
	#region Metodos
	
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	void Awake()
	{
		Init();
	}
	
	// Inicializa todas las variables necesarias
	public void Init(){
		// Needs a PlayerController and the stars object at Awake.
		_playerController = GetComponent("PlayerController") as PlayerController;
		_animation = _playerController.Animation;
		_characterState = eCharacterState.Wait;
		_lastCharacterState = eCharacterState.changeAnimation;
		_estrellas.SetActive(false);
		_idleBase = true;
		_firstRun = true;
		_maxDeltaChange = 0.2f;
	}
	
	void FixedUpdate () {
		// Time.deltaTime returns the fixed step when read inside FixedUpdate.
		_deltaTime = Time.deltaTime;
		
		// Control para el que el turn solo se reproduzca una vez
		_animation.SetBool("turn", false);
		
		// Chequeamos si hubo cambios
		_characterState = _playerController.CharacterState;
		
		
		if (_playerController.getIsGrounded()) {
			_fallToCrouchPlayed = false;
		}
		
		// Vemos si esta en el aire
		if (_playerController.BoardTimer>0) { //No es legal chequear por el tag
			_animation.SetBool("isBoard",true);
		} else {
			_animation.SetBool("isBoard",false);
		}
		
		//Chequeo si es neceasrio cambiar el estado de la animacion
		checkChangeAnimation();
		
		
		// Animamos
		animate();
	}
	
	// Cambia el estado del PlayerAnimator y determina si hubo un cambio de estado
	private void checkChangeAnimation(){
		
		
		_deltaChange += _deltaTime;
		

		//Detecto que hubo un cambio de estado
		if (_lastCharacterState != _characterState) {
			_change = true;
		}
		
		//si no ha pasado por el update en segunddos anima igual
		if( _deltaChange > _maxDeltaChange){//Let that animation have some time until changing it
			_change = true;
			_deltaChange = 0f;
		}
		
		// Detecto si se usaron las zapatillas
		if (_playerController.ShoesTimer > 0f && !_shoesAnimation) {
			_change = true;
			_shoesAnimation = true;
		} else if (_playerController.ShoesTimer == 0f && _shoesAnimation) {
			_change = true;
			_shoesAnimation = false;
		} else if (_playerController.CrouchWhenGrounded && _characterState == eCharacterState.Falling && !_fallToCrouchPlayed) {
			_change = true;
		}
		
		// Contador de animaciones aleatorias
		if (_characterState == eCharacterState.Idle || _characterState == eCharacterState.ShowBoard || _characterState == eCharacterState.Reward) {
			if (_idleTimer < 4.0f) {
				_idleTimer += Time.deltaTime;
				_change = false;
			} else {
				_idleTimer = 0f;
				_idleBase = !_idleBase;
				if (!_idleBase) {
					_change = true;
				}
			}
			
			// The first idle always plays straight away, once per animator instance.
			if(_firstIdle){
				_change = true;
				_firstIdle = false;
			}
		}
	}
	
	/// <summary>
	/// Animacion del player: leer el enum eCharacterState para ver veer los estados que soporta
	/// </summary>
	public void animate(){
		_animation.SetBool("magnet", _playerController.Magnet);
		if (_change) {
			_change = false;
			// The stars show only in LoseGame.
			_estrellas.SetActive(_characterState == eCharacterState.LoseGame);
			
			// Tiempo para hacer CrossFade entre animaciones
			crossFadeTime = 0.15f;
			
			// Switch para setear los parametros en el animator controller
			switch (_characterState) {
				
			case eCharacterState.Jumping:
				_animation.SetBool("isCrouching", false);
				_animation.SetBool("isFallingCrouch", false);
				_animation.SetBool("isFalling", false);
				_animation.SetBool("isJump", true);
				break;
			case eCharacterState.ShoesJumping:
				_animation.SetBool("isCrouching", false);
				_animation.SetBool("isFallingCrouch", false);
				_animation.SetBool("isFalling", false);
				_animation.SetBool("isJump", true);
				break;
			case eCharacterState.PogoJumping:
				_animation.SetBool("isCrouching", false);
				_animation.SetBool("isFallingCrouch", false);
				_animation.SetBool("isFalling", false);
				_animation.SetBool("isJump", true);
				_animation.SetBool("isPogo", true);
				break;
			case eCharacterState.JetPackJumping:
				_animation.Play("JetPack");
				_animation.SetBool("isJet", true);
				break;
			case eCharacterState.Crouching:
				_animation.SetBool("isJump", false);
				_animation.SetBool("isCrouching", true);
				break;
			case eCharacterState.Falling:
				_animation.SetBool("isJump", false);
				_animation.SetBool("isJet", false);
				_animation.SetBool("isPogo", false);
				if (_playerController.CrouchWhenGrounded) {
					_fallToCrouchPlayed = true;
					_animation.SetBool("isFallingCrouch", true);
				} else {
					_animation.SetBool("isFalling", true);
				}
				break;
				
			case eCharacterState.PreGround:
				// Animacion durante el pre ground
				if (_playerController.CrouchWhenGrounded) {
					_animation.SetBool("isCrouching", true);
				} else {
					run();
				}
				break;
			case eCharacterState.Running:
				_animation.SetBool("isPogo", false);
				_animation.SetBool("isJump", false);
				_animation.SetBool("isReady", true);
				
				// Reseteamos parametros
				_animation.SetBool("isCrouching", false);
				_animation.SetBool("isFallingCrouch", false);
				_animation.SetBool("isFalling", false);
				_animation.SetBool("isRun", true);
				
				// Ajustes extra
				run();
				break;
			case eCharacterState.Turning:
				_animation.SetBool("turn", true);
				// Cuidado con este dicclo, si el player se vuelve
				// lento por colisiones va a tirarnos error out of ringbuffer
				break;
			case eCharacterState.Returning:
				if (!_animation.GetBool("isBoard")) {
					_animation.Play("Choca");
					_animation.SetBool("isColSides", true);
				}
				break;
			case eCharacterState.Lose:
				// The crash starts once per lose; isAlert has to be cleared from outside before it
				// can play again.
				if (!isAlert) {
					isAlert = true;
					if (_playerController.FrontMovilBusCollided) {
						_animation.SetBool("isAtrapar", false);
					} else {
						_animation.SetBool("isAtrapar", true);
					}
					_animation.Play("initChocar");
				}
				break;
			case eCharacterState.Reward:
				if (!_idleBase) {
					// Random.Range with int arguments gives 0 to 3 here.
					_animation.SetInteger("intAnimation",Random.Range(0, 4));
				} else {
					_animation.Play("Record_base",0);
				}
				break;
			case eCharacterState.Wait:
				_animation.SetBool("isIdle",false);
				break;
			case eCharacterState.InitGame:
				AnimatorStateInfo state = _animation.GetCurrentAnimatorStateInfo(0);
				// The start animation is not restarted while it is already playing.
				if(!_animation.GetCurrentAnimatorStateInfo(0).IsName("Arranca_personaje") && !arrancaPlayer){
					_animation.SetBool("isReady", true);
					_animation.Play("Arranca_personaje",0);
					_animation.SetBool("isRun", true);	
				}
				break;
			case eCharacterState.Idle:
				//Idle Aleatorio entre opciones de cantIdle 
				//Variabe cantIdlei definida en la clase PlayerController.
				_animation.SetInteger("intAnimation", Random.Range(0, _playerController.CantIdle));
				_animation.SetBool("isIdle",true);
				// "idle 1" is forced only the first time.
				if (!isAlertIdle) {
					_animation.Play("idle 1", 0);
					isAlertIdle = true;
				}
				break;
			case eCharacterState.Atrapa:
				if (!_playerController.FrontMovilBusCollided) {
					if (_animationLose2) {
						_animation.Play("atrapa-personaje2");
					} else {
						_animation.Play("atrapa-personaje");
					}
					_animation.SetBool("isAtrapar", true);
				}
				break;
			case eCharacterState.ShowBoard:
				if (!_idleBase) {
					_animation.SetInteger("intAnimation", Random.Range(0, 3));
				} else {
					_animation.SetBool("isMostrar",true);
					_animation.SetBool("isIdle",true);
				}
				break;
			case eCharacterState.LoseGame:
				_animation.Play("lose_game", 0);
				_estrellas.SetActive(true);
				break;
			}
		}
		// Stored after animate so the next step can see the change.
		_lastCharacterState = _characterState;
	}//End animate
	
	public void forceAnimationFirstIdle(){
		_animation.Play("idle 1", 0);
	}
	
	//Activa la velocidad normal de running o con botas y resetea el contador de running
	private void run() {
		_animation.SetBool("isBoots",false);
		if (_shoesAnimation) {
			_animation.SetBool("isBoots", true);

		}
	}
	
	// LLamar a este metodo cuando el jugador realice alguna accion para que no aparezcan animaciones de idle
	public void ShowBoard(){
		_animation.SetInteger("intAnimation",Random.Range(0,2));
		_animation.SetBool("isMostrar",true);
		_idleTimer = 0f;
	}
	#endregion	
}
