using UnityEngine;

public class RotateBrightness : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Rotates 100 degrees per second about Z.
		transform.Rotate(Vector3.forward*(Time.deltaTime*10)*10);
	}
}
