using UnityEngine;

/// <summary>
/// Plays the game's sound effects, beside the MusicManager on the "SoundManager" object. It keeps
/// two AudioSources of its own, so the music's fades never touch the effects: one for short effects,
/// one for the power-up sound, which stopPowerUp cuts off. Silent while the sound setting is off.
/// </summary>
public class SoundManager : MonoBehaviour
{
	[SerializeField]
	private AudioClip _coin;
	// One clip per ePowerUpType, in the enum's order (the coin slot is not used here).
	[SerializeField]
	private AudioClip[] _powerUps;
	[SerializeField]
	private AudioClip _characterGolpe;
	[SerializeField]
	private AudioClip _gorilaAlcanza;
	[SerializeField]
	private AudioClip _lose;
	[SerializeField]
	private AudioClip _jaula;
	[SerializeField]
	private AudioClip _golpePechoIntro;
	[SerializeField]
	private AudioClip _golpePechoAtrapa;
	[SerializeField]
	private AudioClip _characterPaso;
	[SerializeField]
	private AudioClip _characterPasoShoes;
	[SerializeField]
	private AudioClip _buySuccess;
	[SerializeField]
	private AudioClip _missionComplete;

	private AudioSource _efectos;
	private AudioSource _powerUp;

	private void Awake()
	{
		_efectos = gameObject.AddComponent<AudioSource>();
		_powerUp = gameObject.AddComponent<AudioSource>();
		setEnabled(Configuration.Instance.getSound());
	}

	public void setEnabled(bool pValue)
	{
		float volume = pValue ? 1.0f : 0.0f;
		_efectos.volume = volume;
		_powerUp.volume = volume;
	}

	private void play(AudioClip pClip)
	{
		_efectos.PlayOneShot(pClip);
	}

	public void playCoin()
	{
		play(_coin);
	}

	/// <summary>
	/// A new power-up sound replaces the one still playing.
	/// </summary>
	public void playPowerUp(ePowerUpType pType)
	{
		_powerUp.clip = _powerUps[(int)pType];
		_powerUp.Play();
	}

	public void stopPowerUp()
	{
		_powerUp.Stop();
	}

	public void PlayCharacterGolpe()
	{
		play(_characterGolpe);
	}

	public void PlayGorilaAlcanza()
	{
		play(_gorilaAlcanza);
	}

	public void PlayLose()
	{
		play(_lose);
	}

	public void PlayJaula()
	{
		play(_jaula);
	}

	public void PlayGolpePechoIntro()
	{
		play(_golpePechoIntro);
	}

	public void PlayGolpePechoAtrapa()
	{
		play(_golpePechoAtrapa);
	}

	public void PlayCharacterPaso()
	{
		play(_characterPaso);
	}

	public void PlayCharacterPasoShoes()
	{
		play(_characterPasoShoes);
	}

	public void PlayBuySuccess()
	{
		play(_buySuccess);
	}

	public void PlayMissionComplete()
	{
		play(_missionComplete);
	}
}
