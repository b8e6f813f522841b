using UnityEngine;
 
#pragma warning disable 618

 
[RequireComponent(typeof(Camera))]
public class FitViewport : MonoBehaviour
{
	[SerializeField]
	private float virtualAspectRatio;
	
	[SerializeField]
	private ScaleMode scaleMode;
	
	private void Start() 
	{ 
		// Integer division is avoided by casting width first.
		float realAspectRatio = (float) Screen.width / Screen.height; 

	
		if (camera.isOrthoGraphic)
		{
			
			switch (scaleMode)
			{
			case ScaleMode.ScaleAndCrop:
				// Multiplies the half-height by the ratio of the virtual aspect to the screen's,
				// e.g. 16/9 virtual on a 4:3 screen scales it by about 1.33.
				camera.orthographicSize *= virtualAspectRatio/realAspectRatio;
				break;
				
			case ScaleMode.ScaleToFit:
				// Only grows the view, when the screen is narrower than the virtual aspect.
				if (virtualAspectRatio <= realAspectRatio) return;
				camera.orthographicSize *= virtualAspectRatio/realAspectRatio;
				break;
				
			case ScaleMode.StretchToFill:
				camera.aspect = virtualAspectRatio;
				break;
			}
		}
		else
		{	
			switch (scaleMode)
			{
			case ScaleMode.ScaleAndCrop:
				camera.fieldOfView *= virtualAspectRatio/realAspectRatio;
				break;
				
			case ScaleMode.ScaleToFit:
				if (virtualAspectRatio <= realAspectRatio) return;
				camera.fieldOfView *= virtualAspectRatio/realAspectRatio;
				break;
				
			case ScaleMode.StretchToFill:
				camera.aspect = virtualAspectRatio;
				break;
			}
		}
	}
}
