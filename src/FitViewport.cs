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
				// Only shrinks the view, when the screen is wider than the virtual aspect, so top and
				// bottom are cropped, e.g. 4/3 virtual on a 16:9 screen scales it by 0.75; a narrower
				// screen keeps the height and crops the sides.
				if (virtualAspectRatio >= realAspectRatio) return;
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
				if (virtualAspectRatio >= realAspectRatio) return;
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
