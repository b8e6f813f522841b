/*
 * Each frame sets the particle start speed to the player's base run speed times
 * playerVelocityScale. Any exception from that lookup is ignored.
 */
using UnityEngine;

public class ControllerSpeedBoard : MonoBehaviour {
	
	[SerializeField] private ParticleSystem particle;
	[SerializeField] private float playerVelocityScale;
	
	private bool avisado = true;
	
	void Start() {
	}
	
	void Update() {
		
		try {
			particle.startSpeed = Game.Instance.getPlayerController().BaseRunSpeed * playerVelocityScale;
			
		} catch (System.Exception ) {
		}	
	}
}
