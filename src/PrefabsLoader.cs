using UnityEngine;

/// <summary>
/// Holds a serialized array of prefab references; nothing here instantiates or reads them.
/// </summary>
public class PrefabsLoader : MonoBehaviour {

	[SerializeField]
	private GameObject[] List;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	}
}
