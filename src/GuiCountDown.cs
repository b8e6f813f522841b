using UnityEngine;

/// <summary>
/// Countdown shown before play resumes; it counts on unscaled time because the game may be paused.
/// </summary>
public class GuiCountDown : MonoBehaviour {

	//=== Serializable Fields ===//
	
	[SerializeField] private TextMesh _number;
	[SerializeField] private GameObject[] _numbers;

	//=== Private Fields ===//

	private int _seconds = 2;
	/// <summary>
	/// Each digit stays for _maxTimerPS seconds; _seconds = 2 shows _numbers[2], [1], [0], then
	/// play resumes after one more interval.
	/// </summary>
	private float _maxTimerPS = 1;
	private Camera _camera;

	private float _timer;
	[SerializeField] private AnimationClip _animation;

	//=== Instance Methods ===//

	//=============== MonoBehaviour ===============//
	
	void Start () {
		foreach (Camera cam in Camera.allCameras){
			if(cam.name =="Gui Camera")
				_camera = cam;
		}

		transform.position = new Vector3(_camera.transform.position.x,_camera.transform.position.y,_camera.transform.position.z + 10);

		// The animation speed is scaled by 1 / timeScale so it plays at normal speed while time is
		// slowed; at a timeScale of 0 nothing scaled plays, so the speed is left as it is.
		if(Time.timeScale > 0)
			animation[_animation.name].speed = 1 / Time.timeScale;

		foreach(GameObject number in _numbers){
			number.SetActive(false);
		}
	}

	void Update () {
		_timer -= Time.unscaledDeltaTime;

		if( _seconds >= 0){
			if(_timer < 0){
				foreach(GameObject number in _numbers){
					number.SetActive(false);
				}

				_numbers[_seconds].SetActive(true);
				_seconds--;

				_timer = _maxTimerPS;
				animation.Play();
			}
		} else {
			if(_timer < 0){
				Game.Instance.setPlay(true);
				Destroy(gameObject);
			}
		}
	
	}
}
