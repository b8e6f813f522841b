/*
 * At start, spawns at most one power-up and then destroys itself. Each enabled flag adds its
 * prefab to a candidate list, and one candidate is picked at random. It is placed at a random
 * spawn point, snapped to the ground and a lane, and parented under the power-ups root. The
 * surprise box is offered only when none has been collected and none exists yet.
 */
using System.Collections;
using UnityEngine;

public class PowerUpSpawner : MonoBehaviour {

	[SerializeField] bool Pogo;
	[SerializeField] bool Shoes;
	[SerializeField] bool JetPack;
	[SerializeField] bool Magnet;
	[SerializeField] bool ScoreMultiplier;
	[SerializeField] bool SurpriseBox;
	[SerializeField] Transform[] _spawnPoints;
	
	void Start() {
	
		spawn();
	}
	
	
	void Update() {
	
	}
	
	void spawn(){

		ArrayList powerUpsList = new ArrayList();

		if (Pogo) {
			powerUpsList.Add(Game.Instance.getPrefabsList().getPowerUp(ePowerUpType.pogo));
		}

		if (Shoes) {
			powerUpsList.Add(Game.Instance.getPrefabsList().getPowerUp(ePowerUpType.shoes));
		}

		if (JetPack) {
			powerUpsList.Add(Game.Instance.getPrefabsList().getPowerUp(ePowerUpType.jetpack));
		}

		if (Magnet) {
			powerUpsList.Add(Game.Instance.getPrefabsList().getPowerUp(ePowerUpType.magnet));
		}

		if (ScoreMultiplier){
			powerUpsList.Add(Game.Instance.getPrefabsList().getPowerUp(ePowerUpType.scoremultiplier));
		}

		if (SurpriseBox && !Game.Instance.SurpriseCollected && !Game.Instance.getExisteSurpriseBox()) {
			powerUpsList.Add(Game.Instance.getPrefabsList().getPowerUp(ePowerUpType.surprisebox));
		}

		if (powerUpsList.Count > 0) {
			Vector3 _position = _spawnPoints[Random.Range(0,_spawnPoints.Length)].position;
			RaycastHit hit;
			// The ray starts 2 units above the point and reaches 50 units down. On a miss, the
			// height falls back to y 0.
			if (Physics.Raycast(new Ray(_position + Vector3.up * 2f, Vector3.down), out hit, 50f)) {
				_position.y = hit.point.y;
			} else {
				_position.y = 0f;
			}
			// Snaps x to a lane centre. Anything beyond half a lane width goes to ±cLaneWidth,
			// otherwise to 0. For example, with a lane width of 2, x -1.3 becomes -2 and x 0.8
			// becomes 0.
			if (_position.x < -Common.cLaneWidth / 2) {
				_position.x = -Common.cLaneWidth;
			} else if (_position.x > Common.cLaneWidth / 2) {
				_position.x = Common.cLaneWidth;
			} else {
				_position.x = 0f;
			}
			GameObject _powerUp = (GameObject)Instantiate((GameObject)powerUpsList[Random.Range(0,powerUpsList.Count)], _position, Quaternion.identity);
			_powerUp.transform.parent = Game.Instance.getPowerUpsRoot();
		}

		// Runs even when no candidate was enabled, so the spawner never outlives Start.
		Destroy(gameObject);
	}

}
