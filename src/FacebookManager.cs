using UnityEngine;
using AlbeTix.Social.Facebook;
using AlbeTix.Parse;

/// <summary>
/// Signs in through the social SDK and posts scores and unlocked characters. On sign-in it
/// makes the user's cloud copy (storage), loads it and hands it to Configuration, which merges the
/// store and the settings with it; the login callback runs once that merge is done.
/// </summary>
public class FacebookManager : MonoBehaviour
{
	public delegate void LoginDelegate(bool logged);
	public delegate void PublishDelegate(bool shared);

	private FacebookClient _cliente;

	/// <summary>
	/// The cloud copy of the signed-in user. Without a user or a cloud it is not available and reads as empty.
	/// </summary>
	public Parser storage { get; private set; }

	public bool IsLoggedIn
	{
		get { return _cliente.IsLoggedIn; }
	}

	private void Awake()
	{
		_cliente = FacebookClient.GetInstance();
		storage = new Parser();
	}

	/// <summary>
	/// A session kept from an earlier start is synced as a sign-in is, once every Start has run, so
	/// the store has loaded its products before the cloud copy is merged into them.
	/// </summary>
	private void Start()
	{
		if (IsLoggedIn)
		{
			Invoke("syncOnStart", 0f);
		}
	}

	private void syncOnStart()
	{
		sync(delegate(bool logged) { });
	}

	/// <summary>
	/// A failed sign-in calls back false at once; otherwise the callback comes once the cloud copy
	/// has been merged.
	/// </summary>
	public void Login(LoginDelegate callback)
	{
		_cliente.Login(delegate(bool logged)
		{
			if (logged)
			{
				sync(callback);
			}
			else
			{
				callback(false);
			}
		});
	}

	/// <summary>
	/// Loads the user's cloud copy and hands it to Configuration, which merges the store and the
	/// settings and calls back. Without a cloud the callback comes at once; a copy that fails to load
	/// is not handed on, so a later save of the local values never overwrites it.
	/// </summary>
	private void sync(LoginDelegate callback)
	{
		if (!storage.available)
		{
			callback(true);
			return;
		}

		storage.Load(delegate(Parser loaded, bool result)
		{
			if (result)
			{
				Configuration.Instance.LoadSyncFacebook(loaded, delegate { callback(true); });
			}
			else
			{
				callback(true);
			}
		});
	}

	public void PublishScore(int score, eCharacterType character, eSkinType skin, PublishDelegate callback)
	{
		_cliente.Publish(BxAds.GetInstance().GetLanguageValue("share1score_text") + " " + score + " (" + character + ", " + skin + ")", callback.Invoke);
	}

	public void PublishCharacter(eCharacterType character, eSkinType skin, PublishDelegate callback)
	{
		_cliente.Publish(BxAds.GetInstance().GetLanguageValue("share1character_text") + " (" + character + ", " + skin + ")", callback.Invoke);
	}

	/// <summary>
	/// A new best score goes up to the user's score while signed in; nothing happens otherwise.
	/// </summary>
	public void CheckUserScore(int score)
	{
		if (IsLoggedIn)
		{
			_cliente.PublishScore(score, delegate(bool result) { Debug.Log("CheckUserScore " + score + " " + result); });
		}
	}

	public int getGiftQuantity()
	{
		return IsLoggedIn ? _cliente.GetGiftCount() : 0;
	}
}
