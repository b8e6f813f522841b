using UnityEngine;

/// <summary>
/// Scrolls the list of completed missions on GuiMissions. The rows hang below the first one, so a
/// vertical touch drag moves the list up by at most LimitRight (the offset of the last row) and
/// down no further than where it started.
/// </summary>
public class DragStore : MonoBehaviour
{
	// World units moved per pixel of drag.
	[SerializeField]
	private float _velocidad = 0.01f;

	private float _limitRight;
	private float _inicio;

	public float LimitRight
	{
		set { _limitRight = value; }
	}

	private void Awake()
	{
		_inicio = transform.localPosition.y;
	}

	private void Update()
	{
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Moved)
			{
				// With one row or none the limit is 0 or below, and the list stays where it is.
				float limite = _limitRight > 0f ? _limitRight : 0f;
				Vector3 position = transform.localPosition;
				position.y = Mathf.Clamp(position.y + touch.deltaPosition.y * _velocidad, _inicio, _inicio + limite);
				transform.localPosition = position;
			}
		}
	}
}
