// Stands in for the social sign-in SDK: signs in one local player; no friends, no gifts. What
// would be posted is printed. The session is kept in PlayerPrefs ("FacebookClient.UserId"), so
// it lasts between starts as a phone's session would. Callbacks run at once.
using System;
using UnityEngine;

namespace AlbeTix.Social.Facebook
{
	public class FacebookClient
	{
		// Stand-in only: while set, logins fail.
		public static bool FailLogin;

		private const string SessionKey = "FacebookClient.UserId";
		private const string LocalPlayerId = "local-player";

		private static FacebookClient s_instance;

		public static FacebookClient GetInstance()
		{
			if (s_instance == null)
			{
				s_instance = new FacebookClient();
			}
			return s_instance;
		}

		public bool IsLoggedIn
		{
			get { return UserId != null; }
		}

		public string UserId
		{
			get { return PlayerPrefs.HasKey(SessionKey) ? PlayerPrefs.GetString(SessionKey) : null; }
		}

		public string UserName
		{
			get { return IsLoggedIn ? "Player" : null; }
		}

		public void Login(Action<bool> callback)
		{
			if (!FailLogin)
			{
				PlayerPrefs.SetString(SessionKey, LocalPlayerId);
				PlayerPrefs.Save();
			}
			PluginOutput.Print("[facebook] sign-in " + (FailLogin ? "failed" : "as " + UserName));
			if (callback != null)
			{
				callback(!FailLogin);
			}
		}

		public void PublishScore(int score, Action<bool> callback)
		{
			PluginOutput.Print("[facebook] score posted: " + score);
			if (callback != null)
			{
				callback(true);
			}
		}

		public void Publish(string message, Action<bool> callback)
		{
			PluginOutput.Print("[facebook] posted: " + message);
			if (callback != null)
			{
				callback(true);
			}
		}

		public int GetGiftCount()
		{
			return 0;
		}
	}
}
