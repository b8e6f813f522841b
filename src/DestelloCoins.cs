using UnityEngine;

/// <summary>
/// Sparkle shown on the runner when a coin is collected; PlayerController makes it once from
/// PrefabsList.DestelloCoinCollected and restarts it on every coin.
/// </summary>
public class DestelloCoins : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem _particulas;
	// Particles in the burst of one coin.
	[SerializeField]
	private int _cantidad = 10;

	/// <summary>
	/// Nothing sparkles until the first coin.
	/// </summary>
	public void Init()
	{
		_particulas.Stop();
		_particulas.Clear();
	}

	/// <summary>
	/// A new burst replaces what is left of the last one.
	/// </summary>
	public void Reset()
	{
		_particulas.Clear();
		_particulas.Emit(_cantidad);
	}
}
