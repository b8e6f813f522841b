/*
 * Keeps the game's settings and progress in a lazily created singleton. Most values are read and
 * written straight through PlayerPrefs keys; popup timestamps and test flags live only in memory.
 * Sound is cached in a field, loaded at construction and again after a sync. Five option keys move
 * between PlayerPrefs and a Parser storage: LoadSyncFacebook pulls them in after the store syncs,
 * and SaveSyncFacebook pushes the store and those keys out, then saves. Popup getters compare
 * elapsed time with intervals read from BxAds properties.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AlbeTix;
using AlbeTix.Social.Facebook;
using AlbeTix.Parse;

using AlbeTix.BxAds.CrossPromotion;

public class Configuration
{
	private eScene 					_initialGui;
	
	private eScene 					_lastGui;

	private System.DateTime         _lastFacebookPopup;
	private System.DateTime         _lastFacebookInvite;

    private DateTime                _lastFacebookSendGift;
	
	private System.DateTime         _lastDoubleCoins;
	
	private bool					_openStoreCoinsTab = false;
	
	private bool					_testVersion = false;

    private bool					_useCoinsTest = false;
    private bool					_useStreetTest = false;
	
	private Parser 					_facebookStorage = null;

	private bool 					_parseSavePending;

    private static Configuration    g_instance = null;

	private bool 					_receivingGifts;
	
	
	private bool					_sound;

	private int					    _GuiRateShowedTimes = 1;
	
	public Configuration()
	{
		// Sound defaults to on (1) when the key is missing; any stored value other than 1 means
		// off.
		_sound = PlayerPrefs.GetInt("Sound", 1) == 1 ? true : false;
	}
	
	public static Configuration Instance
	{
		get {
			if(g_instance == null)
            {
				g_instance = new Configuration();
            }

			return g_instance;
		}
	}

	public eScene LastGui
	{
		get { return _lastGui; }
		set { _lastGui = value; }
	}

	public eScene InitialGui
	{
		get { return _initialGui; }
		set { _initialGui = value; }
	}

	public bool OpenStoreCoinsTab
	{
		get { return _openStoreCoinsTab; }
		set { _openStoreCoinsTab = value; }
	}
	
	public bool TestVersion
	{
		get { return _testVersion; }
		set { _testVersion = value; }
	}

    public bool UseCoinsTest
    {
        get { return _useCoinsTest; }
        set { _useCoinsTest = value; }
    }

    public bool UseStreetTest
    {
        get { return _useStreetTest; }
        set { _useStreetTest = value; }
    }
	
	/// <summary>
	/// Wipes every PlayerPrefs key and the store, then marks the tutorial finished. Setting _sound
	/// to false before changeSound makes the toggle land on true, so Sound is written back as 1 and
	/// sound ends up on.
	/// </summary>
	public void NoUsarResetGame()
	{
		Debug.LogError ("********************   RESET GAME   ********************");
		PlayerPrefs.DeleteAll();
		MyStore.Instance.ResetStore();
		setTutorialFinished();
		_sound = false;
		changeSound();
	}


	public Parser FacebookStorage
	{
		get { return _facebookStorage; }
	}

	public bool NoShareInGameOver { get; set; }
	
	public bool ReceivingGifts
	{
		get{ return _receivingGifts;}
		set{ _receivingGifts = value;}
	}
	
	public bool GiftSent { get; set; }
	
	public int GuiRateShowedTimes
	{
		get{ return _GuiRateShowedTimes;} 
		set{ _GuiRateShowedTimes = value;}
	}

    #region Sincronizacion Facebook
		
		/// <summary>
		/// These are the five PlayerPrefs keys exchanged with the remote storage, handled as ints
		/// in both sync directions.
		/// </summary>
		private List<string> getOptionsKeysToSync()
		{
			List<string> keys = new List<string>();
			keys.Add("CharacterTypeAndroid");
			keys.Add("BoardTypeAndroid");
			keys.Add("SkinTypeAndroid");
			keys.Add("TutorialFinishedAndroid");
			keys.Add("Sound");
			return keys;
		}
		
		public delegate void LoadSyncDelegate();
		
		private LoadSyncDelegate _loadSyncCallback;
		/// <summary>
		/// Keeps the storage and callback even when storage is unavailable; in that case nothing is
		/// synced and the callback is not invoked.
		/// </summary>
		public void LoadSyncFacebook(Parser storage, LoadSyncDelegate callback)
		{
			_loadSyncCallback = callback;
			_facebookStorage = storage;
			if(storage.available)
			{
				Debug.Log("LoadSyncFacebook()");
				MyStore.Instance.SyncParse(LoadSyncFacebookCallback);
			}
		}
		
		/// <summary>
		/// Runs after the store sync. Overwrites the option keys with any remote values, then
		/// reloads and applies the sound flag. Saves and reloads the store, reinitializes the game
		/// if it is still waiting, and finally calls the caller's callback.
		/// </summary>
		private void LoadSyncFacebookCallback()
		{
			Debug.Log("LoadSyncFacebookCallback()");
			foreach(string key in getOptionsKeysToSync())
			{
				setKeyFBtoPP(key,typeof(int),_facebookStorage);
			}
			_sound = PlayerPrefs.GetInt("Sound", 1) == 1 ? true : false;
			if(Game.Instance != null)
			{
				Game.Instance.Sounds.setEnabled(_sound);
				Game.Instance.Music.setEnabled(_sound);
			}
			
			MyStore.Instance.Save();
			MyStore.Instance.LoadProducts();
			if(Game.Instance != null && Game.Instance.GameState == eGameState.wait)
			{
				Game.Instance.Init();
			}
			
			if(_loadSyncCallback != null)
				_loadSyncCallback();
		}
		
		public delegate void SaveSyncFacebookDelegate(bool result);
		
		/// <summary>
		/// The result reaches the callback asynchronously after the save; with no usable storage
		/// the callback gets false at once.
		/// </summary>
		public void SaveSyncFacebook(SaveSyncFacebookDelegate callback)
		{
			if(_facebookStorage != null && _facebookStorage.available)
			{
				MyStore.Instance.SyncPPtoFB();
				
				foreach(string key in getOptionsKeysToSync())
				{
					setKeyPPtoFB(key,typeof(int),_facebookStorage);
				}
				_facebookStorage.Save((Parser storage,bool result) => 
      			{
					Debug.Log("SaveSyncFacebook callback");
					if(callback != null)
						callback(result);
				});
				
			}else if(callback != null)
			{
				callback(false);
			}
		}
		
		/// <summary>
		/// Keeps the larger int of the two sides. A higher local value is written remotely;
		/// otherwise, including on a tie, the remote value overwrites PlayerPrefs. Missing keys
		/// count as 0, e.g. local 7 with no remote key writes 7 remotely. Types other than int do
		/// nothing.
		/// </summary>
		private void setKeytoMax(string pKey,System.Type pType,Parser storage)
		{
			if(pType.Equals(typeof(int)))
			{
				int settingPP = PlayerPrefs.GetInt(pKey,0);
				int settingFB = storage.GetInt(pKey,0);
				if(settingPP > settingFB)
				{
					storage.Set(pKey,settingPP);
				}else
				{
					PlayerPrefs.SetInt(pKey,settingFB);
				}
			
			}
		}
		
		/// <summary>
		/// Copies only keys present remotely, so local values survive for keys never saved; only
		/// int and string are handled.
		/// </summary>
		private void setKeyFBtoPP(string pKey,System.Type pType,Parser storage)
		{
			if(storage.KeyExists(pKey))
			{
				if(pType.Equals(typeof(int)))
				{
					PlayerPrefs.SetInt(pKey, storage.GetInt(pKey, 0));
				}else if(pType.Equals(typeof(string)))
				{
					PlayerPrefs.SetString(pKey,storage.GetString(pKey,string.Empty));
				}
			}
		}
		
		/// <summary>
		/// Mirrors setKeyFBtoPP, copying only keys that exist in PlayerPrefs.
		/// </summary>
		private void setKeyPPtoFB(string pKey,System.Type pType,Parser storage)
		{
			if(PlayerPrefs.HasKey(pKey))
			{
				if(pType.Equals(typeof(int)))
				{
					storage.Set(pKey,PlayerPrefs.GetInt(pKey,0));
				}else if(pType.Equals(typeof(string)))
				{
					storage.Set(pKey,PlayerPrefs.GetString(pKey,string.Empty));
				}
			}
		}

    #endregion //--------------------------------------
	
	/////////////////////////////////////
	// Tipo de Personaje ////////////////
	public eCharacterType getCharacterType()
	{
		// The character defaults to enum value 1 when unset, while board and skin default to 0.
		return (eCharacterType)PlayerPrefs.GetInt("CharacterTypeAndroid", 1);
	}
	
	public void setCharacterType( eCharacterType pType)
	{
		PlayerPrefs.SetInt("CharacterTypeAndroid", (int)pType);
	}
	/////////////////////////////////////
	
	
	/////////////////////////////////////
	// Tipo de Skate ////////////////
	public eBoardType getBoardType()
	{
		return (eBoardType)PlayerPrefs.GetInt("BoardTypeAndroid", 0);
	}

	
	public void setBoardType( eBoardType pType)
	{
		PlayerPrefs.SetInt("BoardTypeAndroid", (int)pType);
	}
	
	public eSkinType getSkinType()
	{
		return (eSkinType)PlayerPrefs.GetInt("SkinTypeAndroid" ,0);
	}
	
	public void setSkinType( eCharacterType pCharacterType,eSkinType pSkinType)
	{
		PlayerPrefs.SetInt("SkinTypeAndroid", (int)pSkinType);
	}
	/////////////////////////////////////
	
	public bool changeSound()
	{

		// Toggles from the cached flag, not from PlayerPrefs, and persists the new value as 1 or
		// 0.
		_sound = !getSound();
		PlayerPrefs.SetInt ("Sound",_sound?1:0);
		return _sound;
	}


	
	public bool getSound()
	{
		return _sound;
	}
	
	public bool getLoginLeaderboardShowed()
	{
		return PlayerPrefs.GetInt("LoginLeaderboardShowed" ,0) == 1 ? true : false;
	}

	public void setLoginLeaderboardShowed()
	{
		PlayerPrefs.SetInt("LoginLeaderboardShowed", 1);
	}

    #region Facebook
    // **********************************************
    // Facebook
    // **********************************************
	
	public void resetShowRewardDouleCoins()
	{
		_lastDoubleCoins = System.DateTime.Now;
	}
	
	
	public int getCantRunRewardDoubleCoins()
	{
		return BxAds.GetInstance().GetIntProperty("double_coins_start_count",1);
	}

    /// <summary>
    /// Returns true once more than double_coins_time seconds (default 10) have passed since the
    /// last true result or reset, and restarts the interval when it does. The field starts at
    /// DateTime.MinValue, so the first call returns true.
    /// </summary>
    public bool getShowRewardDoubleCoins()
    {
        bool result = false;
        System.DateTime time = System.DateTime.Now;
		if((time - _lastDoubleCoins).TotalSeconds > BxAds.GetInstance().GetIntProperty("double_coins_time",10))
        {
            result = true;
            _lastDoubleCoins = time;
        }

        return result;
    }

    /// <summary>
    /// Follows the same pattern in minutes, using fb_share_repeat_show (default 5); a true result
    /// restarts the interval.
    /// </summary>
    public bool getShowFacebookShare()
    {
        bool result = false;
		
		System.DateTime time = System.DateTime.Now;
		if((time - _lastFacebookPopup).TotalMinutes > BxAds.GetInstance().GetIntProperty("fb_share_repeat_show",5))
		{
            result = true;
            _lastFacebookPopup = time;
		}

        return result;
    }
	
	public void resetShowFacebookShare()
	{
        _lastFacebookPopup = System.DateTime.Now;
	}

    /// <summary>
    /// Keeps returning true after the interval (default 30 minutes) passes, until
    /// resetShowFacebookInvite records a new time.
    /// </summary>
    public bool getShowFacebookInvite()
    {
        bool result = false;
		
		System.DateTime time = System.DateTime.Now;
		if((time - _lastFacebookInvite).TotalMinutes > BxAds.GetInstance().GetIntProperty("fb_invite_repeat_show",30))
		{
            result = true;
		}

        return result;
    }
	
	public void resetShowFacebookInvite()
	{
        _lastFacebookInvite = System.DateTime.Now;
	}

    /// <summary>
    /// Works like the invite check, with fb_sendgift_repeat_show defaulting to 60 minutes; only
    /// resetShowFacebookSendGift restarts it.
    /// </summary>
    public bool getShowFacebookSendGift()
    {
        bool result = false;

        System.DateTime time = System.DateTime.Now;
        if ((time - _lastFacebookSendGift).TotalMinutes > BxAds.GetInstance().GetIntProperty("fb_sendgift_repeat_show", 60))
        {
            result = true;
        }

        return result;
    }

    public void resetShowFacebookSendGift()
    {
        _lastFacebookSendGift = System.DateTime.Now;
    }

    #endregion

    // **********************************************

    public bool getTutorialFinished()
    {
        return PlayerPrefs.GetInt("TutorialFinishedAndroid" ,0) == 1 ? true : false;
    }

    public void setTutorialFinished()
    {
        PlayerPrefs.SetInt("TutorialFinishedAndroid", 1);
    }


    public int getBestScore()
    {
        string key = "BestScore";
        return PlayerPrefs.GetInt(key, 0);
    }

    public void reportScore(int pScore)
    {
        string key = "BestScore";
        // Stores the score only if it beats the saved best; e.g. best 120 and score 100 leaves
        // 120.
        if (PlayerPrefs.GetInt(key, 0) < pScore)
        {
            PlayerPrefs.SetInt(key, pScore);
        }
    }

    #region Gifts

    /// <summary>
    /// Gifts are stored as one JSON list of dictionaries under a single key; a missing or empty
    /// string yields a new empty list.
    /// </summary>
    public List<object> getGiftData()
    {
        string key = "Gifts";
        string strData = PlayerPrefs.GetString(key, string.Empty);
        if (strData == string.Empty)
            return new List<object>();

        return (List<object>)Facebook.MiniJSON.Json.Deserialize(strData);
    }

    public void setGiftData( List<object> data )
    {
        string key = "Gifts";
        PlayerPrefs.SetString(key, Facebook.MiniJSON.Json.Serialize(data));
    }

    // el regalo debe removerse si el jugador lo obtuvo
    public void ReceiveGift(int id)
    {
		// Finds the first gift whose id parses to the given id and removes it; when none matches,
		// the list is written back unchanged. The cast means each id must be stored as a string.
		List<object> listGift = getGiftData();
		
		int index = 0;
		int idx = -1;
		foreach(Dictionary<string, object> dic in listGift)
        {
			if(int.Parse((string)dic["id"]) == id)
            {
				idx = index;
				break;
			}
            index++;
        }

		if(idx != -1)
			listGift.RemoveAt(idx);

		setGiftData(listGift);
    }

	/// <summary>
	/// Returns one more than the largest id, or 0 for an empty list; e.g. ids 0, 3 and 1 give 4.
	/// Parsing through ToString accepts both numeric and string ids.
	/// </summary>
	public int GenerateInternalGiftId(List<object> data)
	{
		int newId = 0;
		foreach(Dictionary<string, object> dic in data)
        {
			int id = int.Parse(dic["id"].ToString());
			if(id >= newId)
				newId = id+1;
		}
		return newId;
	}

    #endregion
	
	#region Sincronizacion con Parse
	/// <summary>
	/// Coin stock at the last sync save, which SaveSyncPending compares against to detect changes.
	/// </summary>
	private float 					_lastSaveCoins;
	
	/// <summary>
	/// Sets the baseline to the current coin stock and clears the pending flag; until this runs,
	/// the baseline is 0.
	/// </summary>
	public void initSaveSyncPending()
	{
		_lastSaveCoins = MyStore.Instance.FindCoin().Stock;
		_parseSavePending = false;
	}
	
	public void setSaveSyncPending()
	{
		_parseSavePending = true;
	}
	
	/// <summary>
	/// Saves only if coins changed since the baseline or a save was flagged, then refreshes the
	/// baseline and clears the flag. No callback is passed, so the save result is dropped.
	/// </summary>
	public void SaveSyncPending()
	{
		var currentCoins = MyStore.Instance.FindCoin().Stock;
		if(_lastSaveCoins != currentCoins || _parseSavePending)
		{
			this.SaveSyncFacebook(null);
			_lastSaveCoins = currentCoins;
			_parseSavePending = false;
		}
	}
	
	#endregion

	#region Misiones
	public int getMaxMissionTier()
	{
		return PlayerPrefs.GetInt("missionT_" ,0);
	}


	public void setMaxMissionTier( int pTier)
	{
		PlayerPrefs.SetInt("missionT_", pTier);
	}

	public int getMaxMissionRewardLevel()
	{
		return PlayerPrefs.GetInt("missionRL_" ,0);
	}
	
	public void setMaxMissionRewardLevel( int pTier)
	{
		PlayerPrefs.SetInt("missionRL_", pTier);
	}
	
	public eMissionState getMissionState( Mission pMission)
	{
		// Per-mission keys append the mission Id to a prefix, e.g. Id 12 gives missionS_12; unset
		// values read as 0.
		return (eMissionState)PlayerPrefs.GetInt("missionS_" + pMission.Id ,0);
	}

	public void setMissionState( Mission pMission)
	{
		PlayerPrefs.SetInt("missionS_" + pMission.Id, (int)pMission.State);
	}
	
	public int getMissionProgress( Mission pMission)
	{
		return PlayerPrefs.GetInt("missionP_" + pMission.Id ,0);
	}
	
	public void setMissionProgress( Mission pMission)
	{
		PlayerPrefs.SetInt("missionP_" + pMission.Id, pMission.Progress);
	}
	
	public int getMissionCompletedOrder( Mission pMission)
	{
		return PlayerPrefs.GetInt("missionCO_" + pMission.Id ,0);
	}

	public void setMissionCompletedOrder( Mission pMission)
	{
		PlayerPrefs.SetInt("missionCO_" + pMission.Id, pMission.CompletedOrder);
	}
	
	public eMissionRewardState getMissionRewardState( MissionReward pMission)
	{
		return (eMissionRewardState)PlayerPrefs.GetInt("missionRS_" + pMission.Id ,0);
	}
	
	public void setMissionRewardState( MissionReward pMission)
	{
		PlayerPrefs.SetInt("missionRS_" + pMission.Id, (int)pMission.State);
	}
	
	public int getMissionRewardProgress( MissionReward pMission)
	{
		return PlayerPrefs.GetInt("missionRP_" + pMission.Id ,0);
	}
	
	public void setMissionRewardProgress( MissionReward pMission)
	{
		PlayerPrefs.SetInt("missionRP_" + pMission.Id, pMission.Progress);
	}
	
	#endregion
	
	#region Feedback
	public ePlayerLikeState getPlayerLikeGame()
	{
		return (ePlayerLikeState)PlayerPrefs.GetInt("PlayerLikeGame" ,0);
	}

	public void setPlayerLikeGame( ePlayerLikeState pLike)
	{
		PlayerPrefs.SetInt("PlayerLikeGame", (int)pLike);
	}
	#endregion
	
	#region Incentive Dialog
	public int getGameRun()
	{
		return PlayerPrefs.GetInt("GameRun" ,0);
	}

	public void addGameRun()
	{
		// Increments the run counter, starting from 0 when unset.
		PlayerPrefs.SetInt("GameRun", PlayerPrefs.GetInt("GameRun" ,0)+1);
	}
	#endregion
	
	#region GUI
	/// <summary>
	/// If cross promotion is in bubble mode, exits that mode and reports true. Otherwise, true
	/// means more than one object is tagged Gui.
	/// </summary>
	public bool getExistOtherGuis()
	{
		var result = false;
		
		if(CrossPromotionManager.GetInstance().isInBubbleMode)
		{
			CrossPromotionManager.GetInstance().ExitBubbleMode();
			result = true;
		}else if(GameObject.FindGameObjectsWithTag("Gui").Length > 1)
			result = true;
		
		return result;
	}
	#endregion

    /// <summary>
    /// Groups thousands with the current culture's separator, e.g. 1234567 becomes 1,234,567 where
    /// that separator is a comma. For es, ru and pt, commas become dots, giving 1.234.567. The #,#
    /// format renders 0 as an empty string, so 0 is returned as "0" separately.
    /// </summary>
    public string GetPointLanguage(int value)
    {
        string pointValue = value.ToString();
        if (BxAds.GetInstance().GetApplicationLanguaje() == "es")
        {
            pointValue = value.ToString("#,#").Replace(",", ".");
        }
        else if (BxAds.GetInstance().GetApplicationLanguaje() == "en")
        {
            pointValue = value.ToString("#,#");
        }
        else if (BxAds.GetInstance().GetApplicationLanguaje() == "ru")
        {
            pointValue = value.ToString("#,#").Replace(",", ".");
        }
        else if (BxAds.GetInstance().GetApplicationLanguaje() == "pt")
        {
            pointValue = value.ToString("#,#").Replace(",", ".");
        }
        else
        {
            pointValue = value.ToString("#,#");
        }

        if (value == 0)
            return "0";

        return pointValue;
    }
}
