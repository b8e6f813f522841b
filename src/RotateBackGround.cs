using UnityEngine;

public class RotateBackGround : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spins 180 degrees per second about Y, independent of frame rate.
		transform.localEulerAngles = transform.localRotation.eulerAngles + Vector3.up * (180) * (Time.deltaTime);
	}
}
