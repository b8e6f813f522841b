using UnityEngine;

public class MissionSewer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Moved to the default layer so triggers and raycasts from the player see it.
		this.gameObject.layer = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player") {
			MissionManager.Instance.AddSewer();
			// Destroyed on first contact so one object counts once.
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}
}
