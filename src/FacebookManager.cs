using UnityEngine;
using AlbeTix.Social.Facebook;
using AlbeTix.Parse;

/// <summary>
/// Signs in through the social SDK and posts scores, unlocked characters and invites. On sign-in it
/// makes the user's cloud copy (storage), loads it and hands it to Configuration, which merges the
/// store and the settings with it; the login callback runs once that merge is done.
/// </summary>
public class FacebookManager : MonoBehaviour
{
	public delegate void LoginDelegate(bool logged);
	public delegate void PublishDelegate(bool shared);

	private FacebookClient _cliente;

	/// <summary>
	/// The cloud copy of the signed-in user. Before sign-in it has no user, so it is not available
	/// and reads as empty.
	/// </summary>
	public Parser storage { get; private set; }

	public bool IsLoggedIn
	{
		get { return _cliente.IsLoggedIn; }
	}

	private void Awake()
	{
		_cliente = FacebookClient.GetInstance();
		storage = new Parser(_cliente.UserId);
	}

	/// <summary>
	/// A failed sign-in calls back false at once. Without a cloud the callback comes right after
	/// sign-in; a cloud copy that fails to load is not merged, so it is never overwritten by a later
	/// save of the local values.
	/// </summary>
	public void Login(LoginDelegate callback)
	{
		_cliente.Login(delegate(bool logged)
		{
			if (!logged)
			{
				callback(false);
				return;
			}

			storage = new Parser(_cliente.UserId);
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

	public void Invite(PublishDelegate callback)
	{
		_cliente.Publish(BxAds.GetInstance().GetLanguageValue("share_message"), callback.Invoke);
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
