/*
 * On start, spawns cant copies of prefab one unit apart along the x axis, starting at the origin.
 */
using UnityEngine;

public class test : MonoBehaviour {

	[SerializeField] private GameObject prefab;
	[SerializeField] private int cant;
	// Use this for initialization
	void Start () {
		
		for(int a=0; a<cant; a++) {
			Instantiate(prefab, Vector3.right* a, Quaternion.identity);
		}
	}
	
	void Update () {
	
	}
}
