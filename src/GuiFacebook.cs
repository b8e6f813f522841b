using UnityEngine;

/// <summary>
/// Facebook screen, opened from the main menu once signed in: invite friends, or back to the menu.
/// While an invite waits for its answer the screen is kept when another one replaces it
/// (Game.destroyGui), and goes once the answer has come.
/// </summary>
public class GuiFacebook : MonoBehaviour
{
	[SerializeField]
	private LayerMask _layer;
	[SerializeField]
	private GameObject btn_back;
	[SerializeField]
	private GameObject btn_invite;
	// Draws this screen over the others; off while a result pop-up is shown over it.
	[SerializeField]
	private GameObject _depthCamera;

	private Camera _camera;
	private GameObject _buttonBeganPressed;

	private bool _waiting;
	private bool _destroyWhenUpdated;

	private void Start()
	{
		foreach (Camera c in Camera.allCameras)
		{
			if (c.name == "Gui Camera")
			{
				_camera = c;
			}
		}
		transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z + 10f);
	}

	private void Update()
	{
		leerTouch();
	}

	public bool IsWaiting()
	{
		return _waiting;
	}

	public void DestroyWhenUpdated()
	{
		_destroyWhenUpdated = true;
	}

	public void ActivateDepthCamera()
	{
		_depthCamera.SetActive(true);
	}

	/// <summary>
	/// Input is ignored while an invite waits, and while a pop-up is over the screen.
	/// </summary>
	private void leerTouch()
	{
		if (_waiting || !_depthCamera.activeSelf)
		{
			return;
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Back();
		}

		foreach (Touch touch in Input.touches)
		{
			Vector3 pointer = Vector3.zero;
			pointer.x = touch.position.x;
			pointer.y = touch.position.y;

			if (touch.phase == TouchPhase.Ended)
			{
				OnPointerEnded(pointer);
			}
			if (touch.phase == TouchPhase.Began)
			{
				OnPointerBegan(pointer);
			}
		}
	}

	private void OnPointerBegan(Vector3 position)
	{
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(_camera.ScreenPointToRay(position), out hit, 20, _layer.value))
		{
			_buttonBeganPressed = hit.transform.gameObject;
		}
	}

	private void OnPointerEnded(Vector3 position)
	{
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(_camera.ScreenPointToRay(position), out hit, 20, _layer.value))
		{
			GameObject go = hit.transform.gameObject;

			// Press and release must hit the same button to count.
			if (go == _buttonBeganPressed)
			{
				if (go == btn_back)
				{
					Back();
				}
				if (go == btn_invite)
				{
					Invite();
				}
			}
		}
	}

	private void Back()
	{
		Game.Instance.setMainMenu();
	}

	private void Invite()
	{
		_waiting = true;
		Game.Instance.FacebookManager.Invite(InviteCallback);
	}

	/// <summary>
	/// The result pop-up turns the depth camera back on when it closes.
	/// </summary>
	private void InviteCallback(bool shared)
	{
		_waiting = false;

		if (_destroyWhenUpdated)
		{
			Destroy(gameObject);
			return;
		}

		_depthCamera.SetActive(false);
		GuiFacebookSharedSuccess popup = Game.Instance.addGui("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>();
		popup.Invite = true;
		popup.Failed = !shared;
	}
}
