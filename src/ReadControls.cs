/*
 * Turns touch gestures into one-shot direction and double-tap flags on cControls. A touch that
 * moves more than MinTouchDesplazamiento pixels from its start becomes a single swipe along the
 * axis with the larger movement. A release that was not a swipe opens a window of
 * MaxTouchDoubleTapTimer seconds, and a second such release inside that window sets doubleTap.
 * leerKeys and leerEjes map the arrow keys, space and the input axes onto the same flags.
 */
using UnityEngine;

public class ReadControls : MonoBehaviour
{
	[SerializeField]
	private int MinTouchDesplazamiento = 50;
	
	[SerializeField]
	private float MaxTouchDoubleTapTimer = 0.5f;

	private Camera _camera;
	
	private float _firstX;
	private float _firstY;
	
	private float _doubleTapTimer;
	private bool _doubleTapAvailable;

	private bool _firstTouched;
	
	void Start()
	{
			foreach(Camera cam in Camera.allCameras)
			{
					if(cam.name == "Gui Camera")
					{
							this._camera = cam;
					}
			}

			_firstTouched = false;

			this._doubleTapTimer = 0;
			this._doubleTapAvailable = true;
	}

	// Update is called once per frame
	void Update ()
	{
			this.leerTouch();
	}

	private void leerTouch()
	{
			// Counts down the double-tap window in real time, so a pause does not hold it open,
			// clamping to 0 the frame after it runs out.
			if(_doubleTapTimer > 0)
			{
					_doubleTapTimer -= Time.unscaledDeltaTime;
			}
			else
			{
					this._doubleTapTimer = 0;
			}
			
			foreach(Touch t in Input.touches)
			{
					Vector3 touch = Vector3.zero;
					touch.x = t.position.x;
					touch.y = t.position.y;
					
					if(t.phase == TouchPhase.Began)
					{
							this.OnPointerBegan(touch);
					}
					
					if(t.phase == TouchPhase.Ended)
					{
							this.OnPointerEnded(touch);
					}
					
					// Every touch is tested for a swipe in every frame and every phase. On the
					// Began frame the start point has just been set, so the distance is 0.
					this.OnPointerDown(touch);
			}
	}

	private void OnPointerBegan(Vector3 position)
	{
			// All fingers share one start point, so a second finger's Began replaces the first
			// finger's.
			_firstX = position.x;
			_firstY = position.y;
			_firstTouched = true;
	}
	
	private void OnPointerEnded(Vector3 position)
	{				
			// The release point is checked for a swipe first, before _firstTouched is cleared, so
			// a flick that only goes far enough in its release frame is no tap either.
			OnPointerDown(position);
			
			// With a 0.5-second window, a first tap's release sets the timer to 0.5. A second
			// release 0.3 seconds later finds 0.2 left, so it sets doubleTap and clears the timer.
			// A second release after 0.6 seconds finds 0 and opens a new window instead.
			if(_doubleTapTimer <= 0 && _doubleTapAvailable)
			{
					_doubleTapTimer = MaxTouchDoubleTapTimer;
			}
			else if(_doubleTapAvailable)
			{
					_doubleTapTimer = 0;
					cControls.doubleTap = true;
			}
			// Re-armed on every release, so the next touch can count as a tap even after a swipe.
			_doubleTapAvailable = true;
					
			_firstTouched = false;
	}
	
	private void OnPointerDown(Vector3 position)
	{
			// Example: a start of (100,100) and a current point of (160,130) are about 67 pixels
			// apart, which exceeds 50. Since |dx| = 60 is larger than |dy| = 30 and x grew, the
			// result is right.
			if(_firstTouched && Vector3.Distance(new Vector3(_firstX, _firstY, 0), position) > MinTouchDesplazamiento)
			{
					_firstTouched = false;
					_doubleTapAvailable = false;
					
					// Equal movement on both axes counts as vertical, and because screen y grows
					// upward, a larger y means up.
					if(Mathf.Abs(_firstX - position.x) > Mathf.Abs(_firstY - position.y)) //Horizontal
					{
							if(_firstX < position.x)
							{
									cControls.right = true;
							}else
							{
									cControls.left = true;
							}
					}else //Vertical
					{
							if(_firstY < position.y)
							{
									cControls.up = true;
							}else
							{
									cControls.down = true;
							}
					}
			}
	}
	
	private void leerKeys(){
			// When both are pressed in the same frame, right wins over left and up wins over down.
			if(Input.GetKeyDown(KeyCode.RightArrow))
			{
					cControls.right = true;
			}else if(Input.GetKeyDown(KeyCode.LeftArrow))
			{
					cControls.left = true;
			}
			
			if(Input.GetKeyDown(KeyCode.UpArrow))
			{
					cControls.up = true;
			}else if(Input.GetKeyDown(KeyCode.DownArrow))
			{
					cControls.down = true;
			}
			
			if(Input.GetKeyDown(KeyCode.Space))
			{
					cControls.doubleTap = true;
			}
	}
	
	private void leerEjes(){
			// Unlike the GetKeyDown checks, any nonzero axis value sets its flag in every frame it
			// is held.
			if(Input.GetAxis("Horizontal") > 0)
			{
					cControls.right = true;
			}else if(Input.GetAxis("Horizontal") < 0)
			{
					cControls.left = true;
			}
			
			if(Input.GetAxis("Vertical") > 0)
			{
					cControls.up = true;
			}else if(Input.GetAxis("Vertical") < 0)
			{
					cControls.down = true;
			}
	}
}
