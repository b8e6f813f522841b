/*
 * Tints a button's sprites and text meshes as touches press, hold and leave it. While State allows
 * it, touches are polled each frame and raycast from the camera named "Gui Camera" against _layer,
 * so only hits on this object's own collider count. Press and hold set the pressed and hold colors
 * at once and clear released. Lifting a finger or sliding off sets released, after which Update
 * fades from the hold color to the release color over TimeInSeconds.
 */
using UnityEngine;

public class ButtonEffect : MonoBehaviour 
{
	[SerializeField] LayerMask _layer;
	[SerializeField] SpriteRenderer[] _ButtonRenders;
	[SerializeField] Color _ColorPressed = Color.gray, _ColorStay = Color.gray, _ColorRelease = Color.white;
	[SerializeField] float TimeInSeconds = 0.5f;
	[SerializeField] bool Animate = true;
	[SerializeField] TextMesh[] _FontRenderers;
	/// <summary>
	/// While false, Update stops reading touches, but a fade already under way still finishes.
	/// </summary>
	bool state = true;
	Camera _camera;

	float accumTime;
	bool released;

	void OnEnable ()
	{
		// Each enable starts released, so Update restores the release color instead of leaving a
		// pressed tint.
		released = true;
	}

	void Start () 
	{
		foreach (Camera item in Camera.allCameras) {
			if (item.name == "Gui Camera") {
				_camera = item;
			}		
		}

		// Renderers left empty in the inspector are collected from this object and its children.
		if (_ButtonRenders.Length == 0) {
			findRenderers();
		}
	}

	void findRenderers ()
	{
		_ButtonRenders = GetComponentsInChildren<SpriteRenderer>();
	}
	// Update is called once per frame
	void Update () 
	{
		if (state) {
			CheckTouch ();	
		}

		if (released) {
			// With a zero frame delta, such as while Time.timeScale is 0, the fade cannot advance,
			// so the release color is applied at once.
			if (Animate && Time.deltaTime!=0) {
				if (accumTime < 1) {

					SetButtonSpriteRenderersColor (_ColorStay, _ColorRelease, accumTime);

					SetButtonTextMeshsColor (_ColorStay, _ColorRelease, accumTime);

					// accumTime is the fraction of the fade done; with TimeInSeconds 0.5 and a
					// 1/60 s frame it grows about 0.033 per frame, so the fade takes about 30
					// frames.
					accumTime += Time.deltaTime / TimeInSeconds;
				}
			} else {
				SetButtonSpriteRenderersColor (_ColorStay, _ColorRelease, 1);
				SetButtonTextMeshsColor (_ColorStay, _ColorRelease, 1);
			}
		}
	}

	void CheckTouch ()		
	{
		CheckOnMobile ();

	}

	
	void OnPointerPressed (Vector3 pointer)
	{
		RaycastHit hit = new RaycastHit();
		// Rays reach 20 world units and test only colliders in _layer.
		if (Physics.Raycast(_camera.ScreenPointToRay(pointer), out hit, 20f, _layer))
		{
			GameObject hitObject = hit.transform.gameObject;
			
			if (hitObject == this.gameObject)
			{
				SetButtonSpriteRenderersColor(_ColorRelease, _ColorPressed, 1);
				SetButtonTextMeshsColor(_ColorRelease, _ColorPressed, 1);
				
				released = false;
				accumTime = 0;
			}
		}
	}


	void OnPointerRelease (Vector3 pointer)
	{
		released = true;
	}

	void OnPointerStay (Vector3 pointer)
	{
		RaycastHit hit = new RaycastHit ();

		if (Physics.Raycast (_camera.ScreenPointToRay (pointer), out hit, 20f, _layer)) {

			GameObject hitObject = hit.transform.gameObject;

			if (hitObject == this.gameObject) {

				SetButtonSpriteRenderersColor (_ColorPressed, _ColorStay, 1);
				SetButtonTextMeshsColor (_ColorPressed, _ColorStay, 1);
				
				released = false;
				// Resetting accumTime makes the next release start its fade from the beginning.
				accumTime = 0;
			} else {
				// Sliding off the button counts as a release, so it fades back while the finger is
				// still down.
				released = true;
			}

		} else {
			released = true;
		}


	}

	void SetButtonSpriteRenderersColor (Color from, Color to, float time)
	{
		// Only the first renderer's color is compared with the target; once it matches, the whole
		// loop is skipped.
		if (_ButtonRenders.Length > 0)
					if (_ButtonRenders [0].color != to)
						for (int i = 0; i < _ButtonRenders.Length; i++)
							_ButtonRenders [i].color = Color.Lerp (from, to, time);
	}

	void SetButtonTextMeshsColor (Color from, Color to, float time)
	{
		if (_FontRenderers.Length > 0)
			if (_FontRenderers [0].color != to)
				for (int i = 0; i < _FontRenderers.Length; i++)
					_FontRenderers [i].color = Color.Lerp (from, to, time);
	}

	void CheckOnEditor ()
	{
		if (Input.GetMouseButtonDown (0)) {
			OnPointerPressed (Input.mousePosition);
		} else if (Input.GetMouseButton (0)) {
			OnPointerStay (Input.mousePosition);
		} else if (Input.GetMouseButtonUp (0)) {
			OnPointerRelease (Input.mousePosition);
		}
	}

	void CheckOnMobile ()
	{
		// Every touch is checked, so any finger can press or release the button.
		foreach (Touch touch in Input.touches) {

			if (touch.phase == TouchPhase.Began) {
				OnPointerPressed (new Vector3 (touch.position.x, touch.position.y, 0));
			}

			if (touch.phase == TouchPhase.Ended) {
				OnPointerRelease (new Vector3 (touch.position.x, touch.position.y, 0));
			}

			if (touch.phase == TouchPhase.Moved){
				OnPointerStay(new Vector3(touch.position.x, touch.position.y, 0));
			}

		}
	}

	public void State (bool pState)
	{
		this.state = pState;
	}

	public void setReleased ()
	{
		released = true;
	}

}
