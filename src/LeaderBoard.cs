using UnityEngine;
using DebugWrapper;

/// <summary>
/// Kept across scenes; the score methods are empty and do nothing.
/// </summary>
public class LeaderBoard : MonoBehaviour {
	
	void Awake()
	{
		// Kept alive across scene loads, but unlike Main there is no singleton check, so each
		// scene load that contains this object adds another copy.
		DontDestroyOnLoad (this.gameObject);
	}
	
	void Initialize()
	{
	
	}
	
	public void reportScore(float pScore) {
	}
	
	public void showLeaderBoardScore() {
	}
	
	
}
