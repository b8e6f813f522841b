using UnityEngine;
using DebugWrapper;

/// <summary>
/// Kept across scenes; the score methods are empty and do nothing.
/// </summary>
public class LeaderBoard : MonoBehaviour {
	
	private static LeaderBoard s_instance;

	void Awake()
	{
		// Kept alive across scene loads; as with Main, a later copy from a reloaded scene destroys
		// itself.
		if (s_instance != null) {
			Destroy (this.gameObject);
			return;
		}
		s_instance = this;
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
