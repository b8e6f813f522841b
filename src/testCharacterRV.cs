using UnityEngine;

public class testCharacterRV : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moving through the Rigidbody lets physics see the motion; needs a Rigidbody attached.
		rigidbody.MovePosition(rigidbody.position + Vector3.forward * Time.deltaTime);
	}
}
