/*
 * Runs a three-lane runner character one physics step at a time. FixedUpdate first counts down
 * timers and casts rays for ground, near-ground, front, side, overhead and pickups. It then reads
 * cControls to pick a lane, jump or crouch, applies gravity, moves the CharacterController, and
 * calls cControls.Reset last. _characterState is the shared state these steps write and the
 * getters expose; _carril and _targetPositionX hold the chosen lane, while _verticalSpeed,
 * _inAirTimer and _jumpingReachedApex hold the jump phase. setPlay(false) re-runs Init before a
 * run, and setLose switches FixedUpdate to a branch that backs the character onto
 * _targetPositionZ.
 */
using UnityEngine;
using System;

public class PlayerController : MonoBehaviour {
    /// <summary>
    /// Filled by setSkin with the name of the animator controller taken from the chosen skin entry.
    /// </summary>
    string namecurrentAnimator = string.Empty;
    public Sprite IconPlayer { get { return _iconPlayer; } }
    public string NameCurrentAnimator { get { return namecurrentAnimator; } }
    /// <summary>
    /// Reports one less than the stored count, so a skin entry with _cantIdle 3 gives 2, and an
    /// entry with 0 gives -1.
    /// </summary>
    public int CantIdle { get { return cantIdle - 1; } }
    [SerializeField]
    private eCharacterType _CharacterType;
    [SerializeField]
    private LayerMask _layerObstacles;
    [SerializeField]
    private LayerMask _layerCollectables;
    [SerializeField]
    private Sprite _iconPlayer;
    [Header ("Skin + Animator")]
    [SerializeField]
    private SkinxAnimator[] skinxAnimator;
    [System.Serializable]
    class SkinxAnimator
    {
        [SerializeField]
        public Texture _skinTextures;
        [SerializeField]
        public RuntimeAnimatorController _AnimatorSkin;
        [SerializeField]
        public int _cantIdle;
    }

    private int cantIdle;
    [SerializeField]
    private Material _bodyMaterial;
    [SerializeField]
    private GameObject[] _accesories;
    [SerializeField]
    private eSkinType[] _orderskin;
    public eSkinType[] OrderSkin { get { return _orderskin; } }
    [SerializeField]
    private float Height;
    [SerializeField]
    private GameObject _shoesObject, _magnetObject;
    [SerializeField]
    private GameObject _boardPosition;
    /// <summary>
    /// The board instance made by setBoard, parented under _boardPosition; each setBoard call
    /// replaces it and destroys the previous one.
    /// </summary>
    private GameObject _boardCurrent;

    [SerializeField]
    private GameObject _jetpackObject, _jetpackEstela;
    [SerializeField]
    private AnimationCurve _jetpackMotion;
    [SerializeField]
    private Animator _animation;
    public Animator Animation { get { return _animation; } }

    private CharacterController _controller;
    [SerializeField]
    private eCharacterState _characterState;
    public eCharacterState CharacterState { get { return _characterState; } }

    [SerializeField]
    private Vector3 _rotationAngle;

    [SerializeField]
    private Transform _body;
    [SerializeField]
    private Transparent _characterShadow;
    [SerializeField]
    private Transform _shadowAnchor;
    public Transform ShadowAnchor { get { return _shadowAnchor; } }
    private DestelloCoins _destelloCoins;

    /// <summary>
    /// The lane index moves in step with _targetPositionX, one Common.cLaneWidth per lane. Init
    /// starts both at the center lane with X 0.
    /// </summary>
    private eCarril _carril;
    private float _targetPositionX;
    public float TargetPositionZ { get { return _targetPositionZ; } }
    /// <summary>
    /// Set when a front hit occurs or in setLose; while lost, forward speed is proportional to the
    /// distance from this Z.
    /// </summary>
    private float _targetPositionZ;

    private Vector3 _movement;
    private Vector3 _moveLateralDirection = Vector3.zero;

    /// <summary>
    /// In units per second, positive upward; movePlayer scales it by _deltaTime.
    /// </summary>
    private float _verticalSpeed;
    private float _forwardSpeed;
    private float _lateralSpeed;

    private bool _jumping;
    /// <summary>
    /// While false, ApplyGravity keeps integrating the rise or driving the jetpack climb. It is set
    /// true by running, crouching, an overhead hit or the end of the jetpack climb.
    /// </summary>
    private bool _jumpingReachedApex;
    /// <summary>
    /// Hover time after the apex: it counts down only once _jumpingReachedApex is true, and
    /// vertical speed is held at 0 while it is above 0. Pogo and jetpack jumps load their max timer
    /// here; plain jumps load 0.
    /// </summary>
    private float _inAirTimer;
    /// <summary>
    /// Seconds into the jetpack climb. While it is above 0, obstacles hit by the front or overhead
    /// rays have their collider disabled instead of counting as hits.
    /// </summary>
    private float _jetpackAscendTimmer;

    private float _crouchTimer;
    public bool IsCrouch { get { return _crouchTimer > 0; } }

    /// <summary>
    /// The length of both near-ground rays, cast from 0.5 above the feet, so they reach 1 unit
    /// below the feet.
    /// </summary>
    private float _preGroundedDistance = 1.5f;
    private float _jetpackInitialPosition;

    private Vector3 _targetRotation;
    /// <summary>
    /// Counts consecutive steps that are grounded while _jumping is still set; above 2, FixedUpdate
    /// forces Running.
    /// </summary>
    private int _jumpingInGroudCount;

    public bool IsMovinBack { get; set; }
    public bool InFracturedHole { get; set; }
    public bool InHole { get; set; }
    private bool _atrapado;
    public bool Atrapado { get { return _atrapado; } set { _atrapado = value; } }
    private bool _jumpTurn;
    private bool _turning;
    private bool _returning;
    private bool _isGrounded;
    private bool _isPreGrounded;
    private bool _frontMovilBusCollided;
    private bool _frontDownCollided;
    private bool _frontUpCollided;
    private bool _sideBusCollided;
    public bool SideBusCollided { get { return _sideBusCollided; } }

    public bool FrontMovilBusCollided { get { return _frontMovilBusCollided; } }

    //Flags
    public bool CrouchWhenGrounded { get { return _crouchWhenGrounded; } }
    private bool _upCollided;
    private bool _lose;
    private bool _crouchWhenGrounded;
    private bool _jumpWhenGrounded;

    /// <summary>
    /// Cached from Time.fixedDeltaTime at the start of each FixedUpdate and used by every timer and
    /// integration step.
    /// </summary>
    private float _deltaTime;


    /// <summary>
    /// Body local Y saved when a board is equipped; updateTimmers puts it back when BoardTimer
    /// reaches 0.
    /// </summary>
    private float alturaAnterior;
    private float alturaBoard = .2f;
    private bool heightChanged = false;

    public bool InCharacterSelection { get { return _inCharacterSelection; } set { _inCharacterSelection = value; } }
    private bool _inCharacterSelection;
    public bool GameStarted { get; set; }

    //collision detection on groundloss
    private float _shadowHitDistance;
    private float _shadowHitPointY;
    private Vector3 _shadowHitNormal;
    public bool InBoardSelection { get; set; }
    public float BoardTimer { get; set; }
    public bool FrontCollided { get; set; }
    public bool SideCollided { get; set; }
    public float ShoesTimer { get; set; }
    public bool PogoJump { get; set; }
    public bool JetpackJump { get; set; }
    public bool Magnet { get; set; }
    public float JumpHeight { get; set; }
    public float PogoJumpHeight { get; set; }
    public float MaxPogoJumpTimer { get; set; }
    public float ShoesJumpHeight { get; set; }
    public float MaxShoesTimer { get; set; }
    public float JetpackJumpHeight { get; set; }
    public float MaxJetpackJumpTimer { get; set; }
    public float MaxCrouchTimer { get; set; }
    public float MaxBoardTimer { get; set; }
    public float BaseRunSpeed { get; set; }
    public float InAirDownSpeed { get; set; }
    public float Gravity { get; set; }
    private eSkinType _skinType;
    public eSkinType SkinType { get { return _skinType; } }
    private bool _destroyObjectsIfalling;
    [SerializeField]
    private float shadowAngle;
    /// <summary>
    /// Starts true, so the first checkSideCollision call outside a jetpack flight turns obstacle
    /// collisions back on. Each later IgnoreLayerCollision call happens only when the jetpack state
    /// flips.
    /// </summary>
    private bool isIgnoreCollision = true;

    /// <summary>
    /// Runs after Awake, so Init has already run. In play it applies the configured skin and board;
    /// in character selection only the board is set and the shadow stays hidden. In both cases the
    /// board starts inactive until showPowerUpObject enables it.
    /// </summary>
    private void Start() {
        PrefabsList prefabs = GameObject.Find("PrefabsList").GetComponent<PrefabsList>();
        if (!_inCharacterSelection) {
            setSkin(Configuration.Instance.getSkinType());
            setBoard(prefabs.getBoard(Configuration.Instance.getBoardType()));
            _boardCurrent.SetActive(false);
        } else {
            setBoard(prefabs.getBoard(Configuration.Instance.getBoardType()));
            this._characterShadow.gameObject.SetActive(false);
            this._boardCurrent.gameObject.SetActive(!_inCharacterSelection);
            _characterShadow.Alpha = 0f;
        }
        _jetpackObject.SetActive(false);
        _jetpackEstela.SetActive(false);
        _magnetObject.SetActive(false);
        _shoesObject.SetActive(false);
        //Instantiate the coin collection
        GameObject _coinEffect = Instantiate(Game.Instance.getPrefabsList().DestelloCoinCollected, transform.position, Quaternion.identity) as GameObject;
        _destelloCoins = _coinEffect.GetComponent<DestelloCoins>();
        _coinEffect.transform.parent = transform;
        _destelloCoins.Init();
    }

    /// <summary>
    /// Init fetches the CharacterController and clears all flags before any other callback uses
    /// them; Wait holds until setInitGameAnimation or setPlay changes the state.
    /// </summary>
    void Awake() {
        Init();

        _characterState = eCharacterState.Wait;
    }

    /// <summary>
    /// Called from Awake and from setPlay(false). Setting _jumpingReachedApex true with a zero air
    /// timer lets ApplyGravity treat the character as not mid-jump.
    /// </summary>
    void Init() {
        GameStarted = false;

        _lose = false;
        _controller = GetComponent<CharacterController>();

        _targetPositionX = 0f;
        _carril = eCarril.center;
        _turning = false;
        _returning = false;

        FrontCollided = false;
        InFracturedHole = false;
        _frontMovilBusCollided = false;
        SideCollided = false;
        _upCollided = false;
        PogoJump = false;
        JetpackJump = false;

        _isGrounded = false;
        _isPreGrounded = false;
        _crouchWhenGrounded = false;
        _jumpWhenGrounded = false;

        _jumpingReachedApex = true;
        _jumping = false;

        _crouchTimer = 0f;
        _inAirTimer = 0f;
        ShoesTimer = 0f;
        BoardTimer = 0f;
        _jetpackAscendTimmer = 0f;
        Magnet = false;

        _targetPositionZ = 0f;
        _targetRotation = Vector3.zero;
        // The run starts at full speed; UpdateSmoothedMovementDirection then lerps _forwardSpeed
        // toward the current target speed.
        _forwardSpeed = BaseRunSpeed * Game.Instance.getRunSpeedFactor ();
        _atrapado = false;
        if (_inCharacterSelection) {
            _characterShadow.Alpha = 0f;
        }
    }

    void limitReturn() {
        if (SideCollided) {
            if (_targetPositionX > transform.position.x) {
                _targetPositionX = transform.position.x + .25f;
            } else {
                _targetPositionX = transform.position.x - .25f;
            }
        }
        if (FrontCollided) {
            _targetPositionX = transform.position.x;
        }
    }

    void returnPositionX() {
        // One lane width, about 3.1666667, the same step calcLane adds or subtracts, so
        // a bounce-back lands exactly on the previous lane's X.
        float xDif = Common.cLaneWidth;
        // Position right of the target means the character was moving left, so the bounce goes one
        // lane right. Example: moving from the right lane (X ≈ 3.17) to the center (target 0), a
        // hit at X 2 changes _carril from center back to right and the target to ≈ 3.17.
        if (transform.position.x > _targetPositionX) {
            if (_carril == eCarril.left) {
                _carril = eCarril.center;
            } else {
                _carril = eCarril.right;
            }
            _targetPositionX += xDif;
            if (_isGrounded && !_lose) {
                // Returning is set only on the ground and before losing, so a bounce in the air
                // keeps the jump state.
                _characterState = eCharacterState.Returning;
            }
        } else {
            if (_carril == eCarril.right) {
                _carril = eCarril.center;
            } else {
                _carril = eCarril.left;
            }
            _targetPositionX -= xDif;
            if (_isGrounded && !_lose) {
                _characterState = eCharacterState.Returning;
            }
        }
    }

    void equipBoard() {
        // Double tap only gets here with BoardTimer at 0, so this effectively sets the board time
        // to MaxBoardTimer.
        BoardTimer += MaxBoardTimer;
        Game.Instance.Sounds.playPowerUp (ePowerUpType.board);
        MissionManager.Instance.AddBoard();
    }

    void UpdateDoubleTap() {
        // Double tap is ignored during a jetpack flight. In the tutorial no store product is
        // spent, and only the double-tap step grants a board.
        if (cControls.doubleTap && _characterState != eCharacterState.JetPackJumping) {
            if (Game.Instance.GameState == eGameState.tutorial) {
                if (BoardTimer == 0f) {
                    if (FindObjectOfType<GuiTutorial>().State == eTutorialState.dobletap) {
                        equipBoard();
                    }
                    // The body is raised even when no board was granted; BoardTimer is then still
                    // 0, so the next updateTimmers restores the saved Y.
                    Vector3 initialPosition = _body.transform.localPosition;
                    alturaAnterior = initialPosition.y;
                    initialPosition.y += alturaBoard;
                    _body.transform.localPosition = initialPosition;
                    this.heightChanged = true;
                }
            } else {
                // Because of the && order, useProduct is only called when no board is active, so
                // no product is spent while riding one.
                if (BoardTimer == 0f && MyStore.Instance.useProduct ("boards")) {
                    equipBoard();
                    Vector3 initialPosition = _body.transform.localPosition;
                    alturaAnterior = initialPosition.y;
                    initialPosition.y += alturaBoard;
                    _body.transform.localPosition = initialPosition;
                    this.heightChanged = true;
                }
            }
        }
    }

    /// <summary>
    /// Moves the target one lane per call. Left from the right lane lands on the center, not on the
    /// left; a press toward the edge lane the character is already in is ignored.
    /// </summary>
    void calcLane() {
        //rail movement
        if ((cControls.left && _carril != eCarril.left)) {
            if (_carril == eCarril.center) {
                _carril = eCarril.left;
            } else {
                _carril = eCarril.center;
            }
            _targetPositionX -= Common.cLaneWidth;
            _returning = false;
        } else if ((cControls.right && _carril != eCarril.right)) {
            if (_carril == eCarril.center) {
                _carril = eCarril.right;
            } else {
                _carril = eCarril.center;
            }
            _targetPositionX += Common.cLaneWidth;
            _returning = false;
        }
    }

    /// <summary>
    /// Builds the lateral direction, the tilt target and the forward and lateral speeds from the
    /// distance to the target lane. A new lane change is read only within 1 unit of the current
    /// target, which limits how far ahead inputs queue.
    /// </summary>
    void UpdateSmoothedMovementDirection() {
        _moveLateralDirection = Vector3.zero;
        if (!InFracturedHole) {
            float absXDiff = Mathf.Abs(_targetPositionX - transform.position.x);

            if (!_lose) {
                if (absXDiff < 1) {
                    calcLane();
                }
            }
            // Full sideways speed until the last half lane. Example: a gap of 3.17 gives min(1, 2)
            // = 1, and a gap of 0.79 gives about 0.5, slowing the move near the lane.
            float turningFactor = Mathf.Min(1f, (absXDiff * 2) / Common.cLaneWidth);

            if (_characterState == eCharacterState.JetPackJumping) {
                turningFactor = turningFactor * 0.5f;
            }

            if (_targetPositionX > transform.position.x) {
                _moveLateralDirection = Vector3.right * turningFactor;
                // The tilt starts once per lane change, only after the gap exceeds 0.2, and stays
                // until the gap drops below 1.
                if (!_turning && absXDiff > 0.2f) {
                    _turning = true;
                    _targetRotation.y = _rotationAngle.y;
                    _targetRotation.z = _rotationAngle.z;
                    if (getJetPackTimer() > 0) {
                        _targetRotation.y *= 0.5f;
                    }
                }
            } else if (_targetPositionX < transform.position.x) {
                _moveLateralDirection = -Vector3.right * turningFactor;
                if (!_turning && absXDiff > 0.2f) {
                    _turning = true;
                    _targetRotation.y = -_rotationAngle.y;
                    _targetRotation.z = -_rotationAngle.z;
                    if (getJetPackTimer() > 0) {
                        _targetRotation.y *= 0.5f;
                    }
                }
            }

            // Within 1 unit of the target the tilt is cleared and _returning is reset, so another
            // bounce-back can be triggered.
            if (absXDiff < 1 && _turning) {
                _turning = false;
                _returning = false;
                _targetRotation.y = 0;
                _targetRotation.z = 0;
            }
        }
        // The target run speed; during a jetpack flight it is multiplied by JetPackSpeedFactor
        // until the character falls faster than 1 unit/s.
        float speedFactor = (BaseRunSpeed * Game.Instance.getRunSpeedFactor());
        //increase forward speed while in the air and flying with jetpack
        if (_characterState == eCharacterState.JetPackJumping && _verticalSpeed > -1f) {
            speedFactor = speedFactor * Game.Instance.JetPackSpeedFactor;
        }

        if (!GameStarted || IsMovinBack) {
            _forwardSpeed = 0;
            _lateralSpeed = 0;
        } else if (_lose) {
            // Drives Z back to _targetPositionZ: 0.5 units past it gives -5, so the character
            // moves backward until the gap closes.
            _forwardSpeed = -10 * (this.transform.position.z - _targetPositionZ);
            _lateralSpeed = speedFactor;
        } else {
            // Eases toward the target speed: with a 0.02 s step, forward speed closes 4% of the
            // gap per step and lateral speed 20% toward half the run speed.
            _forwardSpeed = Mathf.Lerp(_forwardSpeed, speedFactor, 2 * _deltaTime);
            _lateralSpeed = Mathf.Lerp(_lateralSpeed, speedFactor * 0.5f, 2 * _deltaTime * 5f);
        }
    }

    /// <summary>
    /// Priority is pogo, then jetpack, then a manual or buffered jump. _jumpTurn is set when
    /// landing is near and a lateral input is pressed; it makes ApplyGravity skip its grounded
    /// early return.
    /// </summary>
    void Jump() {
        _jumpTurn = false;
        if (!InFracturedHole) {
            if (_isPreGrounded)
            {
                if (cControls.left || cControls.right)
                {
                    _jumpTurn = true;
                }
            }
            if (PogoJump) {
                JumpActions(PogoJumpHeight, MaxPogoJumpTimer, eCharacterState.PogoJumping);
            } else if (JetpackJump) {
                JumpActions(JetpackJumpHeight, MaxJetpackJumpTimer, eCharacterState.JetPackJumping);
            } else if (cControls.up || _jumpWhenGrounded) {
                if (_characterState != eCharacterState.JetPackJumping) {
                    bool okJump = false;

                    if (!_isGrounded) {
                        // Besides the normal ground test, a jump is allowed when an obstacle lies
                        // under a point 2.5 units behind and 0.9 up, within 1 unit downward. The
                        // character's own collider and the hole triggers do not count.
                        Vector3 DownRayPosition = this.transform.position + Vector3.up * 0.9f - Vector3.forward * 2.5f;
                        float downDistance = 1.0f;
                        Debug.DrawRay(DownRayPosition, Vector3.down * downDistance, Color.green);
                        RaycastHit rc;
                        if (Physics.Raycast(DownRayPosition, Vector3.down, out rc, downDistance, _layerObstacles) && rc.collider.gameObject.transform != gameObject.transform && rc.collider.tag != "FracturedTrigger" && rc.collider.tag != "HoleTrigger") {
                            okJump = true;
                        }
                    }

                    if (_isGrounded || okJump) {
                        _jumpWhenGrounded = false;
                        if (ShoesTimer > 0) {
                            JumpActions(ShoesJumpHeight, 0, eCharacterState.ShoesJumping);
                        } else {
                            JumpActions(JumpHeight, 0, eCharacterState.Jumping);
                        }
                        MissionManager.Instance.AddJump();
                    } else {
                        // Buffers the jump: Jump retries on each later step until the character is
                        // grounded or another jump consumes it.
                        _jumpWhenGrounded = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts any jump. Non-jetpack jumps use v = √(2·h·g); for example h 2 and Gravity 20 give
    /// about 8.94. Jetpack jumps start at speed 0 and record the start Y for the climb curve. Both
    /// power-up flags are cleared, so each triggers once.
    /// </summary>
    void JumpActions(float pJumpHeight, float pMaxTimer, eCharacterState pState) {
        PogoJump = false;
        JetpackJump = false;
        if (pState == eCharacterState.JetPackJumping || pState == eCharacterState.PogoJumping) {
            // Pogo and jetpack jumps set this flag; ApplyGravity clears it once the character is
            // falling with no hover time left.
            _destroyObjectsIfalling = true;
        }
        if (pState != eCharacterState.JetPackJumping) {
            _verticalSpeed = Mathf.Sqrt(2 * pJumpHeight * Gravity);
        } else {
            _verticalSpeed = 0;
            _jetpackInitialPosition = transform.position.y;
        }
        _jumping = true;
        _jumpingReachedApex = false;
        _inAirTimer = pMaxTimer;
        _jumpWhenGrounded = false;
        _characterState = pState;
    }

    /// <summary>
    /// On the ground it starts the crouch timer and cancels any jump. In the air it queues a crouch
    /// for landing, cancels hover time, and pushes the character down at InAirDownSpeed or faster.
    /// </summary>
    void Crouch() {
        if ((cControls.down && _characterState != eCharacterState.Crouching) || _crouchWhenGrounded) {
            if (_characterState != eCharacterState.JetPackJumping) {
                if (_isGrounded) {
                    _crouchTimer = MaxCrouchTimer;
                    _jumping = false; 
                    _jumpingReachedApex = true;
                    _crouchWhenGrounded = false;
                    _characterState = eCharacterState.Crouching;
                    MissionManager.Instance.AddCrouch();
                } else {
                    _crouchWhenGrounded = true;
                    _inAirTimer = 0;
                    if (_verticalSpeed > -InAirDownSpeed) {
                        _verticalSpeed = -InAirDownSpeed;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Integrates vertical speed for one step. While running, crouching or under a ceiling it
    /// resets the speed to -1.5. After the apex it holds the speed at 0 while grounded or hovering;
    /// otherwise it drives the jetpack climb or applies gravity.
    /// </summary>
    void ApplyGravity() {
        if (_verticalSpeed < 0 && _destroyObjectsIfalling && _inAirTimer == 0) {
            _destroyObjectsIfalling = false;
        }
        // The small constant downward speed keeps the controller pressed onto the ground while
        // running or crouching.
        if (_upCollided || _characterState == eCharacterState.Running || _characterState == eCharacterState.Crouching) {
            _jumpingReachedApex = true;
            _verticalSpeed = -1.5f;
        }
        if (_jumpingReachedApex) {
            if (_inAirTimer > 0) {
                _inAirTimer -= _deltaTime;
            } else {
                _inAirTimer = 0;
            }

            // The return skips all gravity for this step; a turn-jump falls through so it is not
            // flattened on the frame it leaves the ground.
            if (_isGrounded || _inAirTimer > 0) {
                if (!_jumpTurn)
                {
                    _verticalSpeed = 0;
                    _jumping = false; 
                    return;
                }
            }
        }

        if (_characterState == eCharacterState.JetPackJumping && !_jumpingReachedApex && !_lose) {
            // Once the climb time passes MaxJetPackAcsendTime, the climb ends and the hover timer
            // loaded by JumpActions starts counting down.
            if (_jetpackAscendTimmer > Game.Instance.MaxJetPackAcsendTime) {
                _jumpingReachedApex = true;
                _verticalSpeed = 0;
                _jetpackAscendTimmer = 0;
                _targetRotation.x = 0;
            } else {
                // Example: start Y 1, JetpackJumpHeight 10 and a curve value of 0.5 at mid-climb
                // give a target Y of 5.5. The speed is lerped toward the rate that would reach it
                // in one step, and the body pitch is set from that speed.
                float newYposition = _jetpackInitialPosition + _jetpackMotion.Evaluate(_jetpackAscendTimmer / Game.Instance.MaxJetPackAcsendTime) * (JetpackJumpHeight - _jetpackInitialPosition);
                _verticalSpeed = Mathf.Lerp(_verticalSpeed, (newYposition - transform.position.y) / _deltaTime, 15f * _deltaTime);
                _targetRotation.x = -_verticalSpeed * 5 + 30;
                _jetpackAscendTimmer += _deltaTime;
            }
        } else {
            _targetRotation.x = 0;
            // Near the pogo apex (|v| < 5) only half gravity applies, which lengthens the top of
            // the arc.
            if (_characterState == eCharacterState.PogoJumping && _verticalSpeed < 5f && _verticalSpeed > -5f) {
                _verticalSpeed -= Gravity * 0.5f * _deltaTime;
            } else if (!_isGrounded) {
                _verticalSpeed -= Gravity * _deltaTime;
            }
        }
    }

    /// <summary>
    /// Moves the controller by the combined velocity for one step, then eases the body rotation
    /// toward _targetRotation.
    /// </summary>
    void movePlayer() {
        _movement = Vector3.forward * _forwardSpeed + Vector3.up * _verticalSpeed + _moveLateralDirection * _lateralSpeed;
        _movement = _movement * _deltaTime;
        _controller.Move(_movement);

        Vector3 vecBefore = _body.eulerAngles;
        // Euler angles come back in 0..360; shifting them to -180..180 makes a tilt of 350 become
        // -10, so the Lerp toward 0 turns the short way.
        if (vecBefore.y > 180) {
            vecBefore.y -= 360;
        }
        if (vecBefore.x > 180) {
            vecBefore.x -= 360;
        }
        if (vecBefore.z > 180) {
            vecBefore.z -= 360;
        }

        if (GameStarted) {
            _body.eulerAngles = Vector3.Lerp(vecBefore, _targetRotation, _deltaTime * 10);
        } else {
            _body.localEulerAngles = Vector3.zero;
        }
    }

    /// <summary>
    /// Each timer goes slightly negative before it is clamped: 0.01 minus a 0.02 step gives -0.01,
    /// which becomes 0 the next step. Checks against 0 therefore pass one step after expiry.
    /// </summary>
    void updateTimmers() {
        if (_crouchTimer > 0) {
            _crouchTimer -= _deltaTime;
        } else {
            _crouchTimer = 0;
        }
        if (ShoesTimer > 0) {
            ShoesTimer -= _deltaTime;
        } else {
            ShoesTimer = 0;
        }
        if (BoardTimer > 0) {
            BoardTimer -= _deltaTime;
        } else {
            BoardTimer = 0;
            // When the board runs out, the body Y saved at equip time is restored; heightChanged
            // makes sure this happens only once per equip.
            if (this.heightChanged) {
                Vector3 initialPosition = _body.transform.localPosition;
                initialPosition.y = alturaAnterior;
                _body.transform.localPosition = initialPosition;
                this.heightChanged = false;
            }
        }
    }

    /// <summary>
    /// Sensing runs before input so Jump and Crouch see this step's ground state.
    /// checkIsPreGrounded must run before showShadow because it fills the shadow hit fields.
    /// </summary>
    void FixedUpdate() {
        _deltaTime = Time.fixedDeltaTime;
        updateTimmers();

        showPowerUpObject();

        _isGrounded = checkIsGrounded();
        _isPreGrounded = checkIsPreGrounded();
        showShadow();
        if (GameStarted && !_lose) {

            checkCollectableCollision();
            checkFrontCollision();
            // Keeps a Z target 2 units behind the obstacle; setLose keeps it, and the lost branch
            // backs the character onto it.
            if (FrontCollided) {
                _targetPositionZ = transform.position.z - 2;
            }

            // After a step that reported a side hit, the next step forces false without casting,
            // so a hit is reported at most every other step.
            if (SideCollided) {
                SideCollided = false;
            }else{
                SideCollided = checkSideCollision ();               
            }
            checkUpCollision();
            UpdateDoubleTap();

            UpdateSmoothedMovementDirection();

            Jump();
            Crouch();

            if (_turning && _isGrounded && !_returning && !IsCrouch
                && _characterState != eCharacterState.JetPackJumping
                && _characterState != eCharacterState.Jumping
                && _characterState != eCharacterState.PogoJumping
            ) {
                _characterState = eCharacterState.Turning;
            }
            if (_crouchTimer == 0 && _characterState == eCharacterState.Crouching) {
                _characterState = eCharacterState.Running;
            }

            if (_isGrounded && !_jumping && !_turning && _crouchTimer == 0 && !_returning) {
                _characterState = eCharacterState.Running;
            }

            if (_isGrounded && _jumping) {
                _jumpingInGroudCount++;
            } else {
                _jumpingInGroudCount = 0;
            }
            //improve transition after crashing to bus
            if (_jumpingInGroudCount > 2 && _characterState != eCharacterState.JetPackJumping) {
                _characterState = eCharacterState.Running;
            }

            // Bouncing off a side obstacle cuts forward speed to 35% unless a board is active, and
            // sends the target one lane back.
            if (!FrontCollided && SideCollided && _turning && !_returning) {
                if (BoardTimer == 0) {
                    _forwardSpeed *= .35f;
                }
                returnPositionX();
                _returning = true;
            }

            // While falling with no hover time, state is PreGround when ground is within the
            // near-ground ray (outside a fractured hole), otherwise Falling.
            if (_verticalSpeed < 0 && _inAirTimer == 0 && !_isGrounded) {
                if (_isPreGrounded && !InFracturedHole) {
                    _characterState = eCharacterState.PreGround;
                } else {
                    _characterState = eCharacterState.Falling;
                }
            }

        } else if (_lose) {
            // InFracturedHole overrides both lose states with Falling.
            if (_atrapado) {
                _characterState = eCharacterState.Atrapa;
            } else {
                _characterState = eCharacterState.Lose;
            }
            if (InFracturedHole) {
                _characterState = eCharacterState.Falling;
            }

            // Side hits still bounce the character back to the previous lane after losing.
            if (checkSideCollision() && !_returning) {
                returnPositionX();
                _returning = true;
            }

            UpdateSmoothedMovementDirection();

            // Clearing every timer stops power-up effects and hides their objects through
            // showPowerUpObject on the next step.
            _crouchTimer = 0;
            ShoesTimer = 0;
            BoardTimer = 0;
            _inAirTimer = 0;
            _jetpackAscendTimmer = 0;

            _upCollided = false;
        }

        ApplyGravity();

        movePlayer();

        // Called last, after every read of the input flags in this step.
        cControls.Reset();
    }

    /// <summary>
    /// Shows each power-up object from the timers: the jetpack only during a jetpack flight with
    /// time left, the shoes only without a board, and the board whenever active or in board
    /// selection, except in a jetpack flight.
    /// </summary>
    void showPowerUpObject() {
        _jetpackObject.SetActive(_inAirTimer > 0 && _characterState == eCharacterState.JetPackJumping);
        _jetpackEstela.SetActive(_inAirTimer > 0 && _characterState == eCharacterState.JetPackJumping);
        _shoesObject.SetActive(ShoesTimer > 0 && BoardTimer == 0);
        _boardCurrent.SetActive((BoardTimer > 0 || InBoardSelection) && _characterState != eCharacterState.JetPackJumping);
        _magnetObject.SetActive(Magnet);
    }

    /// <summary>
    /// Casts side rays 0.4 up, 1.25 × controller radius long. The left side is checked unless
    /// turning right, and the right side only if the left missed and the character is not turning
    /// left. A second ray 0.5 ahead is the fallback on each side; hole triggers are ignored and Bus
    /// tags set _sideBusCollided. Jetpack flights skip all of this and return false.
    /// </summary>
    bool checkSideCollision() {
        bool sideHit = false;
        this._sideBusCollided = false;
        if (_characterState != eCharacterState.JetPackJumping) {

            if (isIgnoreCollision)
            {
                isIgnoreCollision = false;
                Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Obstacle"), LayerMask.NameToLayer("Default"), isIgnoreCollision); 
            }
            float rayDistance = GetComponent<CharacterController>().radius;
            Vector3 sideRayPosition = this.transform.position + Vector3.up * 0.4f;
            RaycastHit rc;
            if (!_turning || _turning && getTurningLeft()) {
                Debug.DrawRay(sideRayPosition, Vector3.left * rayDistance * 1.25f, Color.green);
                if (Physics.Raycast(sideRayPosition, Vector3.left, out rc, rayDistance * 1.25f, _layerObstacles) && rc.collider.tag != "HoleTrigger") {
                    sideHit = true;
                    if (rc.collider.tag == "Bus") {
                        this._sideBusCollided = true;
                    }
                } else {
                    Debug.DrawRay(sideRayPosition + Vector3.forward * 0.5f, Vector3.left * rayDistance * 1.25f, Color.green);
                    if (Physics.Raycast(sideRayPosition + Vector3.forward * 0.5f, Vector3.left, out rc, rayDistance * 1.25f, _layerObstacles) && rc.collider.tag != "HoleTrigger") {
                        sideHit = true;
                        if (rc.collider.tag == "Bus") {
                            this._sideBusCollided = true;
                        }
                    }
                }
            }

            if (!sideHit) {
                if (!_turning || _turning && ! getTurningLeft()) {

                    Debug.DrawRay(sideRayPosition, Vector3.right * rayDistance * 1.25f, Color.green);
                    if (Physics.Raycast(sideRayPosition, Vector3.right, out rc, rayDistance * 1.25f, _layerObstacles) && rc.collider.tag != "HoleTrigger") {
                        sideHit = true;
                        if (rc.collider.tag == "Bus") {
                            this._sideBusCollided = true;
                        }
                    } else {
                        Debug.DrawRay(sideRayPosition + Vector3.forward * 0.5f, Vector3.right * rayDistance * 1.25f, Color.green);
                        if (Physics.Raycast(sideRayPosition + Vector3.forward * 0.5f, Vector3.right, out rc, rayDistance * 1.25f, _layerObstacles) && rc.collider.tag != "HoleTrigger") {
                            sideHit = true;
                            if (rc.collider.tag == "Bus") {
                                this._sideBusCollided = true;
                            }
                        }
                    }
                }
            }
        } else if(!isIgnoreCollision)
        {
            isIgnoreCollision = true;
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Obstacle"), this.gameObject.layer, isIgnoreCollision);
        }

        return sideHit;
    }

    /// <summary>
    /// Two forward rays start 1 unit behind and reach 2 × run speed factor: a low one at 0.4 and a
    /// high one at 0.9 × Height, which is skipped while crouching. Only near-vertical faces
    /// (normal.y &lt; 0.1) count. On the ground either ray is enough; in the air both must hit.
    /// </summary>
    void checkFrontCollision() {
        FrontCollided = false;

        _frontDownCollided = false;
        _frontUpCollided = false;
        Vector3 frontRayPosition = this.transform.position + Vector3.up * 0.4f - Vector3.forward;
        Debug.DrawRay(frontRayPosition, Vector3.forward * 2f * Game.Instance.getRunSpeedFactor(), Color.green);
        RaycastHit rc;
        BusController bus = null;
        if (Physics.Raycast(frontRayPosition, Vector3.forward, out rc, 2f * Game.Instance.getRunSpeedFactor(), _layerObstacles)) {
            if (rc.normal.y < 0.1f)
            {
                if (_jetpackAscendTimmer > 0) {
                    // During the jetpack climb an obstacle in the way has its collider disabled
                    // instead of stopping the character.
                    rc.collider.enabled = false;
                } else if (rc.collider.tag == "HoleTrigger") {
                    useBoardInHole();
                } else {
                    _frontDownCollided = true;
                    bus = rc.collider.GetComponent<BusController>();

                }
            }
        }

        if (_crouchTimer == 0) {
            frontRayPosition.y = this.transform.position.y + Height * 0.9f;
            Debug.DrawRay(frontRayPosition, Vector3.forward * 2f * Game.Instance.getRunSpeedFactor(), Color.green);
            if (Physics.Raycast(frontRayPosition, Vector3.forward, out rc, 2f * Game.Instance.getRunSpeedFactor(), _layerObstacles)) {
                if (rc.normal.y < 0.1f)
                {
                    if (_jetpackAscendTimmer > 0) {
                        rc.collider.enabled = false;
                    } else if (rc.collider.tag != "HoleTrigger") {
                        _frontUpCollided = true;
                    }
                }
            }
        }

        if (_isGrounded || InFracturedHole) {
            FrontCollided = (_frontDownCollided || _frontUpCollided);
        } else {
            FrontCollided = _frontDownCollided && _frontUpCollided;
        }

        // Only a hit from the low ray records a bus, and only a moving bus (Velocity > 0) is
        // flagged as collided.
        if (FrontCollided && bus != null && bus.Velocity > 0) {
            bus.Collided = true;
            _frontMovilBusCollided = true;
        }
    }

    /// <summary>
    /// Casts from half height, 0.25 ahead, upward for half the height; ApplyGravity uses a hit to
    /// end the rise.
    /// </summary>
    void checkUpCollision() {
        _upCollided = false;
        Vector3 upRayPosition = this.transform.position + Vector3.up * Height * 0.5f + Vector3.forward * 0.25f;
        RaycastHit rc;
        if (Physics.Raycast(upRayPosition, Vector3.up, out rc, Height * 0.5f, _layerObstacles)) {
            if (_jetpackAscendTimmer > 0) {
                rc.collider.enabled = false;
            } else if (!_upCollided && rc.collider.gameObject.transform != gameObject.transform && rc.collider.tag != "HoleTrigger") {
                _upCollided = true;
            }
        }
    }

    /// <summary>
    /// The first ray starts 0.9 above the feet and 0.5 ahead and reaches 0.1 below the feet. On a
    /// fractured trigger, an active board is spent for an upward speed of 10; a fall with no board
    /// marks InFracturedHole. Without ground or fracture, a second ray at the feet' Z is tried, and
    /// it only distinguishes hole triggers.
    /// </summary>
    bool checkIsGrounded() {
        bool grounded = false;
        bool fractured = false;
        Vector3 groundRayPosition = this.transform.position + Vector3.up * 0.9f + Vector3.forward * 0.5f;
        float downDistance = 1f;
        Debug.DrawRay(groundRayPosition, Vector3.down * downDistance, Color.green);
        RaycastHit rc;
        if (Physics.Raycast(groundRayPosition, Vector3.down, out rc, downDistance, _layerObstacles) && !grounded && rc.collider.gameObject.transform != gameObject.transform) {
            if (rc.collider.tag == "FracturedTrigger") {
                fractured = true;

                if (BoardTimer > 0) {
                    _verticalSpeed = 10;
                    BoardTimer = 0;
                    Game.Instance.ShowDestello();
                } else if (_verticalSpeed < 0) {
                    InFracturedHole = true;
                }
            } else if (rc.collider.tag == "HoleTrigger") {
                useBoardInHole();
            } else {
                grounded = true;
            }
        }
        if (!grounded && !fractured) {
            groundRayPosition += Vector3.back * 0.5f;
            Debug.DrawRay(groundRayPosition, Vector3.down * downDistance, Color.green);
            if (Physics.Raycast(groundRayPosition, Vector3.down, out rc, downDistance, _layerObstacles) && !grounded && rc.collider.gameObject.transform != gameObject.transform) {
                if (rc.collider.tag == "HoleTrigger") {
                    useBoardInHole();
                } else {
                    grounded = true;
                }
            }
        }

        return grounded;
    }

    /// <summary>
    /// An active board is spent to launch the character at 15 over a hole; the speed check keeps it
    /// from firing again while already rising that fast.
    /// </summary>
    void useBoardInHole() {
        if (BoardTimer > 0f && _verticalSpeed < 15) {
            this.InHole = true;
            _verticalSpeed = 15f;
            BoardTimer = 0;
        }
    }

    /// <summary>
    /// Reports ground within 1 unit below the feet. Only the first ray records the distance, height
    /// and normal used by showShadow; a hit on the fallback ray 0.5 behind leaves them at their
    /// defaults.
    /// </summary>
    bool checkIsPreGrounded() {
        bool grounded = false;
        _shadowHitDistance = 0;
        _shadowHitPointY = 0;
        _shadowHitNormal = Vector3.up;
        Vector3 groundRayPosition = this.transform.position + Vector3.up * 0.5f + Vector3.forward * 0.25f;
        Debug.DrawRay(groundRayPosition, Vector3.down * _preGroundedDistance, Color.green);
        RaycastHit rc;
        if (Physics.Raycast(groundRayPosition, Vector3.down, out rc, _preGroundedDistance, _layerObstacles) && !grounded && rc.collider.gameObject.transform != gameObject.transform && rc.collider.tag != "HoleTrigger" && rc.collider.tag != "FracturedTrigger") {
            grounded = true;
            _shadowHitDistance = rc.distance;
            _shadowHitPointY = rc.point.y;
            _shadowHitNormal = rc.normal;
        }
        if (!grounded) {
            if (Physics.Raycast(groundRayPosition + Vector3.back * 0.5f, Vector3.down, out rc, _preGroundedDistance, _layerObstacles) && !grounded && rc.collider.gameObject.transform != gameObject.transform && rc.collider.tag != "HoleTrigger" && rc.collider.tag != "FracturedTrigger") {
                grounded = true;
            }
        }
        return grounded;
    }

    /// <summary>
    /// Alpha and scale are 1 minus the ray distance. The ray starts 0.5 above the feet, so standing
    /// gives 0.5, hovering 0.3 up gives 0.2, and anything farther hides the shadow. The tilt
    /// follows the surface normal: flat ground gives 90° and an X rotation of 270.
    /// </summary>
    void showShadow() {
        if (_shadowHitDistance == 0 || _lose) {
            _characterShadow.Alpha = 0;
            _characterShadow.transform.position = new Vector3(_shadowAnchor.position.x, _shadowHitPointY + 0.02f, _shadowAnchor.position.z - 0.2f);
            _characterShadow.transform.localScale = Vector3.zero;
        } else {
            float distanceAlpha = Mathf.Clamp(1 - _shadowHitDistance, 0, 1f);
            _characterShadow.Alpha = distanceAlpha;
            _characterShadow.transform.position = new Vector3(_shadowAnchor.position.x, _shadowHitPointY + 0.02f, _shadowAnchor.position.z - 0.2f);
            _characterShadow.transform.localScale = Vector3.one * distanceAlpha;
        }
        float angle = Vector3.Angle(Vector3.back, _shadowHitNormal);
        this.shadowAngle = angle;
        _characterShadow.transform.eulerAngles = Vector3.right * (angle + 180);
    }

    /// <summary>
    /// One 1-unit ray from 1 unit behind handles a single pickup per step: PowerUpCoin tags go to
    /// CoinController, every other hit goes to PowerUpController.
    /// </summary>
    void checkCollectableCollision() {
        Vector3 rayPosition = this.transform.position + Vector3.up * 0.4f - Vector3.forward;
        RaycastHit rc;
        if (Physics.Raycast(rayPosition, Vector3.forward, out rc, 1f, _layerCollectables)) {
            if (rc.collider.gameObject.transform.tag == "PowerUpCoin") {
                rc.collider.gameObject.transform.GetComponent<CoinController>().Collide();
            } else {
                rc.collider.gameObject.transform.GetComponent<PowerUpController>().Collide();
            }
        }
    }

    public bool getIsGrounded() {
        return _isGrounded;
    }

    public bool getIsPowerUpJumping() {
        return _characterState == eCharacterState.PogoJumping
        || _characterState == eCharacterState.JetPackJumping
        || _characterState == eCharacterState.ShoesJumping;
    }

    public bool getIsJumping() {
        return _characterState == eCharacterState.Jumping;
    }
    public eCharacterType getCharacterType() {
        return _CharacterType;
    }

    public bool getIsDescending() {
        return _verticalSpeed < -1;
    }

    public float getForwardVelocity() {
        return _forwardSpeed;
    }

    /// <summary>
    /// Returns the hover time only during a jetpack flight, and 0 in every other state.
    /// </summary>
    public float getJetPackTimer() {
        float timer = 0;
        if (_inAirTimer > 0 && _characterState == eCharacterState.JetPackJumping) {
            timer = _inAirTimer;
        }
        return timer;
    }

    public float getVerticalVelocity() {
        return _verticalSpeed;
    }

    public void setAnimate(eCharacterState animation) {
        _characterState = animation;
    }

    /// <summary>
    /// A front hit has already set the Z target 2 units back; otherwise the character stops where
    /// it is.
    /// </summary>
    public void setLose() {
        _lose = true;
        if (!FrontCollided) {
            _targetPositionZ = transform.position.z;
        }
    }

    /// <summary>
    /// Resuming from pause keeps all state; a fresh start re-runs Init first.
    /// </summary>
    public void setPlay(bool fromPause) {
        if (!fromPause) {
            Init();
        }
        GameStarted = true;
    }
    /// <summary>
    /// Resumes without Init: it forces the run animation, clears the animator's jump, fall, crouch
    /// and boots flags, and turns off the PlayerAnimator alert.
    /// </summary>
    public void setPlayContinue()
    {
            _animation.Play("Correr");
            _animation.SetBool("isAtrapar", false);
            _animation.SetBool("isJump", false);
            _animation.SetBool("isFalling", false);
            _animation.SetBool("isFallingCrouch", false);
            _animation.SetBool("isCrouching", false);
            _animation.SetBool("isBoots", false);
            GameStarted = true;
            gameObject.GetComponent<PlayerAnimator>().IsAlert = false;
    }
    public void setInitGameAnimation() {
        _characterState = eCharacterState.InitGame;
    }

    /// <summary>
    /// skinFree1Navidad reuses slot 3 of skinxAnimator and the accessory at index 3; every other
    /// skin uses its enum value as the index into both arrays.
    /// </summary>
    public void setSkin(eSkinType index) {
        _skinType = index;

        if (_skinType == eSkinType.skinFree1Navidad)
        {
            _bodyMaterial.SetTexture("_MainTex", skinxAnimator[3]._skinTextures);
            _animation.runtimeAnimatorController = skinxAnimator[3]._AnimatorSkin;
            this.cantIdle = skinxAnimator[3]._cantIdle;
            this.namecurrentAnimator = skinxAnimator[3]._AnimatorSkin.name;
        }
        else
        {
            _bodyMaterial.SetTexture("_MainTex", skinxAnimator[(int)index]._skinTextures);
            _animation.runtimeAnimatorController = skinxAnimator[(int)index]._AnimatorSkin;
            this.cantIdle = skinxAnimator[(int)index]._cantIdle;
            this.namecurrentAnimator = skinxAnimator[(int)index]._AnimatorSkin.name;
        }

        if (_CharacterType == eCharacterType.character5) {

        } else {
            for (int i = 0; i < _accesories.Length; i++) {

                if (i == (int)index) {
                    _accesories[i].SetActive(true);
                }
                else if (i == 3)
                {
                    if (index == eSkinType.skinFree1Navidad)
                    {
                        _accesories[i].SetActive(true);
                    }
                    else
                    {
                        _accesories[i].SetActive(false);
                    }
                }
                else {
                    _accesories[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Writes into the shared material, so every renderer sharing it changes too.
    /// </summary>
    public void setBoardSkin(Texture texture) {
        _boardCurrent.GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex", texture);
    }

    /// <summary>
    /// Instantiates the new board under _boardPosition, copies that layer to its children and
    /// grandchildren (not the root), and hands its materials to MaterialsController. The animator
    /// is reset to the skin's controller and then wrapped by the board's overrides when it has any.
    /// The previous board is destroyed last.
    /// </summary>
    public void setBoard(GameObject nextBoard) {
        GameObject lastBoard = _boardCurrent;
        if (_boardCurrent != null) {
            lastBoard = _boardCurrent;
        }
        _boardCurrent = Instantiate(nextBoard) as GameObject;
        _boardCurrent.transform.parent = _boardPosition.transform;
        _boardCurrent.transform.localPosition = _boardPosition.transform.localPosition;
        _boardCurrent.transform.localRotation = _boardPosition.transform.localRotation;
        _boardCurrent.transform.localScale = Vector3.one;

        foreach (Transform child in _boardCurrent.transform) {
            child.gameObject.layer = _boardPosition.layer;
            foreach (Transform grandchild in child) {
                grandchild.gameObject.layer = _boardPosition.layer;
            }
        }

        GameObject.Find("MaterialsController").GetComponent<MaterialsController>().setMaterialBoard(_boardCurrent.GetComponent<BoardController>().getMaterials());
        if (_skinType == eSkinType.skinFree1Navidad)
        {
            _animation.runtimeAnimatorController = skinxAnimator[3]._AnimatorSkin;
        }
        else
        {
            _animation.runtimeAnimatorController = skinxAnimator[(int)_skinType]._AnimatorSkin;
        }
        if (_boardCurrent.GetComponent<BoardController>()._animationOverride.Length > 0) {
            _animation.runtimeAnimatorController = _boardCurrent.GetComponent<BoardController>().cargarAnimator(_animation.runtimeAnimatorController, _CharacterType);
        }
        if (lastBoard != null) {
            Destroy(lastBoard);
        }
    }

    /// <summary>
    /// True while the target lane lies to the left of the current X.
    /// </summary>
    public bool getTurningLeft() {
        return this.transform.position.x > _targetPositionX;
    }

    /// <summary>
    /// Used to tell when the lost-state back-off has reached _targetPositionZ, within 0.01 units.
    /// </summary>
    public bool InTargetPosZ() {
        return Mathf.Abs(this.transform.position.z - _targetPositionZ) < 0.01f;
    }

    /// <summary>
    /// Resets the coin flash effect created in Start.
    /// </summary>
    public void DestelloCoins() {
        _destelloCoins.Reset();
    }

}
