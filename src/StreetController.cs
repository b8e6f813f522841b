/*
 * On Start, unless DontSpawnObjects is already set, places the obstacle prefab for this street
 * type. It goes at x 0, y 0 and this street's z, under the obstacles root. If the player is
 * jetpacking at that moment, it also asks Game to destroy the movil bus at this z.
 */
using UnityEngine;

public class StreetController : MonoBehaviour {

	#region Atributos
	
	[SerializeField] eStreetType _streetType;
		
	// Prefabs
	private PrefabsList _prefabs;
	
	#endregion

	#region Metodos Principales

	// Use this for initialization
	void Start() {
		// Busco prefabs
		_prefabs = Game.Instance.getPrefabsList();
		
		// DontSpawnObjects must be set before Start runs to have any effect.
		if (!DontSpawnObjects) {
			spawnObtacles();
			
			if (Game.Instance.getPlayerController().CharacterState == eCharacterState.JetPackJumping) {
				Game.Instance.destroyMovilBus(transform.position.z);
			}
		}
	}
	
	// Update is called once per frame
	void Update() {
	
	}
	
	#endregion

	#region Metodos Privados
	
	/// <summary>
	/// Se encarga de generar obstaculos de tierra
	/// </summary>
	private void spawnObtacles() {
		GameObject _obstacle;
		Vector3 _posicionObstaculo = new Vector3(0, 0, transform.position.z);
		GameObject prefab = _prefabs.getObstacle(_streetType);
		// A street type with no obstacle prefab simply spawns nothing.
		if (prefab != null) {
			_obstacle = (GameObject)Instantiate(prefab, _posicionObstaculo, Quaternion.identity);
			_obstacle.transform.parent = Game.Instance.getObstaclesRoot().transform;
		}
	}
	
	#endregion
	
	#region Propiedades
	
	public eStreetType StreetType {
		get {
			return _streetType;
		}
	}
	
	public bool DontSpawnObjects{
		get;
		set;
	}
	
	#endregion
	
}
