using UnityEngine;

/// <summary>
/// Facebook screen, opened from the main menu once signed in; the back key returns to the menu.
/// Nothing on it waits for an answer, so Game.destroyGui never has to keep it.
/// </summary>
public class GuiFacebook : MonoBehaviour
{
	// Draws this screen over the others; a result pop-up turns it back on when it closes.
	[SerializeField]
	private GameObject _depthCamera;

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Game.Instance.setMainMenu();
		}
	}

	public bool IsWaiting()
	{
		return false;
	}

	public void DestroyWhenUpdated()
	{
	}

	public void ActivateDepthCamera()
	{
		_depthCamera.SetActive(true);
	}
}
