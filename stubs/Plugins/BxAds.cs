// Stands in for the ad and services SDK (ads, remote properties, texts, daily reward, rate/share,
// leaderboards and achievements). No ad is drawn: a shown ad is printed and closes on the next
// frame, when the listeners' matching onAd...Closed runs.
//
// Kept in PlayerPrefs:
//   "BxAds.Language"        the language set by SetApplicationLanguage (default "en")
//   "BxAds.DailyRewardDate" the calendar day (yyyy-MM-dd) the last daily reward was given
//   "BxAds.DailyRewardDay"  that reward's day, 1..5 ("dia1".."dia5"); the next day given is the
//                           one after it, from 5 back to 1
// A test or a command script reaches day N by storing day N-1 and a past date.
//
// Stand-in only: FailRewardedAd.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public interface IBXListener
{
	void onAdLoadClosed();
	void onAdWinClosed();
	void onAdLoseClosed();
	void onAdExitClosed();
	void onAdRewardedClosed();
}

public class BxAds
{
	// Stand-in only: while set, a shown rewarded ad (or the free-coins offer) fails: it closes
	// with reward 0 (the free-coins callback gets false).
	public static bool FailRewardedAd;

	private const string LanguageKey = "BxAds.Language";
	private const string DailyDateKey = "BxAds.DailyRewardDate";
	private const string DailyDayKey = "BxAds.DailyRewardDay";

	private static BxAds s_instance;

	private List<IBXListener> _listeners = new List<IBXListener>();
	private BxAdsRunner _runner;
	private int _adReward;
	private bool _dailyReward;

	public static BxAds GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new BxAds();
		}
		return s_instance;
	}

	public void AddListener(IBXListener listener)
	{
		if (!_listeners.Contains(listener))
		{
			_listeners.Add(listener);
		}
	}

	public void RemoveListener(IBXListener listener)
	{
		_listeners.Remove(listener);
	}

	// ---- ads ----

	public void OnLoaded()
	{
		showAd("loading ad", l => l.onAdLoadClosed());
	}

	public void OnLose()
	{
		showAd("game over ad", l => l.onAdLoseClosed());
	}

	public void OnExitGame()
	{
		showAd("exit ad", l => l.onAdExitClosed());
	}

	public bool IsRewardedAdAvailableToShow()
	{
		return true;
	}

	public void SetAdReward(int reward)
	{
		_adReward = reward;
	}

	public int GetAdReward()
	{
		return _adReward;
	}

	public void ShowRewardedAd(string placement)
	{
		bool fail = FailRewardedAd;
		showAd("rewarded ad \"" + placement + "\"" + (fail ? " (fails)" : ""), l => l.onAdRewardedClosed(), () =>
		{
			if (fail)
			{
				_adReward = 0;
			}
		});
	}

	public bool IsGetCoinsAvailable()
	{
		return true;
	}

	public void GetCoinsPressed(Action<bool> callback)
	{
		bool fail = FailRewardedAd;
		showAd("free coins offer" + (fail ? " (fails)" : ""), null, () => callback(!fail));
	}

	public void EnterGame()
	{
	}

	public void ExitGame()
	{
	}

	public void SetBannerPosition(int position)
	{
	}

	public bool IsBannerShowing()
	{
		return false;
	}

	public void OnPurchaseCompleted()
	{
	}

	// Prints the ad and queues its close for the next frame: first the extra work, then each
	// listener still alive.
	private void showAd(string what, Action<IBXListener> toListeners, Action onClose = null)
	{
		PluginOutput.Print("[ads] " + what + " shown");
		if (_runner == null)
		{
			GameObject go = new GameObject("BxAds stand-in");
			UnityEngine.Object.DontDestroyOnLoad(go);
			_runner = go.AddComponent<BxAdsRunner>();
		}
		_runner.Queue(() =>
		{
			PluginOutput.Print("[ads] " + what + " closed");
			if (onClose != null)
			{
				onClose();
			}
			if (toListeners == null)
			{
				return;
			}
			foreach (IBXListener listener in _listeners.ToArray())
			{
				UnityEngine.Object unityObject = listener as UnityEngine.Object;
				if (unityObject is UnityEngine.Object && unityObject == null)
				{
					_listeners.Remove(listener);
				}
				else
				{
					toListeners(listener);
				}
			}
		});
	}

	// ---- properties and texts ----

	public int GetIntProperty(string key, int defaultValue)
	{
		return defaultValue;
	}

	public string GetLanguageValue(string key)
	{
		return key;
	}

	public string GetApplicationLanguaje()
	{
		return PlayerPrefs.GetString(LanguageKey, "en");
	}

	public void SetApplicationLanguage(string language)
	{
		PlayerPrefs.SetString(LanguageKey, language);
	}

	// ---- daily reward ----

	public void DailyRewardInit(bool enabled)
	{
		_dailyReward = enabled;
	}

	// True once a calendar day: the first call on a new day gives the next day's reward.
	public bool IsDailyRewardAvailable()
	{
		string today = DateTime.Now.ToString("yyyy-MM-dd");
		if (!_dailyReward || PlayerPrefs.GetString(DailyDateKey, "") == today)
		{
			return false;
		}
		PlayerPrefs.SetInt(DailyDayKey, PlayerPrefs.GetInt(DailyDayKey, 0) % 5 + 1);
		PlayerPrefs.SetString(DailyDateKey, today);
		PlayerPrefs.Save();
		return true;
	}

	public string GetDailyRewardId()
	{
		return "dia" + Math.Max(1, PlayerPrefs.GetInt(DailyDayKey, 0));
	}

	// ---- rate, share, events, Google Play ----

	public void OnRate(string url)
	{
		PluginOutput.Print("[rate] " + url);
	}

	public void OnShare(string message)
	{
		PluginOutput.Print("[share] " + message);
	}

	public void SaveEvent(string category, string action, string label, string value)
	{
	}

	public void GPGReportScore(int score, string leaderboardId)
	{
		PluginOutput.Print("[google play] score " + score + " to " + leaderboardId);
	}

	public void GPGShowLeaderboard(string leaderboardId)
	{
		PluginOutput.Print("[google play] leaderboard " + leaderboardId);
	}

	public void GPShowAchievements()
	{
		PluginOutput.Print("[google play] achievements");
	}

	public void GPUnlockIncrementalAchievement(string achievementId, int steps)
	{
		PluginOutput.Print("[google play] achievement " + achievementId + " +" + steps);
	}

	public void ShowGooglePlus()
	{
		PluginOutput.Print("[google play] sign-in button shown");
	}

	public void HideGooglePlus()
	{
		PluginOutput.Print("[google play] sign-in button hidden");
	}
}

// Stand-in only: the hidden scene object that closes the shown ads one frame later. BxAds makes
// it again when it was destroyed (for instance by a reset of the scene).
public class BxAdsRunner : MonoBehaviour
{
	public void Queue(Action close)
	{
		StartCoroutine(closeNextFrame(close));
	}

	private IEnumerator closeNextFrame(Action close)
	{
		yield return null;
		close();
	}
}
