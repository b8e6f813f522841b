/*
 * Holds compile-time constants shared by the rest of the game: leaderboard and achievement
 * identifiers, names of saved-setting keys, share and gift settings, street and lane geometry,
 * movement tuning, prices, time scale and prompt thresholds. The class has no state or methods;
 * every member is const, so its value is copied into each place that reads it when that code is
 * compiled.
 */
using UnityEngine;

public class Common
{
	public const string IDLeaderBoardScore = "YOUR_LEADERBOARD_SCORE_ID";
	
	public const string IDAchievementDistance1 = "YOUR_ACHIEVEMENT_DISTANCE1_ID";
	public const string IDAchievementDistance2 = "YOUR_ACHIEVEMENT_DISTANCE2_ID";
	public const string IDAchievementDistance3 = "YOUR_ACHIEVEMENT_DISTANCE3_ID";
	
	public const string IDAchievementCoins1 = "YOUR_ACHIEVEMENT_COINS1_ID";
	public const string IDAchievementCoins2 = "YOUR_ACHIEVEMENT_COINS2_ID";
	
	/// <summary>
	/// As a const bool, any branch on this flag is settled at compile time, and the branch not
	/// taken becomes unreachable code.
	/// </summary>
	public const bool NOIAP = true;
	
	public const string keyTutorialFinished = "TutorialFinishedAndroid"; // (bool) if the tutorial has been finished 
	public const string keyCharacterType = "CharacterTypeAndroid";
	public const string keyBoardType = "BoardTypeAndroid";
	public const string keySkinType = "SkinTypeAndroid";
  public const string urlRate = "https://play.google.com/store/apps/details?id=com.example.busrush";
  public const string facebookShareLink = "https://apps.facebook.com/busrush/?fb_source=feed";
  public const string facebookSharePictureUrl = "http://gamestudio.example/gamesfiles/busrush/facebook/highscore.jpg";
  public const string facebookShareCharacterPictureUrl = "http://gamestudio.example/gamesfiles/busrush/facebook/";
  public const string facebookGiftBoard = "YOUR_FACEBOOK_GIFT_BOARD_ID";
  public const string facebookGiftCoin = "YOUR_FACEBOOK_GIFT_COIN_ID";
  public const string facebookGiftRuby = "YOUR_FACEBOOK_GIFT_RUBY_ID";
  public const int facebookGiftCoinQuantity = 2000;
  public const int facebookGiftBoardQuantity = 5;
  public const int facebookGiftRubyQuantity = 5;
	
	public const float cStreetWidth = 9.5f;
	/// <summary>
	/// Derived from the street width so the three lanes together span exactly the street: 9.5 / 3
	/// gives about 3.1667 per lane, and changing the street width rescales the lanes with it.
	/// </summary>
	public const float cLaneWidth = cStreetWidth / 3;

    // player movement
    public const float cSpeedSmoothing = 2.0f;
    public const float cGravity = 36.0f;
	
	public const float cPositionFactor = 0.000125f;

    //prices
    public const float cBoardsPrice = 300.0f;
    public const float cRubiesPrice = 500.0f;
    public const float cFreeCoins = 300.0f;
    public const float cFreeCoinsVideo = 1500.0f;

	// timescale
	public const float cTimeScale = 1.1f;
	
	// gui
	public const string guiPauseName = "GuiMissions";

	public const int cShowLikeRuns = 6;
	public const int cShowRateRuns = 6;
    public const int cShowRateCount = 1;
}
