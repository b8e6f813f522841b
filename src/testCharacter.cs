using UnityEngine;

public class testCharacter : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves one unit per second in world forward, whatever the frame rate.
		transform.position += Vector3.forward * Time.deltaTime;
	}
}
