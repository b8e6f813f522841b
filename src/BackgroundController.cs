/*
 * Once the game has started, eases the background's scale each frame toward a jetpack or a runner
 * scale, depending on the player's state. While the player is jetpacking, it pins the background
 * to the position recorded on the first runner frame.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
    [SerializeField]
	private Transform       _camera;
	
	[SerializeField]
	private CameraFollow    _camerafallow;

	[SerializeField]
    private Vector3         _scaleRunner;

	[SerializeField]
		private Vector3         _scaleJet;

	[SerializeField]
	private float           _speed;

	[SerializeField]
    private float           _altura;

	private Vector3         _posOriginal;


	private bool 		firstRunner;

	
	
	private void Start()
	{
	}
	

	
	private void Update()
	{
		if (_camerafallow.GameStarted)
		{
			if (_camerafallow.ControllerPlayer.CharacterState == eCharacterState.JetPackJumping)
			{
				transform.localScale = Vector3.Lerp(transform.localScale, _scaleJet, _speed);
				transform.localPosition = _posOriginal;
			}
			else
			{
				// The position is recorded only once, on the first non-jetpack frame after start.
				if (!firstRunner)
				{
					firstRunner = true;
					_posOriginal = transform.localPosition;
				}
				transform.localScale = Vector3.Lerp(transform.localScale, _scaleRunner, _speed);
			}
		}
	}
	
}
