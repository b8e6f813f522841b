/*
 * Exposes the street type set in the inspector for this obstacle.
 */
using UnityEngine;

public class ObstacleController : MonoBehaviour {
		
	[SerializeField] private eStreetType _streetType;
	
	public eStreetType StreetType{
		get { return _streetType; }
	}

	void Start () {
	
	}

	void Update () {
	
	}
}
