/*
 * Places this object 10 units along world z from the camera named "Gui Camera" when it starts.
 */
using UnityEngine;

public class GuiSaving : MonoBehaviour
{
	private Camera _camera;
		
	void Start ()
	{
		foreach (Camera c in Camera.allCameras) {
			if(c.name=="Gui Camera")
			{
				_camera = c;				
			}
		}
		transform.position = new Vector3(_camera.transform.position.x,_camera.transform.position.y,_camera.transform.position.z+10f);
		
	}
	
	
}
