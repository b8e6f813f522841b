/*
 * Turns and moves the camera each physics step to trail the player once setPlay has started play.
 * The position field holds a smoothed target that persists between steps. Jetpack flight eases the
 * field of view and distance toward the jetpack values, and running eases them back. A
 * ground-layer raycast pulls the camera below ceilings over the player. Init stops following and
 * restores a fixed intro pose.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour 
{	
	[SerializeField]
	private bool 				_debug;
	[SerializeField]
	private LayerMask 			_layerGround;
	
	[SerializeField]
	private PlayerController 	_player;
	
	// The distance in the x-z plane to the target
  	[SerializeField]
	private float 				distance = 10.0f;
	// the height we want the camera to be above the target
	[SerializeField]
	private float 				height = 5.0f;
	
	[SerializeField]
	private float 				heightDamping =2.0f;
	
	[SerializeField]
	private float 				distanceJetPack = 10.0f;
	[SerializeField]
	private float 				heightJetPack = 2.0f;
	
	private float 				_currentDistance;
	private float 				_currentHeight;
	
	private float 				fovJetPack =95;
	
	private float 				fov =45;
	private float 				_currentFov;
	
	[SerializeField]
	private Transform			_destelloBoard;
	[SerializeField]
	private float				_destelloBoardMaxTimer;
	private float				_destelloBoardTimer;
	
	
    private Camera              _camera;
	private Vector3 			position;
	private bool				following;
	private float 				_deltaTime;
	
	// Use this for initialization
	private void Awake()
	{
		_camera = GetComponent<Camera>();
		following = false;
		_currentDistance = distance;
		_currentHeight = height;
		_currentFov = fov;
		_destelloBoardTimer = 0;
    }

    public PlayerController ControllerPlayer
    {
        get { return _player;}
    }


	
	private void Start()
	{
		// Falls back to the game's player when none was assigned; FixedUpdate retries and skips
		// the step until one is found.
		if(!_player)
			_player = Game.Instance.getPlayerController();
 	}

    public bool GameStarted
    { 
        get;
        set;
    }

	private void FixedUpdate () 
	{
		_deltaTime = Time.fixedDeltaTime;
		if(!_player)
		{
			_player = Game.Instance.getPlayerController();
			return;
		}
		if(_destelloBoardTimer > 0)
			_destelloBoardTimer -= _deltaTime;
		
		if ( _debug == false && GameStarted)
		{
			if(_player.CharacterState == eCharacterState.JetPackJumping)
			{
				// Each Lerp closes heightDamping times the step of the remaining gap, e.g. 2 ×
				// 0.02 s = 4% per step.
				_currentFov = Mathf.Lerp(_currentFov,fovJetPack,heightDamping * _deltaTime);
				_currentDistance = Mathf.Lerp(_currentDistance,distanceJetPack,heightDamping * _deltaTime);
				_currentHeight = heightJetPack ;
				position.y = Mathf.Lerp(position.y,_player.transform.position.y+_currentHeight,heightDamping * _deltaTime);
			}
			else
			{
				_currentFov = Mathf.Lerp(_currentFov,fov,heightDamping * _deltaTime);
				_currentDistance = Mathf.Lerp(_currentDistance,distance,heightDamping * _deltaTime);
				_currentHeight = height;
				
				// While grounded, the camera height always eases toward the player. While
				// airborne, easing starts only once the camera-to-player height gap leaves the
				// band from 0.45×height to height (2.25 to 5 for height 5). It then keeps
				// following until the player lands.
				if(_player.getIsGrounded())
					following = false;
				
				else if ( position.y -_player.transform.position.y <height*0.45f || position.y-_player.transform.position.y > height)
					following = true;
				if(following || _player.getIsGrounded())
					position.y = Mathf.Lerp(position.y,_player.transform.position.y+_currentHeight,heightDamping * _deltaTime);	
			}
			
			RaycastHit hit;
			
			// Casts from 0.4 above the player toward the camera's x and z at the target height. A
			// ground hit with a downward normal is a ceiling, and the camera eases to 0.4 below it
			// at five times the usual rate.
			var camPos = transform.position;
			camPos.y = _player.transform.position.y+_currentHeight;
			var camDir = camPos - _player.transform.position;
			var spherePos = _player.transform.position + Vector3.up*0.4f;
			
			var sphereDir = _player.transform.position + Vector3.up*0.4f;
			sphereDir.z = transform.position.z;

			var sphereNewDir = camDir;
			sphereNewDir.z = 0;
			
			bool hitted = Physics.Raycast(new Ray(spherePos,camDir),out hit,camDir.magnitude,_layerGround);
			
			//Hit something ?
			if(hitted)
			{
				//Was the hit normal looking down ?
				if(hit.normal.y < 0)
				{
					position.y = Mathf.Lerp(position.y,hit.point.y-0.4f,heightDamping * 5 * _deltaTime);
				}
			}
			
			// X follows 80% of the player's x at double rate, while z snaps to the current
			// distance behind the player.
			position.x = Mathf.Lerp(position.x,_player.transform.position.x *0.8f,heightDamping*2* _deltaTime);
			position.z = _player.transform.position.z - _currentDistance;
			transform.position = position;
			transform.rotation = Quaternion.Slerp(transform.rotation,calcLookRoration(),heightDamping*0.7f*_deltaTime);
			_camera.fieldOfView  = _currentFov;
		}
	}
	
	/// <summary>
	/// Aims at a point 2.5 above the player, at the target x and the player's z.
	/// </summary>
	private Quaternion calcLookRoration()
	{
		var target = new Vector3(position.x,_player.transform.position.y+2.5f,_player.transform.position.z);
		return Quaternion.LookRotation(target - this.transform.position);
	}
	
	/// <summary>
	/// Seeds the target behind and above the player at x 0 and snaps there, so following starts
	/// without easing from the intro pose.
	/// </summary>
	public void setPlay()
	{
		_player = Game.Instance.getPlayerController();
		GameStarted = true;
		position = transform.position;
		position.x = 0;
		position.y = _player.transform.position.y + height;
		position.z = _player.transform.position.z - distance;
		
		_currentDistance = distance;
		
		transform.position = position;
		transform.rotation = calcLookRoration();
		_currentFov = fov;
	}

	public void setInitGameAnimation()
	{
		animation.CrossFade("InitGameAnimationCamera");
	}

    public void Init()
    {
		_destelloBoardTimer = 0;
        GameStarted = false;
        this.transform.position = new Vector3(4.66f, 1.05f, -16.17f);
        this.transform.eulerAngles = new Vector3(347.19f, 286.16f, 2.22f);

        GetComponent<Camera>().fieldOfView = 80.5f;
    }
	
	public void showDestello()
	{
		_destelloBoardTimer = _destelloBoardMaxTimer;
		_destelloBoard.localPosition = Vector3.forward;
		_destelloBoard.animation.Play();
	}
}
