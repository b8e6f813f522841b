/*
 * Bends the world through shader parameters once Init has been called. While in game it tracks the
 * player's z position, and after each stretch of more than _maxDistance it may flip the sign of
 * each target offset. Each frame it then moves the current offsets toward the targets and writes
 * _curveAxis and _distanceFactor into every player, board and object material, until both offsets
 * are within 0.1 of their targets. In debug mode the offsets stay at zero and are not updated.
 */
using UnityEngine;

public class MaterialsController : MonoBehaviour {

	private float _targetDespX;
	private float _targetDespY;

	private float _currentDespX;
	private float _currentDespY;

	[SerializeField]
	private bool _debug;

	[SerializeField]
	private float DespX;

	[SerializeField]
	private float DespY;

	[SerializeField]
	private float _distanceFactor;

	[SerializeField]
	private float _maxDistance;

	[SerializeField]
	private float _vel;

	private float _lastPosition;

	private Transform _player;

	[SerializeField]
	private Material[] _players;

	[SerializeField]
	private Material[] _boards;

	[SerializeField]
	private Material[] _objects;

	private bool _updateMaterials;

	private bool _inGame;

	public bool InGame
	{
		get{ return _inGame; }
		set{ _inGame = value; }
	}

	// Use this for initialization
	void Start () {
		_inGame = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (_inGame)
		{
			// Until a Player-tagged object exists, this frame only looks it up and does nothing
			// else.
			if(!_player)
			{
				GameObject player = GameObject.FindWithTag("Player");
				_player = player ? player.transform : null;
				return;
			}

			if(!_debug)
			{
				// Distance is measured from the z where targets last changed, so a flip can happen
				// at most once per _maxDistance of forward travel.
				if (_player.position.z - _lastPosition > _maxDistance) {
					_lastPosition = _player.position.z;
					_updateMaterials = true;

					changeTargets();
				}

				if (_updateMaterials) {
					updateCurrent();
					updateMaterials ();
				}
			}
		} 
	}
	void updateCurrent()
	{
		// Step speed grows with the player's forward velocity; for example, velocity 20 with _vel
		// 5 gives 10 units per second, about 0.17 per frame at 60 fps.
		float deltaVel = Game.Instance.getPlayerController ().getForwardVelocity () * 0.1f * _vel;
		if (_currentDespX > _targetDespX) {
			_currentDespX -= deltaVel * Time.deltaTime;
		} else {
			_currentDespX += deltaVel * Time.deltaTime;
		}
		
		if (_currentDespY > _targetDespY) {
			_currentDespY -= deltaVel * Time.deltaTime;
		} else {
			_currentDespY += deltaVel * Time.deltaTime;
		}

		if(Mathf.Abs(_currentDespX - _targetDespX) <= 0.1f && Mathf.Abs(_currentDespY - _targetDespY) <= 0.1f)
		{
			_updateMaterials = false;
		}
	}

	void changeTargets()
	{
		// The integer overload returns 0, 1 or 2, so each axis flips with a one-in-three chance;
		// the magnitude stays at DespX or DespY.
		if (Random.Range (0, 3) == 0) {
			_targetDespX = -_targetDespX;
		}
		
		if (Random.Range (0, 3) == 0) {
			_targetDespY = -_targetDespY;
		}
	}

	void updateMaterials()
	{
		foreach(Material mat in _players)
		{
			mat.SetVector ("_curveAxis", new Vector4 (_currentDespX, _currentDespY, 0, 0));
			mat.SetFloat ("_distanceFactor", _distanceFactor);
		}

		foreach(Material mat in _boards)
		{
			mat.SetVector ("_curveAxis", new Vector4 (_currentDespX, _currentDespY, 0, 0));
			mat.SetFloat ("_distanceFactor", _distanceFactor);
		}

		foreach(Material mat in _objects)
		{
			mat.SetVector ("_curveAxis", new Vector4 (_currentDespX, _currentDespY, 0, 0));
			mat.SetFloat ("_distanceFactor", _distanceFactor);
		}
	}

	public void Init()
	{
		_inGame = true;
		// Init needs a Player-tagged object in the scene; starting _lastPosition at its z delays
		// the first change by _maxDistance of travel.
		_player = GameObject.FindWithTag ("Player").transform;
		_lastPosition = _player.position.z;

		if (!_debug) {
			_targetDespX = DespX;
			_targetDespY = DespY;
			
			_currentDespX = DespX;
			_currentDespY = DespY;
		}
		else{
			_targetDespX = 0;
			_targetDespY = 0;
			
			_currentDespX = 0;
			_currentDespY = 0;
		}

		_updateMaterials = false;
		updateMaterials ();
	}

	/// <summary>
	/// Writes zero offsets and a zero distance factor back into every material.
	/// </summary>
	void OnDestroy(){
		_currentDespX = 0;
		_currentDespY = 0;
		_distanceFactor = 0;
		updateMaterials();
	}

	public void setMaterialBoard(Material board)
	{
		// Needs _boards to hold at least one entry; only the first one is replaced.
		_boards [0] = board;
		updateMaterials ();
	}

}
