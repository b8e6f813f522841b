/*
 * Runs one endless-runner session as a scene-wide singleton. Each physics step, FixedUpdate reads
 * GameState and hands off to play, tutorial, lose or the end-of-run screens. The player, guard and
 * camera controllers are built in Init and driven through setPlay, setLose and setContinue.
 * Pickups come in through setCollectableCollided and start timers that updateTimers counts down,
 * and the score grows with the player's forward z travel times the current multiplier. Ad results
 * return through the IBXListener callbacks, and the rewarded ad's pending action is kept in
 * _rewardedAdNextGui.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class Game : MonoBehaviour, IBXListener
{
	/// <summary>
	/// When false, ads are set up in Awake; when true, setup waits until Start.
	/// </summary>
	[SerializeField] public bool _debug;

	/// <summary>
	/// calRunSpeedFactor caps the speed factor so that BaseRunSpeed times the factor never exceeds
	/// _maxRunSpeed; with these defaults the cap is 40 / 15 ≈ 2.67.
	/// </summary>
	[SerializeField] private float BaseRunSpeed = 15f;
	[SerializeField] private float _maxRunSpeed = 40f;
	[SerializeField] private float _jetPackSpeedFactor = 2;
	[SerializeField] private float _maxJetPackAcsendTime = 3f;
	
	[SerializeField] private float InAirDownSpeed;
	[SerializeField] private float MaxCrouchTimer;

	[SerializeField] private float JumpHeight;
	[SerializeField] private float PogoJumpHeight;
	[SerializeField] private float ShoesJumpHeight;
	[SerializeField] private float JetPackJumpHeight;

	[SerializeField] private float MaxPogoJumpTimer;
	[SerializeField] private float MaxShoesTimer;
	[SerializeField] private float MaxJetPackJumpTimer;
	/// <summary>
	/// Base durations in seconds; loadUpgradeLevels adds 5 seconds per purchased upgrade and stores
	/// the result in the matching Upgraded* field.
	/// </summary>
	[SerializeField] private float MaxMagnetTimer;
	[SerializeField] private float MaxBoardTimer;
	[SerializeField] private float MaxScoreMultiplierTimer;
	
	/// <summary>
	/// These upgraded values are the ones gameplay uses. They hold their inspector values until
	/// setInitGame calls loadUpgradeLevels.
	/// </summary>
	[SerializeField] public float UpgradedMaxShoesTimer;
	[SerializeField] public float UpgradedMaxJetPackJumpTimer;
	[SerializeField] public float UpgradedMaxMagnetTimer;
	[SerializeField] public float UpgradedMaxBoardTimer;
	[SerializeField] public float UpgradedMaxScoreMultiplierTimer;

	/// <summary>
	/// While the score multiplier pickup runs, this is twice ScoreMultiplierLevel. For example, 2
	/// purchased initial multipliers give a level of 3 and a powered level of 6.
	/// </summary>
	[SerializeField] public float UpgradedScoreMultiplierLevel;
	private float ScoreMultiplierLevel = 1;

	[SerializeField] private float _guardNearMaxTimer = 3f;

	/// <summary>
	/// GuardMaxDistance is the gap behind the player used to place the guard on a continue or a
	/// fractured hole; GuardMaxDistanceToLose decides whether a side hit ends the run.
	/// </summary>
	[SerializeField] private float GuardMinDistance;
	[SerializeField] private float GuardMaxDistanceToLose;
	[SerializeField] private float GuardMaxDistance;
	/// <summary>
	/// Delay in seconds between the intro animations in setInitGame and the call to setPlay.
	/// </summary>
	[SerializeField] private float InitAnimationTime;
	
	[SerializeField] private SoundManager _sounds;
	[SerializeField] private MusicManager _music;



	/// <summary>
	/// Factor applied to the run's coins when a "setGameOver" rewarded ad pays out.
	/// </summary>
	[SerializeField] private int _rewardMultiplerCoins = 2;

	/// <summary>
	/// Coins collected in the current run only; computeScore adds them to the store's coin stock.
	/// </summary>
	private int _coinsCount;
	private float _magnetTimmer;
	private float _scoreMultiplierTimer;
	private float _score;
	/// <summary>
	/// Factor applied in addScore each step, switched by updateTimers between the base level and
	/// the powered level.
	/// </summary>
	private float _scoreMultiplier;
	/// <summary>
	/// Player z at the end of the previous step; addScore scores the difference. It must be reset
	/// whenever the player is moved directly, or the jump would be scored.
	/// </summary>
	private float _lastPlayerPositionZ;
	/// <summary>
	/// Starts at 1 and rises by 1 on each continue; getRubiesToContinue returns it, so continues
	/// cost 1, 2, 3 and so on.
	/// </summary>
	private int _runCount;
	private GameObject _player;
	private PlayerController _playerController;
	private GuardController _guardController;
	private GameObject _jaula;
	private CameraFollow _cameraController;
	private PrefabsList _prefabs;
	private ObjectSpawner _objectSpawner;
	private CoinPool _coinPool;
	private GuiTutorial _guiTutorial; 

	/// <summary>
	/// Set on a jetpack pickup so that updateTimers stops the power-up sound once the jetpack has
	/// finished.
	/// </summary>
	private bool _deActivateJetpackSoundWhenFinish; 

	/// <summary>
	/// Used only in the tutorial: a front hit sets it to 1 second, and moveBack runs while it stays
	/// positive.
	/// </summary>
	private float _moveBackTimmer;

	// materiales
	private MaterialsController _materialsController;


	/// <summary>
	/// Cached from Time.fixedDeltaTime, so the timers and moveBack only advance from FixedUpdate.
	/// </summary>
	private float _deltaTime;
	
	public static Game Instance 
	{
		get {return s_instance;}
	}
	
	private static Game s_instance = null;
	
	/// <summary>
	/// The first instance becomes the singleton; any later copy destroys its whole GameObject.
	/// </summary>
	private void Awake()
	{
		if (s_instance == null)
		{
			s_instance = this;
			
			if (_debug == false)
			{
				InitBxAds();
			}
		}
		else
		{
			Destroy(gameObject);
		}
	}

	private void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}

		// Runs for duplicates too, so a destroyed copy also unregisters itself from the ads
		// listener.
		BxAds.GetInstance().RemoveListener(this);
	}

	private void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			// Backgrounding during a run saves without a callback and opens the pause screen.
			if (GameState == eGameState.play)
			{ 
				Configuration.Instance.SaveSyncFacebook(null);

				setPause();
			}
		}
		else 
		{
			// resync language if changed
            BxAds.GetInstance().SetApplicationLanguage(BxAds.GetInstance().GetApplicationLanguaje());
		}
	}




	public float MaxRunSpeed
	{
		get { return _maxRunSpeed; }
	}

	public float JetPackSpeedFactor
	{
		get { return _jetPackSpeedFactor; }
	}

	public float MaxJetPackAcsendTime
	{
		get { return _maxJetPackAcsendTime; }
	}

	public float ScoreMultiplierLevelNoUpgraded
	{
		get { return ScoreMultiplierLevel; }
	}

	public float GuardNearMaxTimer 
	{
		get { return _guardNearMaxTimer; }
	}

	public MusicManager Music
	{
		get { return _music; }
		set { _music = value; }
	}

	public SoundManager Sounds
	{
		get { return _sounds; }
	}

	public GuardController GuardController
	{
		get { return _guardController; }
	}

	public bool NewRecord
	{
		get;
		set;
	}

	
	public bool SurpriseCollected
	{
		get;
		set;
	}

	public eSurpriseType SurpriseType
	{
		get;
		set;
	}
	
	public eGameState GameState
	{
		get;
		set;
	}

	private FacebookManager _facebookManager;
	public FacebookManager FacebookManager
	{
		get { return _facebookManager; }
	}

	public int getRewardMultiplerCoins
	{
		get { return _rewardMultiplerCoins; }
	}

	/// <summary>
	/// Order matters here: Init spawns from _prefabs and initializes _objectSpawner, so both must
	/// be found before it runs.
	/// </summary>
	private void Start()
	{
		_facebookManager = GameObject.Find("FacebookManager").GetComponent<FacebookManager>();

		Configuration.Instance.resetShowRewardDouleCoins();
		Configuration.Instance.resetShowFacebookShare();

		if (_debug == true)
		{
			InitBxAds();
		}
		
		_prefabs = GameObject.Find("PrefabsList").GetComponent<PrefabsList>();
		_objectSpawner = GameObject.Find("ObjectSpawner").GetComponent<ObjectSpawner>();
		
		Init();
		
		_music.setMenuMusic();

		_materialsController = GameObject.Find("MaterialsController").GetComponent<MaterialsController>();

		_materialsController.Init();
	}

	/// <summary>
	/// Resets the run's counters and rebuilds the player and guard. The cage is rebuilt only if it
	/// is gone. Init leaves GameState at wait and is called from Start, setRestart and
	/// LoadSceneIngame.
	/// </summary>
	public void Init()
	{
		GameState = eGameState.wait;

		_sounds = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		_music = GameObject.Find("SoundManager").GetComponent<MusicManager>();

		_coinsCount = 0;
		
		_score = 0;
		_lastPlayerPositionZ = 0;

		_magnetTimmer = 0f;

		_scoreMultiplier = ScoreMultiplierLevel;
		_scoreMultiplierTimer = 0f;
		
		_runCount = 1;
		
		NewRecord = false;
		SurpriseCollected = false;

		_loseTimer = 0;
		
		createPlayer();
		createGuard();
		createJaula();
		calRunSpeedFactor();
		
		_objectSpawner.Init();
		
		_coinPool = _objectSpawner.GetComponent<CoinPool>();
		
		_cameraController = GameObject.Find("Main Camera").GetComponent<CameraFollow>();
		_cameraController.Init();
		
		MissionManager.Instance.InitMissions();

		// Detached from its parent, the snow is moved only by UpdatePositionSnow.
		snow.parent = null;
	}

	private void InitBxAds()
	{
		// With no ads instance, onAdLoadClosed is called directly, so the main menu still appears.
		var bxAds = BxAds.GetInstance();

		if (bxAds != null)
		{
			bxAds.AddListener(this);
			
			bxAds.OnLoaded();

			bxAds.DailyRewardInit(true);
			
			bxAds.SetBannerPosition(1);
				
		}
		else
		{
			onAdLoadClosed();
		}
	}

	/// <summary>
	/// Time spent in the lose state; reset by Init and setPlay, and capped in effect at 5 seconds
	/// by lose.
	/// </summary>
	private float _loseTimer;

	/// <summary>
	/// States are checked in sequence rather than with else-if, so a state set by an earlier branch
	/// is handled in the same step. For example, lose sets showcontinuar, the continue check may
	/// then call setShowReward, and the showreward branch then runs within that one step.
	/// </summary>
	private void FixedUpdate()
	{
		_deltaTime = Time.fixedDeltaTime;


		if (GameState == eGameState.play)
		{
			play();
		}

		if (GameState == eGameState.tutorial)
		{
			playTutorial();
		}

		if (GameState == eGameState.lose)
		{
			lose();
		}

		if (GameState == eGameState.showcontinuar)
		{
			// A continue is offered if the player owns at least _runCount "keys" or a rewarded ad
			// is ready; otherwise the game goes straight to the rewards stage. Setting wait first
			// keeps the GUI from being rebuilt every step.
			if (MyStore.Instance.getProductCount("keys") >= getRubiesToContinue() 
			
			   || BxAds.GetInstance().IsRewardedAdAvailableToShow()
			   
			   )
			{
				GameState = eGameState.wait;
			
				changeGui("GuiContinue");
			}
			else
			{
				setShowReward();
			}
		}

		if (GameState == eGameState.showreward)
		{
			// Switching to wait at once makes computeScore run a single time per run. The next
			// screen follows 2 seconds later through Invoke.
			computeScore();
			
			GameState = eGameState.wait;

			if (SurpriseCollected || NewRecord)
			{
				Invoke("showRewards", 2f);
			}
			else
			{
				Invoke("showGameOver", 2f);
			}
		}

		if (GameState == eGameState.showgameover)
		{
			GameState = eGameState.wait;
			
			changeGui("GuiGameOver");
		}
		
		UpdatePositionSnow();
	}

	[SerializeField] private int heightSnowY = 20;

	[SerializeField] private Transform snow;
	
	/// <summary>
	/// Keeps the snow at height heightSnowY ahead of the player: 50 + BaseRunSpeed units ahead
	/// while running (65 with the default 15), and 10 units ahead during Wait or Init.
	/// </summary>
	private void UpdatePositionSnow()
	{
		Vector3 snowPos = _player.transform.position;
		
		if (_playerController.CharacterState != eCharacterState.Wait && _playerController.CharacterState != eCharacterState.Init)
		{
			snowPos.z = snowPos.z + 50.0f + BaseRunSpeed;
		}
		else
		{
			snowPos.z = snowPos.z + 10.0f;
		}
		snowPos.y = heightSnowY;
		
		snow.position = snowPos;
	}
	
	
	/// <summary>
	/// Player, guard and camera shift together, so the distances between them stay the same.
	/// </summary>
	private void moveBack()
	{
		// Player, guard and camera move back together, 30 units a second.
		float moveBackSpeed = 30f;
		
		_player.transform.position -= Vector3.forward * moveBackSpeed * _deltaTime;
		_guardController.transform.position -= Vector3.forward * moveBackSpeed * _deltaTime;
		_cameraController.transform.position -= Vector3.forward * moveBackSpeed * _deltaTime;
	}
	
	/// <summary>
	/// In the tutorial a front hit never ends the run. It uses up an active board, or else pushes
	/// the player back for 1 second. Side hits are ignored.
	/// </summary>
	private void playTutorial()
	{
		updateTimers();
		calRunSpeedFactor();
		
		if (_moveBackTimmer > 0)
		{
			// At a 0.02 s fixed step, 1 second is 50 steps of 0.6 units, which is 30 units back in
			// total.
			_moveBackTimmer -= _deltaTime;
			
			moveBack();
		}
		else
		{
			_moveBackTimmer = 0;
			
			if (_playerController.IsMovinBack)
			{
				_playerController.IsMovinBack = false;
			}
		}

		if (_playerController.FrontCollided)
		{
			if (_playerController.BoardTimer > 0f)
			{
				useBoard();
			}
			else
			{
				_moveBackTimmer = 1f;
				
				_playerController.IsMovinBack = true;
			}
		}
		else if (_playerController.SideCollided)
		{

		}

		addScore();
		
		_lastPlayerPositionZ = _player.transform.position.z;
	}
	
	/// <summary>
	/// The else-if chain handles at most one hit per step, with front hits first. An active board
	/// absorbs a front hit by being used up, and a side hit without being spent.
	/// </summary>
	private void play()
	{
		updateTimers();
		calRunSpeedFactor();
		
		if (_playerController.FrontCollided)
		{
			if (_playerController.BoardTimer > 0f)
			{
				useBoard();
			}
			else
			{
				setFrontCollided();
			}
		}
		else if (_playerController.SideCollided)
		{
			if (_playerController.BoardTimer > 0f)
			{
				// no hace nada
			}
			else
			{
				setSideCollided();
			}
		}
		else if (_playerController.InFracturedHole)
		{
			// A fractured hole is fatal only when the board timer is exactly 0. The flag is
			// cleared either way, so each hole is handled once.
			if (_playerController.BoardTimer == 0f)
			{
				setInFracturedHole();
			}

			_playerController.InFracturedHole = false;
		}
		else if (_playerController.InHole)
		{
			_playerController.InHole = false;
			
			// A plain hole clears objects within 20 units and flashes the camera instead of ending
			// the run.
			_objectSpawner.destroyAroundObjects(20);
			
			_cameraController.showDestello();
			
		}
		
		
		addScore();
		
		_lastPlayerPositionZ = _player.transform.position.z;
	}

	/// <summary>
	/// Score is forward travel since the last step times the multiplier. For example, 0.6 units at
	/// multiplier 3 adds 1.8. The total stays a float, and getScore truncates it.
	/// </summary>
	private void addScore()
	{
		float score = (_player.transform.position.z - _lastPlayerPositionZ) * _scoreMultiplier;

		// añadimos score segun la velocidad
		_score += score;

		MissionManager.Instance.AddScore(score);
	}
	
	/// <summary>
	/// Runs every step while in the lose state and reapplies the lose flags each time. The wait
	/// ends when the guard is within 0.01 units of a player at target z, or after 5 seconds. Until
	/// then, back-lane buses near the player are removed.
	/// </summary>
	private void lose()
	{
		if (_playerController.InFracturedHole)
		{
			_cameraController.GameStarted = false;
		}

		_playerController.setLose();
		
		_guardController.setLose();
		
		_magnetTimmer = 0f;
		
		_loseTimer += _deltaTime;
		
		var distanceToPlayer =  (_player.transform.position - _guardController.transform.position).magnitude;

		if ((distanceToPlayer < 0.01f && _playerController.InTargetPosZ()) //(the guard has reached the player OR)
		    || _loseTimer > 5f) // (more than 5 seconds passed) 
		{
			if (_loseTimer > 5)
            {
                Debug.Log("_loseTimer" + _loseTimer);
            }
			_playerController.Atrapado = true;
			
			GameState = eGameState.showcontinuar; //default
			
		}
		else
		{
			_objectSpawner.destroyBackLaneBus(_player.transform.position);
		}

		_materialsController.InGame = false;
	}

	private void updateTimers()
	{
		// The timer can end one step below zero (0.01 − 0.02 = −0.01). The next step clamps it to
		// 0 and turns the player's magnet off.
		if (_magnetTimmer > 0)
		{
			_magnetTimmer -= _deltaTime;
		}
		else
		{
			_magnetTimmer = 0f;
			if (_playerController.Magnet)
			{
				_playerController.Magnet = false;
			}
		}

		if (_scoreMultiplierTimer > 0f)
		{
			// The multiplier is reapplied every step, so whatever value another screen sets is
			// overwritten while the pickup is active.
			_scoreMultiplierTimer -= _deltaTime;

			// Held while it runs: the missions screen, opened as the pause menu, sets it back to the bought level.
			_scoreMultiplier = UpgradedScoreMultiplierLevel;
		}
		else
		{
			_scoreMultiplierTimer = 0f;

			_scoreMultiplier = ScoreMultiplierLevel;
		}

		// Stops the jetpack sound only after the timer hits 0 and the jump flag clears, and only
		// if this jetpack started it.
		if (_playerController.getJetPackTimer() == 0 && _playerController.JetpackJump == false) 
		{
			if (_deActivateJetpackSoundWhenFinish == true) 
			{
				_deActivateJetpackSoundWhenFinish = false;

				_sounds.stopPowerUp ();
			}
		}
	}

	private float _runSpeedFactor;

	/// <summary>
	/// The factor grows linearly with z as 1 + z × Common.cPositionFactor and is held at
	/// MaxRunSpeed / BaseRunSpeed once that limit is passed.
	/// </summary>
	private void calRunSpeedFactor()
	{
		_runSpeedFactor = 1 + _player.transform.position.z * Common.cPositionFactor;
		if (_runSpeedFactor * BaseRunSpeed > MaxRunSpeed)
		{
			_runSpeedFactor = MaxRunSpeed / BaseRunSpeed;
		}
	}

	public void createPlayer()
	{
		Destroy(_player);

		// The character prefab is chosen from the configured character type and spawned at the
		// origin.
		_player = (GameObject)Instantiate(_prefabs.getPlayer(Configuration.Instance.getCharacterType()), new Vector3(0f, 0f, 0f), Quaternion.identity);

		_playerController = _player.GetComponent<PlayerController>();

		setPlayerValues();
	}

	/// <summary>
	/// Copies tuning values into the player controller. It runs on creation and again on each fresh
	/// setPlay, so upgrades loaded by setInitGame reach the player.
	/// </summary>
	private void setPlayerValues()
	{
		_playerController.MaxShoesTimer = UpgradedMaxShoesTimer;
		_playerController.MaxJetpackJumpTimer = UpgradedMaxJetPackJumpTimer;
		_playerController.MaxBoardTimer = UpgradedMaxBoardTimer;
		_playerController.MaxJetpackJumpTimer = UpgradedMaxJetPackJumpTimer;
		_playerController.MaxPogoJumpTimer = MaxPogoJumpTimer;
		_playerController.MaxCrouchTimer = MaxCrouchTimer;
		_playerController.JumpHeight = JumpHeight;
		_playerController.PogoJumpHeight = PogoJumpHeight;
		_playerController.ShoesJumpHeight = ShoesJumpHeight;
		_playerController.JetpackJumpHeight = JetPackJumpHeight;
		_playerController.Gravity = Common.cGravity;
		_playerController.InAirDownSpeed = InAirDownSpeed;
		_playerController.BaseRunSpeed = BaseRunSpeed;
	}

	private void createGuard()
	{
		if (_guardController)
		{
			Destroy(_guardController.gameObject);
		}

		_guardController = ((GameObject)Instantiate(_prefabs.getGuard(), new Vector3(0f, 0f, 0f), Quaternion.identity)).GetComponent<GuardController>();
		// The new guard stays idle until setPlay is called on it.
		_guardController.GameStarted = false;
	}

	private void createJaula()
	{
		// A destroyed cage counts as missing here, so after setPlay destroys it the next Init
		// builds a new one.
		if (!_jaula)
		{
			_jaula = (GameObject)Instantiate(_prefabs.Jaula, new Vector3(0f, 0f, 0f), Quaternion.identity);
		}

		_jaula.animation.Play("intro-jaula");
	}

	/// <summary>
	/// Removes every Gui-tagged object before adding the new one; addGui stacks without removing.
	/// Both return the instance so callers can fetch its component.
	/// </summary>
	public GameObject changeGui(string pGui)
	{
		destroyGui();

		return (GameObject)Instantiate(_prefabs.getGui(pGui));
	}
	
	public GameObject addGui(string pGui)
	{
		return (GameObject)Instantiate(_prefabs.getGui(pGui));
	}

	public void destroyGui()
	{
		GameObject[] guiList = GameObject.FindGameObjectsWithTag("Gui");
		
		foreach (GameObject gui in guiList)
		{
			GuiFacebook guiFacebook = gui.GetComponent<GuiFacebook>();
			
			if (guiFacebook == null) 
			{
				Destroy(gui);
			} 
			else
			{
				// A Facebook panel that is still waiting is asked to destroy itself later rather
				// than being removed now.
				if (guiFacebook.IsWaiting())
				{
					guiFacebook.DestroyWhenUpdated();
				} 
				else
				{
					Destroy(gui);
				}
			}
		}
	}
	
	public void useBoard()
	{
		// Using the board spends all of its remaining time at once.
		_playerController.BoardTimer = 0f;
		
		_objectSpawner.destroyAroundObjects(20);
		
		_cameraController.showDestello();
	}

	/// <summary>
	/// A side hit loses the run only when the guard is less than GuardMaxDistanceToLose behind the
	/// player. Otherwise the guard is told about the hit, and the catch-up sound plays 1 second
	/// later.
	/// </summary>
	private void setSideCollided()
	{
		_guardController.PlayerCollided = true;

		float distance = _player.transform.position.z - _guardController.transform.position.z;

		if (distance < GuardMaxDistanceToLose)
		{
			setLose();

			setAnimationLose();
		}
		else
		{
			Invoke("playGorilaSound", 1.0f);
		}
		
		_sounds.PlayCharacterGolpe();

		if (_playerController.SideBusCollided)
		{
			MissionManager.Instance.AddSideBusCollision();
		}
		
	}

	private void playGorilaSound()
	{
		_sounds.PlayGorilaAlcanza();
	}

	private void setIngameMusic()
	{
		_music.setFadeInInGameMusic();
	}
	
	private void setLose()
	{
		GameState = eGameState.lose;
		
		destroyGui();

		// Music changes happen only when sound is enabled: music stops, the lose sound plays, and
		// in-game music fades back in 2 seconds later.
		if(Configuration.Instance.getSound())
		{
			_music.setEnabled(false);

			Invoke("setIngameMusic", 2.0f);

			_sounds.PlayLose();
		}
	}

	/// <summary>
	/// A front hit always loses the run. It cancels the magnet and tells the guard whether a moving
	/// bus caused it.
	/// </summary>
	private void setFrontCollided()
	{
		setLose();
		
		_magnetTimmer = 0;
		
		_playerController.Magnet = false;
		
		_guardController.PlayerCollided = true;
		
		setAnimationLose();
		
		_objectSpawner.destroyBackLaneBus(_player.transform.position);

		_guardController.FrontMovilBusCollided = _playerController.FrontMovilBusCollided;

		_sounds.PlayCharacterGolpe();
	}
	
	private void setInFracturedHole()
	{
		// The camera stops following. A guard close to the ground (y < 0.5) is dropped back by
		// GuardMaxDistance at y = 0, and the guard's InFracturedHole flag keeps this from
		// happening twice.
		_cameraController.GameStarted = false;
		
		if (!_guardController.InFracturedHole)
		{
			if (_guardController.transform.position.y < 0.5f)
			{
				_guardController.transform.position = new Vector3(_guardController.transform.position.x, 
				                                                  0f, 
				                                                  _guardController.transform.position.z - getGuardMaxDistance()); 
			}
		}


		_guardController.InFracturedHole = true;
	}
	
	public void setCollectableCollided(ePowerUpType pType, Vector3 pPos, GameObject collectable)
	{
		// Power-up types not listed here do nothing.
		switch (pType)
		{
			case ePowerUpType.coin : addCoin(); break;
			case ePowerUpType.shoes : setShoes(); break;
			case ePowerUpType.pogo : setPogo(pPos); break;
			case ePowerUpType.jetpack : setJetPackJump(); break;
			case ePowerUpType.magnet : setMagnet(); break;
			case ePowerUpType.scoremultiplier : setScoreMultiplier(); break;
			case ePowerUpType.surprisebox : setSurpriseBoxCollected(); break;
		}
	}

	private void setAnimationLose()
	{
		PlayerAnimator playerAnimator = _player.GetComponent<PlayerAnimator>();
		
		// The object named "Player9(Clone)" always gets the first lose animation. Other characters
		// get either one with equal odds, since Random.Range(0, 2) returns 0 or 1. The guard
		// copies the choice.
		if (_player.name.Equals("Player9(Clone)"))
		{
			playerAnimator.AnimationLose2 = false;
		}
		else
		{
			playerAnimator.AnimationLose2 = Random.Range(0, 2) == 0 ? true : false;
		}
		
		_guardController.AnimationLose2 = playerAnimator.AnimationLose2;
	}
	
	public void setCharacterSelection()
	{
		changeGui("GuiCharacterSelection");
	}
	
	public void setBoardSelection()
	{
		changeGui("GuiBoardSelection");
	}

	public void setStore()
	{
		changeGui("GuiStore");
	}
	
	public void setMainMenu()
	{
		MissionManager.Instance.ActivateGameMissions();

		// The configured initial screen can send the player to the store instead of the main menu.
		if (Configuration.Instance.InitialGui == eScene.store)
		{
			changeGui("GuiStore");
		}
		else
		{
			changeGui("GuiMainMenu");
		}
	}

	private void showRewards()
	{
		changeGui("GuiRewards");
	}

	private void showGameOver()
	{
		// Only sets the state; FixedUpdate builds the game-over screen on its next step.
		GameState = eGameState.showgameover;
	}
	
	/// <summary>
	/// Starts a run. Players who have not finished the tutorial get the tutorial GUI with the HUD
	/// on top. A pending countdown slows time to 0.15 while the countdown GUI shows.
	/// </summary>
	public void setPlay()
	{
		_loseTimer = 0;
		
		Destroy(_jaula);

		if (Configuration.Instance.getTutorialFinished())
		{
			if (_showGuiCountDown)
			{
				_showGuiCountDown = false;
				
				Time.timeScale = 0.15f;
				
				changeGui("GuiCountDown");
			}
			else
			{
				changeGui("GuiHud");
			}

			GameState = eGameState.play;
		}
		else 
		{
			_guiTutorial = changeGui("GuiTutorial").GetComponent<GuiTutorial>();
			
			addGui("GuiHud");
			
			GameState = eGameState.tutorial;
		}

		setPlayerValues();
		_playerController.setPlay(false);
		_guardController.setPlay();
		_cameraController.setPlay();
	}

	public void setPlay(bool fromPause)
	{
		// Restoring Common.cTimeScale first lets a run resume after setPause set time to 0; the
		// countdown branch may then lower it again.
		Time.timeScale = Common.cTimeScale; //trucoleta

		

		_loseTimer = 0;

		Destroy(_jaula);


		if (Configuration.Instance.getTutorialFinished())
		{
			if (_showGuiCountDown)
			{
				_showGuiCountDown = false;

				Time.timeScale = 0.15f; //trucoleta

				changeGui("GuiCountDown");
			}
			else
			{
				changeGui("GuiHud");
			}

			GameState = eGameState.play;
		}
		else 
		{
			_guiTutorial = changeGui("GuiTutorial").GetComponent<GuiTutorial>();
			
			addGui("GuiHud");

			GameState = eGameState.tutorial;
		}

		// Resuming from pause keeps the player, guard and camera as they were, restarts only the
		// player's motion and drops the gestures made on the pause screen.
		if (!fromPause)
		{
			setPlayerValues();
			_playerController.setPlay(false);
			_guardController.setPlay();
			_cameraController.setPlay();
		}
		else
		{
			// Resuming from pause leaves the player, guard and camera as they were and restarts
			// only the player's motion.
			_playerController.setPlay(true);
			cControls.Reset();
		}
	}

	/// <summary>
	/// Upgrades are loaded here, before setPlay copies them into the player. setPlay follows after
	/// InitAnimationTime, while the cage plays its start animation.
	/// </summary>
	public void setInitGame()
	{
		loadUpgradeLevels();

		BxAds.GetInstance().EnterGame();
		
		MissionManager.Instance.ActivateGameMissions();
		
		_music.setInGameMusic();
		
		destroyGui();
		
		_playerController.setInitGameAnimation();
		_cameraController.setInitGameAnimation();
		
		Invoke("setPlay", InitAnimationTime);
		
		_jaula.animation.Play("arranca-jaula");
	}

	/// <summary>
	/// Saves missions, shows the missions screen and freezes time with timeScale 0.
	/// </summary>
	public void setPause()
	{
		MissionManager.Instance.Save();

		changeGui("GuiMissions");
		
		Time.timeScale = 0f;
		
		GameState = eGameState.pause;
	}

	public void UpdateMultiplierLevel()
	{
		// Recomputes both multiplier levels from the store, for example after a purchase.
		ScoreMultiplierLevel = 1 + MyStore.Instance.getProductCount("initialscoremultiplier");
		
		_scoreMultiplier = ScoreMultiplierLevel;
		
		UpgradedScoreMultiplierLevel = ScoreMultiplierLevel * 2;
	}

	private void loadUpgradeLevels()
	{
		float upgradeStep = 5f; // seconds

		ScoreMultiplierLevel = 1 + MyStore.Instance.getProductCount("initialscoremultiplier");
		_scoreMultiplier = ScoreMultiplierLevel;
		
		// For example, a magnet base of 10 seconds with 2 upgrades becomes 10 + 5 × 2 = 20
		// seconds.
		UpgradedMaxShoesTimer = MaxShoesTimer + upgradeStep * MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.shoes).Quantity;
		UpgradedMaxMagnetTimer = MaxMagnetTimer + upgradeStep * MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.magnet).Quantity;
		UpgradedMaxJetPackJumpTimer = MaxJetPackJumpTimer + upgradeStep * MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.jetpack).Quantity;
		UpgradedMaxBoardTimer = MaxBoardTimer + upgradeStep * MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.board).Quantity;
		UpgradedMaxScoreMultiplierTimer = MaxScoreMultiplierTimer + upgradeStep * MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.scoremultiplier).Quantity;
		UpgradedScoreMultiplierLevel = ScoreMultiplierLevel * 2;
	}

	private void computeScore()
	{
		int bestScore = Configuration.Instance.getBestScore();

		// The float score is floored, and it counts as a new record only if it is strictly above
		// the stored best.
		int score = Mathf.FloorToInt(_score);

		if (score > bestScore)
		{
			NewRecord = true;
			
			Configuration.Instance.reportScore(score);
			
			_facebookManager.CheckUserScore(score);

			Configuration.Instance.resetShowFacebookShare();
		}
		
		Configuration.Instance.addGameRun();

		BxAds.GetInstance().GPGReportScore(Mathf.RoundToInt(score), "LEADERBOARD_ID");
		
		checkAchievements();
		
		// The run's coins reach the store stock here, after any changes made to _coinsCount before
		// this step.
		MyStore.Instance.FindCoin().Stock += _coinsCount;
		
		MyStore.Instance.Save();
		
		MissionManager.Instance.Save();
	}

	private void checkAchievements()
	{
		// Progress is counted in tens and floored. For example, z = 1234.5 gives 123, and 57 coins
		// give 5.
		int iMetros = (int) Mathf.Floor(_player.transform.position.z * 0.1f);
		
		int iCoins = (int) Mathf.Floor(_coinsCount * 0.1f);

		BxAds.GetInstance().GPUnlockIncrementalAchievement("ACHIEVEMENT_ID_1", iMetros);
		BxAds.GetInstance().GPUnlockIncrementalAchievement("ACHIEVEMENT_ID_2", iMetros);
		BxAds.GetInstance().GPUnlockIncrementalAchievement("ACHIEVEMENT_ID_3", iMetros);
		BxAds.GetInstance().GPUnlockIncrementalAchievement("ACHIEVEMENT_ID_4", iCoins);
		BxAds.GetInstance().GPUnlockIncrementalAchievement("ACHIEVEMENT_ID_5", iCoins);
	}
	
	public void setRestart()
	{
		_guardController.transform.position = _playerController.transform.position - Vector3.forward * GuardMaxDistance;
		
		Init();
		setInitGame();
	}

	/// <summary>
	/// Changes only the run's count; the store stock takes _coinsCount when computeScore runs.
	/// </summary>
	public void DoubleCoins()
	{
		_coinsCount *= 2;
	}
	
	public void SetContinue(bool pUseRuby)
	{
		// Paying spends getRubiesToContinue() "keys", records them for missions and saves. Without
		// payment the continue goes ahead directly.
		if (pUseRuby)
		{
			MissionManager.Instance.AddRuby(getRubiesToContinue());
			MyStore.Instance.useProduct("keys", getRubiesToContinue());
			MyStore.Instance.Save();
		}
		
		setContinue();
	}
	
	private void setContinue()
	{
		BxAds.GetInstance().EnterGame();
		
		_runCount++;
		
		_objectSpawner.destroyAroundObjects(20);
		
		Vector3 pos = _player.transform.position;
		// Snaps the player back to the start of the current spawner segment in the middle lane.
		// For example, z = 347 with Distance 50 gives 300.
		pos.z = Mathf.Floor(_player.transform.position.z / _objectSpawner.Distance) * _objectSpawner.Distance;
		pos.x = 0;
		
		Vector3 rayPos = pos + Vector3.up * 2;
		
		// A ray cast from 2 units above, reaching 3 units down, finds the ground; with no hit the
		// player is placed at y = 0.
		RaycastHit[] hits = Physics.RaycastAll(rayPos, Vector3.down, 3f);
		
		
		if (hits.Length > 0)
		{
			pos.y = hits[0].point.y;
		}
		else
		{
			pos.y = 0f;
		}
		
		_playerController.setPlayContinue();
		
		_player.transform.position = pos;
		// Resetting the last z stops the backward jump from being scored as negative travel.
		_lastPlayerPositionZ = pos.z;
		
		createGuard();
		
		_guardController.setPlay();
		
		_guardController.transform.position = _playerController.transform.position - Vector3.forward * GuardMaxDistance;
		
		// Makes the next setPlay show the countdown once before play resumes.
		_showGuiCountDown = true;
		
		setPlay(false);
		
	}

	public void QuitGame()
	{
		Debug.Log("QuitGame()");
		
		// The coroutine checks every 0.5 s until the save callback sets _saved, then calls the ads
		// exit.
		StartCoroutine(SaveCoroutine());

		changeGui("GuiSaving");
		
		Configuration.Instance.SaveSyncFacebook(SaveSyncFacebookCallBack);
	}

	IEnumerator SaveCoroutine()
	{
		while (!_saved)
		{
			yield return new WaitForSeconds(0.5f);
		}
		
		Debug.Log("OnExitGame()");
		
		BxAds.GetInstance().OnExitGame();
	}

	void SaveSyncFacebookCallBack(bool result)
	{
		_saved = true;
	}

	public void LoadSceneIngame()
	{
		Init();
		
		setMainMenu();
		
		_music.setMenuMusic();
	}

	public float getBaseRunSpeed()
	{
		return BaseRunSpeed;
	}
	
	public float getRunSpeedFactor()
	{
		return _runSpeedFactor;
	}
	
	public float getInAirDownSpeed()
	{
		return InAirDownSpeed;
	}
	
	public float getJumpHeight()
	{
		return JumpHeight;
	}
	
	public float getPogoJumpHeight()
	{
		return PogoJumpHeight;
	}
	
	public float getMaxPogoJumpTimer()
	{
		return MaxPogoJumpTimer;
	}
	
	public float getShoesJumpHeight()
	{
		return ShoesJumpHeight;
	}
	
	public float getMaxShoesTimer()
	{
		return UpgradedMaxShoesTimer;
	}

	public float getMaxBoardTimer()
	{
		return UpgradedMaxBoardTimer;
	}
	
	public float getJetPackJumpHeight()
	{
		return JetPackJumpHeight;
	}
	
	public float getMaxJetPackJumpTimer()
	{
		return UpgradedMaxJetPackJumpTimer;
	}
	
	public float getGuardMaxDistance()
	{
		return GuardMaxDistance;
	}
	
	public float getGuardMinDistance()
	{
		return GuardMinDistance;
	}
	
	public PrefabsList getPrefabsList()
	{
		return _prefabs;
	}
	
	public GameObject getPlayer()
	{
		return _player;
	}
	
	public PlayerController getPlayerController()
	{
		return _playerController;
	}
	
	public CoinPool getCoinPool()
	{
		return _coinPool;
	}
	
	public void setTutorialNextState(eTutorialState pState)
	{
		// With no tutorial GUI on screen, the game switches straight to normal play.
		if (_guiTutorial != null)
		{
			_guiTutorial.NextState(pState);
		}
		else
		{
			GameState = eGameState.play;
		}
	}
	
	public int getCoinsCount()
	{
		return _coinsCount;
	}

	public void ShowDestello()
	{
		_cameraController.showDestello();
	}

	public void addCoin()
	{
		_coinsCount++;

		_sounds.playCoin();

		_playerController.DestelloCoins ();

		MissionManager.Instance.AddCoin();
	}

	private void setMagnet()
	{
		// A new magnet resets its timer to full rather than adding to it.
		_magnetTimmer = UpgradedMaxMagnetTimer;
		
		_playerController.Magnet = true;

		_sounds.playPowerUp(ePowerUpType.magnet);
		
		MissionManager.Instance.AddMagnet();
	}

	private void setJetPackJump()
	{
		_playerController.JetpackJump = true;
		
		_objectSpawner.setSpawnJetPackCoins();

		_deActivateJetpackSoundWhenFinish = true;

		_sounds.playPowerUp(ePowerUpType.jetpack);
	}

	private void setSurpriseBoxCollected()
	{
		SurpriseCollected = true;

		// The surprise's content is fixed at pickup, so the rewards screen can show it later.
		SurpriseType = new SurpriseManager().CalcSurprise();

		_sounds.playPowerUp(ePowerUpType.surprisebox);

		MissionManager.Instance.AddSurpriseBox();
	}
	
	private void setPogo(Vector3 pPos)
	{
		// A pogo pickup is ignored while the jetpack timer is not zero.
		if (_playerController.getJetPackTimer() == 0f)
		{
			_playerController.PogoJump = true;
			
			// Pogo coins spawn at the pickup's x and the player's y and z.
			_objectSpawner.setSpawnPogoCoins(new Vector3(pPos.x, _player.transform.position.y, _player.transform.position.z));

			_sounds.playPowerUp(ePowerUpType.pogo);

			MissionManager.Instance.AddPogo();
		}
	}

	private void setShoes()
	{
		// Shoes reset to full duration rather than stacking.
		_playerController.ShoesTimer = UpgradedMaxShoesTimer;
		
		_sounds.playPowerUp(ePowerUpType.shoes);
		                                                                  
		MissionManager.Instance.AddShoes();
	}

	private void setScoreMultiplier()
	{
		// Multiplier time adds up. For example, two 10-second pickups give 20 seconds.
		_scoreMultiplierTimer += UpgradedMaxScoreMultiplierTimer;
		
		_scoreMultiplier = UpgradedScoreMultiplierLevel;

		_sounds.playPowerUp(ePowerUpType.scoremultiplier);

		MissionManager.Instance.AddMultiplier();
	}

	public void destroyMovilBus(float pPosZ)
	{
		_objectSpawner.destroyMovilBus(pPosZ);
	}
	
	public void destroyObjects(int pDistance)
	{
		_objectSpawner.destroyAroundObjects(pDistance);
	}

	public void destroyObjects(int pDistance, bool pDestroyMonoriel)
	{
		_objectSpawner.destroyAroundObjects(pDistance, pDestroyMonoriel);
	}

	public GameObject getObstaclesRoot()
	{
		return _objectSpawner.ObstaclesRoot;
	}

	/// <summary>
	/// True only while the magnet timer is positive.
	/// </summary>
	public bool getMagnet()
	{
		return _magnetTimmer > 0f;
	}

	public float getMagnetTimer()
	{
		return _magnetTimmer;
	}

	public float getBoardTimer()
	{
		return _playerController.BoardTimer;
	}

	public float getScoreMultiplier()
	{
		return _scoreMultiplier;
	}

	public float getScoreMultiplierTimer()
	{
		return _scoreMultiplierTimer;
	}

	public float getJetPackTimer()
	{
		return _playerController.getJetPackTimer();
	}
	
	public float getShoesTimer()
	{
		return _playerController.ShoesTimer;
	}
	
	public int getScore()
	{
		return (int)_score;
	}
	
	public int getRubiesToContinue()
	{
		return _runCount;
	}
	
	public bool getExisteSurpriseBox()
	{
		return _objectSpawner.getExisteSurpriseBox();
	}

	public Transform getPowerUpsRoot()
	{
		return _objectSpawner.getPowerUpsRoot();
	}

	#region BxAdsListener overrides

	// override
	public void onAdLoadClosed()
	{
		// This can run from Awake, through InitBxAds, before Start has found the prefab list, so
		// it finds the list itself. The main menu follows 2.4 seconds later.
		if (!_prefabs)
		{
			_prefabs = GameObject.Find("PrefabsList").GetComponent<PrefabsList>();
		}
		
		Invoke("setMainMenu", 2.4f);
		
	}

	// override
	public void onAdWinClosed()
	{
		// empty implementation
	}

	// override
	public void onAdLoseClosed()
	{
        // Shows the game-over buttons only if that screen currently exists.
        GuiGameOver guiGameOver = FindObjectOfType<GuiGameOver>() as GuiGameOver;
        if (guiGameOver != null)
        {
            guiGameOver.ShowButtons();
        }
	}

	// override
	public void onAdExitClosed()
	{
		Application.Quit();
	}

	/// <summary>
	/// Last reward value read from the ads library in onAdRewardedClosed.
	/// </summary>
	private int AdReward;
	public int getAdReward
	{
		get {return AdReward;}
	}

	/// <summary>
	/// Which action the current rewarded ad is for. It is cleared after one of the three known
	/// actions is handled; any other value is left in place.
	/// </summary>
	private string _rewardedAdNextGui;
	
	/// <summary>
	/// Only a reward of 1 grants the action. For a continue, any other value moves on to the
	/// rewards stage.
	/// </summary>
	public void onAdRewardedClosed()
	{
		int adReward = BxAds.GetInstance().GetAdReward();
		AdReward = adReward;

		switch (_rewardedAdNextGui)
		{
			case "setContinue":
				if (adReward == 1)
				{
					setContinue();
				}
				else
				{
					setShowReward();
				}
				_rewardedAdNextGui = string.Empty;
				break;
			case "setGameOver":
				if (adReward == 1)
				{
					addGui("GuiDoubleCoins");

					// double coins
					MyStore.Instance.FindCoin().Stock -= _coinsCount;
					MyStore.Instance.FindCoin().Stock += _coinsCount * _rewardMultiplerCoins;
					MyStore.Instance.Save();

				}
				_rewardedAdNextGui = string.Empty;
				break;
			case "GuiFreeCoins":
				if (adReward == 1)
				{
					GuiFreeCoins guiFreeCoins = addGui("GuiFreeCoins").GetComponent<GuiFreeCoins>();
					guiFreeCoins.RewardCoinsQuantity = Common.cFreeCoinsVideo;
				}
				_rewardedAdNextGui = string.Empty;
				break;
		}
	}
    
    /// <summary>
    /// Maps the action to the label sent with the ad and records the action for onAdRewardedClosed.
    /// The reward is set to 1 before the ad shows.
    /// </summary>
    public void ShowRewardedAd(string nextGui)
    {
        string areYouPlaying = string.Empty;

        switch (nextGui)
        {
            case "setContinue":
                areYouPlaying = "Revive";
                break;
            case "setGameOver":
                areYouPlaying = "Coins x2";
                break;
            case "GuiFreeCoins":
                areYouPlaying = "Free coins";
                break;
        }

        _rewardedAdNextGui = nextGui;
        BxAds.GetInstance().SetAdReward(1);
        BxAds.GetInstance().ShowRewardedAd(areYouPlaying);
    }

	#endregion

	private bool _showGuiCountDown;

	private bool _saved = false;

	public void setShowReward()
	{
		// Only sets the state; FixedUpdate computes the score on its next step.
		Instance.GameState = eGameState.showreward;
	}

	/// <summary>
	/// Wraps text at word boundaries into lines of about pDivisor characters; text no longer than
	/// pDivisor is returned unchanged. A word stays on the current line while the built text's
	/// length, newlines included, plus the word's length is under pDivisor times the line count;
	/// otherwise it starts a new line.
	/// </summary>
	public string DividirTexto(string _pal, int pDivisor)
	{
		
		string _lineas = string.Empty;
	
		if(_pal.Length > pDivisor)
		{
			float _texlong = _pal.Length / pDivisor;
			int _anterior = 0; 
			string[] _palabras = _pal.Split(' ');
			
			int  paso = 1;
			foreach(string palabra in _palabras)
			{
				_anterior = _lineas.Length;
				_anterior += palabra.Length;
				
				// With divisor 8, "one two three" becomes "one two" (3 + 3 = 6 < 8), then "three"
				// gives 7 + 5 = 12 ≥ 8, so the result is "one two\nthree".
				if(_anterior < (pDivisor*paso))
				{
					if(_lineas == string.Empty)
						_lineas = palabra;
					else
						_lineas =_lineas + " " + palabra;
				}
				else
				{
					if(paso > 0)
						_lineas = _lineas + "\n"+ palabra;
					
					paso++;
				}
			}
		_pal = _lineas;

		}
	
		return _pal;
	}

	private static Dictionary<string, int> ct;
	private static Dictionary<string, int> cu;
}
