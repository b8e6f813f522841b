/*
 * Builds an endless track ahead of the player and lays out coin trails for two airborne modes.
 * Init picks one of four street sequences at random, rebuilds the root objects that parent
 * streets, obstacles and power-ups, and places the first street. Update then keeps the spawn point
 * one _distance step ahead of the player, spawning the next street each time the player passes it
 * and culling pieces left far behind. The jetpack and pogo trails are started by their public
 * setters and then advanced one step per frame from Update. Both trails share _pogoCoinsPosition
 * and _jetPackCoinsCount, so starting either resets the other's progress.
 */
using UnityEngine;
using System.Collections;


public class ObjectSpawner : MonoBehaviour {
		
	/// <summary>
	/// Switches both Init and Update from prefab streets to the tagged scene templates that
	/// spawnStreetsDebug clones.
	/// </summary>
	[SerializeField] private bool _debug;
	/// <summary>
	/// Z step between consecutive street pieces. The spawn point advances by this amount, and
	/// culling removes pieces more than _distance + 20 behind the player.
	/// </summary>
	[SerializeField] private int _distance;
	
	/// <summary>
	/// Scene roots that parent spawned objects. Each Init destroys and recreates the streets,
	/// obstacles and power-ups roots, while the coins root is created once and then reused.
	/// </summary>
	private GameObject _coins, _streets, _powerUps, _obstacles;
	
	private Transform _player;
	private PrefabsList _prefabs;
	
	/// <summary>
	/// Ordered StreetCycle entries, each a street type with a repeat count, filled by one of the
	/// Ciclo methods and walked by spawnStreets using _streetIndex and _streetCant.
	/// </summary>
	private ArrayList _streetCycle = new ArrayList();
	
	/// <summary>
	/// Fixed simulated time step for the pogo arc: each frame advances the trajectory by 0.1
	/// regardless of real frame time.
	/// </summary>
	private float _avanceDelta = 0.10f;
	
	/// <summary>
	/// Forward speed of the current trail, set by whichever setter ran last; only the jetpack
	/// setter includes the jetpack speed factor.
	/// </summary>
	private float _forwardSpeed;
	
	private bool _spawnJetPackCoins = false;
	private int _jetPackCoinsCount = 0;
	private int _jetPackCoinsLane = 0;
	private int _jetPackCoinsLastLane = 0;
	/// <summary>
	/// Z spacing between jetpack coins, also the divisor that gives _maxCoins.
	/// </summary>
	private float _coinInterval = 4.0f;
	/// <summary>
	/// The jetpack trail changes lane once every this many coins.
	/// </summary>
	private int _coinsToChangeLane = 15;
	private int _coinsCountToChangeLane = 0;
	private int _maxCoins;
	
	private bool _spawnPogoCoins = false;
	/// <summary>
	/// Vertical speed of the simulated pogo jump; the cursor below marks where the next coin goes
	/// and is shared with the jetpack trail.
	/// </summary>
	private float _verticalSpeedPogoJump;
	private Vector3 _pogoCoinsPosition;
	
	private bool _spawnCoins;
	private int _coinsCount;
	
	/// <summary>
	/// Current entry in _streetCycle and how many of its streets have been spawned. Init zeroes
	/// both so that the first spawnStreets call starts entry 0.
	/// </summary>
	private int _streetIndex = 0;
	private int _streetCant = 0;
	
	/// <summary>
	/// Debug templates, looked up once and kept across Inits.
	/// </summary>
	private GameObject _streetTest, _moduloTest;
	
	public int Distance {
		get { return _distance; }	
	}

	public GameObject Coins {
		get { return _coins; }	
	}

	public GameObject ObstaclesRoot {
		get { return _obstacles; }	
	}
	
	/// <summary>
	/// Resets the spawner for a new run. Update and the cull methods iterate over the roots created
	/// here, so Init has to run before them.
	/// </summary>
	public void Init()
	{
		// Picks a fresh street sequence before anything is spawned, so spawnStreetInicial and
		// later spawnStreets calls read the new list.
		generateCycles();
		
		// The coin root is only created once and is not destroyed here, unlike the three roots
		// below.
		if(_coins == null)
		{
			_coins = new GameObject();
			_coins.name = "Coins";
		}
		
		GetComponent<CoinPool>().Init();
		
		// Destroying the old root also removes every power-up of the previous run, because those
		// are its children.
		if(_powerUps != null)
		{
			Destroy(_powerUps);	
		}
		_powerUps = new GameObject();
		_powerUps.name = "PowerUps";
		
		if(_streets != null)
		{
			Destroy(_streets);	
		}
		_streets = new GameObject();
		_streets.name = "Streets";
		
		if(_obstacles != null)
		{
			Destroy(_obstacles);	
		}
		_obstacles = new GameObject();
		_obstacles.name = "Obstacles";
		
		_spawnJetPackCoins = false;
		_spawnPogoCoins = false;
		
		_jetPackCoinsCount = 0;
		
		// The spawn point returns to the origin; Update pushes it forward by _distance whenever
		// the player passes it.
		transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		
		_streetIndex = 0;
		_streetCant = 0;
		
		_player = Game.Instance.getPlayer().transform;
		_prefabs = Game.Instance.getPrefabsList();
		
		if(!_debug)
		{
			spawnStreetInicial();
		}
		else
		{
			// Debug mode needs objects tagged "Street" and "Complejo" in the scene. They are
			// found on the first Init, hidden and used as templates.
			if(!_streetTest)
			{
				_streetTest = GameObject.FindWithTag("Street");
				_moduloTest = GameObject.FindWithTag("Complejo");
			}
			
			_streetTest.SetActive(false);
			_moduloTest.SetActive(false);
				
			spawnStreetsDebug();
		}
	}

	void Start () {
	
	}

	/// <summary>
	/// Each frame, moves the spawn point forward and places a street once the player has passed it,
	/// then advances any active coin trail by one step.
	/// </summary>
	void Update () {
	
		// Until a player exists, the frame only retries the lookup and does nothing else.
		if(!_player) 
		{					
			_player = Game.Instance.getPlayer().transform;
			return;
		}
		
		// The spawn point moves by only one _distance per frame. If the player is several steps
		// past it, catching up takes several frames, with one street placed each frame.
		if(transform.position.z < _player.position.z) 
		{
			transform.position = new Vector3(0.0f, 0.0f, transform.position.z + _distance);
			// Culling starts only once the player is beyond z 360.
			if(_player.position.z > 360)
			{
				destroyBackObjects();
			}
			
			if(!_debug)
			{
				spawnStreets();
			}
			else
			{
				spawnStreetsDebug();
			}
		}
		
		if(_spawnJetPackCoins)
		{
			spawnJetPackCoins();
		}
		
		if(_spawnPogoCoins)
		{
			spawnPogoCoins();
		}
	}

	/// <summary>
	/// Destroys every street, obstacle and power-up child lying more than _distance + 20 behind the
	/// player. For example, with _distance 60 and the player at z 500, anything below z 420 goes.
	/// Destroy takes effect after the current frame's update, so destroying children while
	/// iterating over the parent's transform does not disturb the loop.
	/// </summary>
	private void destroyBackObjects()
	{
		float distancePlayerTarget = 0;
		foreach (Transform t in _streets.transform) 
		{
			distancePlayerTarget = _player.position.z - t.position.z;
			if(distancePlayerTarget > (_distance + 20))
			{
				Destroy(t.gameObject);
			}
		}
		
		foreach (Transform t in _obstacles.transform) 
		{
			distancePlayerTarget = _player.position.z - t.position.z;
			if(distancePlayerTarget > (_distance + 20))
			{
				Destroy(t.gameObject);
			}
		}
		
		foreach (Transform t in _powerUps.transform) 
		{
			distancePlayerTarget = _player.position.z - t.position.z;
			if(distancePlayerTarget > (_distance + 20))
			{
				Destroy(t.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Same as the two-argument form, with monorails also destroyed.
	/// </summary>
	public void destroyAroundObjects(int pDistance)
	{
		destroyAroundObjects(pDistance, true);	
	}
	
	/// <summary>
	/// Clears hazards whose z is below the player's z plus pDistance, which covers everything
	/// behind the player as well as the stretch just ahead. Each object is deactivated before
	/// Destroy so it disappears and stops colliding at once, instead of at the end of the frame.
	/// </summary>
	public void destroyAroundObjects(int pDistance, bool pDestroyMonoriel)
	{
		float playerPositionZ = _player.transform.position.z;
		float obstaclePositionZ;
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("Obstacle"))
		{
			obstaclePositionZ = g.transform.position.z;
			if(obstaclePositionZ < playerPositionZ + pDistance)
			{
				if((g.tag != "FracturedTrigger") && (g.tag != "HoleTrigger"))
				{
					// Objects named Monoriel are kept unless pDestroyMonoriel is true.
					if(g.name == "Monoriel")
					{
						if(pDestroyMonoriel)
						{
							g.SetActive(false);
							Destroy(g);
						}
					}
					else
					{
						g.SetActive(false);
						Destroy(g);
					}
				}
			}
		}
		
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("Bus"))
		{
			obstaclePositionZ = g.transform.position.z;
			// A bus with positive Velocity is removed wherever it is, not only when it is inside
			// the range.
			if(obstaclePositionZ < playerPositionZ + pDistance ||
				g.GetComponent<BusController>().Velocity > 0 )
			{
				g.SetActive(false);
				Destroy(g);
			}
		}
		
		foreach (Transform t in _powerUps.transform) 
		{
			obstaclePositionZ = t.position.z;
			if(obstaclePositionZ < playerPositionZ + pDistance)
			{
				t.gameObject.SetActive(false);
				Destroy(t.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Removes moving buses (Velocity above zero) that are ahead of pPosZ; stationary buses and
	/// those behind are left alone.
	/// </summary>
	public void destroyMovilBus(float pPosZ)
	{
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("Bus"))
		{
			if(g.GetComponent<BusController>().Velocity > 0)
			{
				if(g.transform.position.z > pPosZ)
				{
					g.SetActive(false);
					Destroy(g);
				}
			}
		}
	}
	
	/// <summary>
	/// Removes buses in the same lane as pPos, meaning their x is within 1 unit, that lie behind
	/// pPos on z.
	/// </summary>
	public void destroyBackLaneBus(Vector3 pPos)
	{
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("Bus"))
		{
			if(Mathf.Abs(g.transform.position.x - pPos.x) < 1)
			{
				if(g.transform.position.z < pPos.z)
				{
					g.SetActive(false);
					Destroy(g);
				}
			}
		}
	}
	
	/// <summary>
	/// Chooses the next jetpack lane from the last one. From an outer lane (-1 or 1) it returns the
	/// centre, 0. From the centre it rerolls Random.Range(-1, 2), whose upper bound is exclusive,
	/// until it gets -1 or 1, so the trail never jumps straight from one side to the other.
	/// </summary>
	private int calLane(int lastlane)
	{
		int lane = 0;
		if(lastlane == -1 || lastlane == 1)
		{
			lane = 0;	
		}
		else 
		{
			while(lane == 0)
			{
				lane = Random.Range(-1, 2);	
			}
		}
		return lane;
	}
	
	/// <summary>
	/// Places one jetpack coin per call, stepping the shared cursor _coinInterval forward each
	/// time. The first coin takes a random lane. Every _coinsToChangeLane coins the lane changes
	/// through calLane, and that coin sits halfway between the old and new lanes; all other coins
	/// sit on the current lane.
	/// </summary>
	private void spawnJetPackCoins()
	{
		_pogoCoinsPosition += new Vector3(0, 0, _coinInterval);
		if(_jetPackCoinsCount == 0)
		{
			_jetPackCoinsLane = Random.Range(-1, 2);
			_jetPackCoinsLastLane = _jetPackCoinsLane;
			_pogoCoinsPosition.x = _jetPackCoinsLane*Common.cLaneWidth;
		}
		else if(_coinsCountToChangeLane == _coinsToChangeLane)
		{
			// The counter is reset here and incremented to 1 below, so with a value of 15 the lane
			// changes fall on coins 15, 30, 45 and so on, counting from 0.
			_coinsCountToChangeLane = 0;
			_jetPackCoinsLane = calLane(_jetPackCoinsLastLane);
			// Halfway x for the transition coin: going from lane 0 to lane 1 gives 0.5 *
			// cLaneWidth.
			_pogoCoinsPosition.x = Mathf.Lerp(_jetPackCoinsLane, _jetPackCoinsLastLane, 0.5f)*Common.cLaneWidth;
			_jetPackCoinsLastLane = _jetPackCoinsLane;
		}
		else
		{
			_pogoCoinsPosition.x = _jetPackCoinsLane*Common.cLaneWidth;	
		}
			
		GameObject coin = Game.Instance.getCoinPool().getCoin();
		coin.transform.position = _pogoCoinsPosition;
		coin.transform.parent = _coins.transform;
		
		_jetPackCoinsCount ++;
		_coinsCountToChangeLane ++;
		
		// At one coin per frame, the whole trail is laid out within _maxCoins frames.
		if(_jetPackCoinsCount == _maxCoins)
		{
			_spawnJetPackCoins = false;
		}
	}
	
	/// <summary>
	/// Starts a jetpack trail. The first coin goes as far ahead of the player as the jetpack
	/// travels during its ascent (ascent time times forward speed). _maxCoins is the number of
	/// _coinInterval gaps that fit into the distance flown during the jump timer: a timer of 10 and
	/// a speed of 20 give floor(200 / 4) = 50 coins.
	/// </summary>
	public void setSpawnJetPackCoins()
	{
		_pogoCoinsPosition = (_player.position + Vector3.forward*Game.Instance.MaxJetPackAcsendTime*Game.Instance.getRunSpeedFactor()*Game.Instance.getBaseRunSpeed()*Game.Instance.JetPackSpeedFactor) + Vector3.up;
		
		// The cursor's height is set to the jetpack flight height.
		_pogoCoinsPosition.y = Game.Instance.getJetPackJumpHeight();
		_spawnJetPackCoins = true;
		_jetPackCoinsCount = 0;
		_jetPackCoinsLane = 0;
		_jetPackCoinsLastLane = 0;
		_coinsCountToChangeLane = 0;
		
		_forwardSpeed = Game.Instance.getBaseRunSpeed()*Game.Instance.getRunSpeedFactor()*Game.Instance.JetPackSpeedFactor;
		_maxCoins = (int)Mathf.Floor((Game.Instance.getMaxJetPackJumpTimer()*_forwardSpeed)/_coinInterval);
	}
	
	/// <summary>
	/// Steps a simulated pogo jump by _avanceDelta each frame and drops coins along the arc. While
	/// the vertical speed is between -5 and 5, a fixed deceleration of 18 replaces Common.cGravity.
	/// Once the speed is below 10, covering the top of the arc and the whole descent, a row of
	/// three coins spans the lanes; before that, a single coin follows the launch lane.
	/// </summary>
	private void spawnPogoCoins()
	{
		GameObject coin;
		int pogoCoins = 14;
		if(_verticalSpeedPogoJump < 5 && _verticalSpeedPogoJump > -5)
		{
			// Example: a speed of 3 becomes 3 - 18 * 0.1 = 1.2.
			_verticalSpeedPogoJump -= 18*_avanceDelta;
		}
		else
		{
			_verticalSpeedPogoJump -= Common.cGravity*_avanceDelta;
		}
		
		_pogoCoinsPosition += new Vector3(0.0f, _verticalSpeedPogoJump*_avanceDelta , _forwardSpeed*_avanceDelta);
		
		if(_verticalSpeedPogoJump < 10)
		{
			// The three-coin row is centred on x 0, not on the launch lane.
			Vector3 pogoMidPosition = _pogoCoinsPosition;
			pogoMidPosition.x = 0;
			coin = Game.Instance.getCoinPool().getCoin();
			coin.transform.position =  pogoMidPosition + Vector3.left*Common.cLaneWidth;
			coin.transform.parent = _coins.transform;
			
			coin = Game.Instance.getCoinPool().getCoin();
			coin.transform.position =  pogoMidPosition + Vector3.right*Common.cLaneWidth;
			coin.transform.parent = _coins.transform;
			
			coin = Game.Instance.getCoinPool().getCoin();
			coin.transform.position =  pogoMidPosition;
			coin.transform.parent = _coins.transform;
		}
		else
		{
			coin = Game.Instance.getCoinPool().getCoin();
			coin.transform.position =  _pogoCoinsPosition;
			coin.transform.parent = _coins.transform;
		}
		
		_jetPackCoinsCount ++;
		
		// The counter is incremented before this test, so 15 steps are spawned before the trail
		// stops.
		if(_jetPackCoinsCount > pogoCoins)
		{
			_spawnPogoCoins = false;
						
			// The power-up is placed one more step ahead with double the vertical step. Its x is
			// zeroed, and a random lane offset of -1, 0 or 1 times cLaneWidth is added when it is
			// instantiated.
			_pogoCoinsPosition += new Vector3(0.0f, _verticalSpeedPogoJump*_avanceDelta*2.0f , _forwardSpeed*_avanceDelta);
			float lane = Common.cLaneWidth * Random.Range(-1, 2);
			_pogoCoinsPosition.x = 0;
			
			GameObject scoreMult = (GameObject)Instantiate(_prefabs.getPowerUp(ePowerUpType.scoremultiplier), _pogoCoinsPosition + Vector3.right*lane, Quaternion.identity);
			scoreMult.transform.parent = Game.Instance.getPowerUpsRoot();
			
		}
	}
	
	/// <summary>
	/// Starts a pogo trail from pPogoPosition. The launch speed sqrt(2 * h * g) is the speed that
	/// reaches height h under gravity g; for example, h 5 and g 40 give sqrt(400) = 20. The start x
	/// snaps to the nearest lane: below -cLaneWidth/2 goes left, above cLaneWidth/2 goes right, and
	/// anything else goes to the centre.
	/// </summary>
	public void setSpawnPogoCoins(Vector3 pPogoPosition)
	{
		_spawnPogoCoins = true;
		_jetPackCoinsCount = 0;
		_verticalSpeedPogoJump = Mathf.Sqrt(2*Game.Instance.getPogoJumpHeight()*Common.cGravity);
		_pogoCoinsPosition = pPogoPosition + Vector3.up;
		if(_pogoCoinsPosition.x < -Common.cLaneWidth / 2)
		{
			_pogoCoinsPosition.x = -Common.cLaneWidth;
		}
		else if(_pogoCoinsPosition.x > Common.cLaneWidth / 2){
			_pogoCoinsPosition.x = Common.cLaneWidth;
		}
		else{
			_pogoCoinsPosition.x = 0;
		}

		
		// There is no jetpack factor here, so pogo coins advance at the normal run speed.
		_forwardSpeed = Game.Instance.getBaseRunSpeed()*Game.Instance.getRunSpeedFactor();
	}
	
	/// <summary>
	/// Places the first street at the origin. If the tutorial is not finished, the tutorial street
	/// is used instead and the spawn point moves one extra _distance, so the first regular street
	/// comes one step later.
	/// </summary>
	private void spawnStreetInicial()
	{
		GameObject street;
		
		if(Configuration.Instance.getTutorialFinished())
		{
			street = (GameObject)Instantiate(_prefabs.getStreet(eStreetType.cityFirst), Vector3.zero, Quaternion.identity);
		}
		else
		{
			street = (GameObject)Instantiate(_prefabs.getStreet(eStreetType.tutorial), Vector3.zero, Quaternion.identity);
			transform.position = new Vector3(0, 0, transform.position.z + _distance);
		}
		
		street.transform.parent = _streets.transform;
		
	}
	
	
	/// <summary>
	/// Walks _streetCycle. _streetCant counts the streets placed for the current entry, and once it
	/// exceeds that entry's Cantidad the next entry starts, wrapping to the first after the last.
	/// With Ciclo1, calls one and two give city, call three gives tunnel and call four gives
	/// subwayStreetFirst.
	/// </summary>
	private void spawnStreets()
	{		
		
		_streetCant ++;
		
		if(_streetCant > ((StreetCycle)_streetCycle[_streetIndex]).Cantidad)
		{
			_streetCant = 1;
			_streetIndex ++;
			if(_streetIndex >= _streetCycle.Count)
			{
				_streetIndex = 0;	
			}
		}
		
		GameObject street = null;
		
		street = (GameObject)Instantiate(_prefabs.getStreet(((StreetCycle)_streetCycle[_streetIndex]).Street) , transform.position, Quaternion.identity);
		street.transform.parent = _streets.transform;
	}
	
	/// <summary>
	/// Returns true if any child of the power-up root is a surprise box.
	/// </summary>
	public bool getExisteSurpriseBox()
	{
		foreach (Transform t in _powerUps.transform) 
		{	
			if(t.gameObject.GetComponent<PowerUpController>().PowerUpType == ePowerUpType.surprisebox)
			{
				return true;
			}
		}
		return false;
	}

	public Transform getPowerUpsRoot()
	{
		return _powerUps.transform;
	}
	
	/// <summary>
	/// Clones both debug templates at the spawn point. Init deactivated the templates, so the
	/// clones start inactive and are switched on here after setup.
	/// </summary>
	private void spawnStreetsDebug()
	{
		GameObject street = null;
		
		street = (GameObject)Instantiate(_streetTest , transform.position, Quaternion.identity);
		street.transform.parent = _streets.transform;
		
		// Set while the clone is still inactive, so the flag is in place before the street's
		// Awake, OnEnable and Start run.
		street.GetComponent<StreetController>().DontSpawnObjects = true;
		
		street.SetActive(true);
		
		street = (GameObject)Instantiate(_moduloTest , transform.position, Quaternion.identity);
		street.transform.parent = _streets.transform;
		
		street.SetActive(true);
		
		// During a jetpack jump, moving buses beyond the new spawn point are removed through Game.
		if(Game.Instance.getPlayerController().CharacterState == eCharacterState.JetPackJumping)
		{
			Game.Instance.destroyMovilBus(transform.position.z);
		}
	}
	
	/// <summary>
	/// Clears the list first so that a restart does not append to the old sequence. Random.Range
	/// with integers excludes the upper bound, so it picks 1 to 4, one value per Ciclo method.
	/// </summary>
	private void generateCycles()
	{
		_streetCycle.Clear();
		
		switch(Random.Range(1, 5))
		{
			case 1:	Ciclo1();		break;
			case 2:	Ciclo2();		break;
			case 3:	Ciclo3();		break;
			case 4:	Ciclo4();		break;
		}
	}

	/// <summary>
	/// Each entry is a street type with the number of times it is spawned in a row; multi-piece
	/// sets are listed in First, Middle, Last order.
	/// </summary>
	private void Ciclo1()
	{
		_streetCycle.Add(new StreetCycle(eStreetType.city, 2));
		_streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.subwayStreetFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subwayStreetMiddle, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subwayStreetLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.city, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.subwaySewerFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subwaySewerMiddle, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subwaySewerLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.parkFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.parkMiddle, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.parkLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.city, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.subteFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subteMiddle, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subteLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.forest, 3));
		_streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 2));
		_streetCycle.Add(new StreetCycle(eStreetType.forest, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.bridgeFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.bridgeMiddle, 2));
		_streetCycle.Add(new StreetCycle(eStreetType.bridgeLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.beach, 3));
		_streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
		
	}
	private void Ciclo2()
	{
		_streetCycle.Add(new StreetCycle(eStreetType.city, 2));
		_streetCycle.Add(new StreetCycle(eStreetType.tunnel, 2));
		_streetCycle.Add(new StreetCycle(eStreetType.city, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.parkFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.parkMiddle, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.parkLast, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.city, 4));
		
		_streetCycle.Add(new StreetCycle(eStreetType.subteFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subteMiddle, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subteLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.forest, 2));
		_streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.forest, 2));
		
		_streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.city, 2));
		
		_streetCycle.Add(new StreetCycle(eStreetType.subwaySewerFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subwaySewerMiddle, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subwaySewerLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.bridgeFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.bridgeMiddle, 2));
		_streetCycle.Add(new StreetCycle(eStreetType.bridgeLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.subwayStreetFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subwayStreetMiddle, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subwayStreetLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.forest, 2));
		_streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 2));
		_streetCycle.Add(new StreetCycle(eStreetType.city, 1));
	}
	private void Ciclo3()
	{
		_streetCycle.Add(new StreetCycle(eStreetType.beach, 3));
		_streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.bridgeFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.bridgeMiddle, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.bridgeLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.parkFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.parkMiddle, 2));
		_streetCycle.Add(new StreetCycle(eStreetType.parkLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.subwayStreetFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subwayStreetMiddle, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subwayStreetLast, 1));

		_streetCycle.Add(new StreetCycle(eStreetType.city, 2));
		_streetCycle.Add(new StreetCycle(eStreetType.subwaySewerFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subwaySewerMiddle, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subwaySewerLast, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.beach, 2));
		_streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.subteFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subteMiddle, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subteLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.city, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.forest, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 2));
		_streetCycle.Add(new StreetCycle(eStreetType.forest, 1));
		
	}
	private void Ciclo4()
	{
		_streetCycle.Add(new StreetCycle(eStreetType.city, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.parkFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.parkLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.city, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.forest, 2));
		_streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.city, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.tunnel, 2));
		_streetCycle.Add(new StreetCycle(eStreetType.city, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.bridgeFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.bridgeLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.city, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.city, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.subwayStreetFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subwayStreetMiddle, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subwayStreetLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.bridgeFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.bridgeMiddle, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.bridgeLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.beach, 2));
		_streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.forest, 4));
		_streetCycle.Add(new StreetCycle(eStreetType.parkFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.parkLast, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.beach, 3));
		_streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.subteFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subteMiddle, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subteLast, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.city, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
		
		_streetCycle.Add(new StreetCycle(eStreetType.subwaySewerFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subwaySewerMiddle, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subwaySewerLast, 1));
	}
	
	private void CicloTest()
	{
		_streetCycle.Add(new StreetCycle(eStreetType.subteFirst, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.subteLast, 1));
		_streetCycle.Add(new StreetCycle(eStreetType.city, 1));
	}
}
