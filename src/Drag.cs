using UnityEngine;

/// <summary>
/// Slider of the character and board selection screens; its children are the item buttons. A
/// horizontal touch drag moves it in x (ObjectScaler then picks the item that comes to the centre).
/// </summary>
public class Drag : MonoBehaviour
{
	// World units moved per pixel of drag.
	[SerializeField]
	private float _velocidad = 0.01f;

	private bool _dragging;

	/// <summary>
	/// True from the first horizontal move of a touch until the frame after it ends, so the release
	/// that ends a drag is not taken as a tap on a button.
	/// </summary>
	public bool isDragging()
	{
		return _dragging;
	}

	private void Update()
	{
		if (Input.touchCount == 0)
		{
			_dragging = false;
			return;
		}

		foreach (Touch touch in Input.touches)
		{
			if ((touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended) && touch.deltaPosition.x != 0f)
			{
				_dragging = true;
				Vector3 position = transform.position;
				position.x += touch.deltaPosition.x * _velocidad;
				transform.position = position;
			}
		}
	}
}
