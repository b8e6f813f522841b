using UnityEngine;

/// <summary>
/// Sparkle shown on the runner when a coin is collected; PlayerController makes it once from
/// PrefabsList.DestelloCoinCollected and restarts it on every coin.
/// </summary>
public class DestelloCoins : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem _particulas;

	/// <summary>
	/// Nothing sparkles until the first coin.
	/// </summary>
	public void Init()
	{
		_particulas.Stop();
		_particulas.Clear();
	}

	/// <summary>
	/// Starts the sparkle again from the beginning, even while the last one still plays.
	/// </summary>
	public void Reset()
	{
		_particulas.Stop();
		_particulas.Clear();
		_particulas.Play();
	}
}
