/*
 * Moves the tutorial to _state when any collider enters this trigger while the game is in
 * tutorial.
 */
using UnityEngine;

public class TutorialTriggers : MonoBehaviour 
{
	[SerializeField] eTutorialState _state;
	void Start () 
	{

	}

	void Update () 
	{	
	}

	void OnTriggerEnter (Collider other) 
	{
		if (Game.Instance.GameState == eGameState.tutorial) {
			Game.Instance.setTutorialNextState (_state);
		}
	}
}
