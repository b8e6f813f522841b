/*
 * Shows a timed popup whenever MissionManager reports a newly completed mission or mission reward.
 * While no popup is showing, Update polls the manager each frame and asks about plain missions
 * before rewards. The matching show method turns on one frame, the icon for the reward kind and
 * two localized texts, then plays the animation and the sound and schedules init after _showTimer
 * seconds. init hides everything and clears _isShowing, and only then does polling resume, so one
 * popup is visible at a time and later completions wait for the next poll.
 */
using UnityEngine;

public class GuiMissionComplete : MonoBehaviour
{
    [SerializeField]
    private GameObject _frameMission1;
    [SerializeField]
    private GameObject _frameMission2;

    [SerializeField]
    private GameObject _ruby;
    [SerializeField]
    private GameObject _coin;
    [SerializeField]
    private GameObject _board;
    [SerializeField]
    private GameObject _surprise;
    
    [SerializeField]
    private TextMesh _textMissionComplete;
    [SerializeField]
	private TextMesh _textReward;
	/// <summary>
	/// Set while a popup is on screen; Update does no polling until init clears it again.
	/// </summary>
	private bool _isShowing = false;
    /// <summary>
    /// Seconds a popup stays visible before the delayed init call hides it.
    /// </summary>
    private float _showTimer = 3f;

	// Use this for initialization
	void Start ()
    {
        init();
	}
    
    /// <summary>
    /// Runs from Start and again by name through Invoke, so renaming it would silently break the
    /// hide timer.
    /// </summary>
    void init()
    {
        _isShowing = false;
        _frameMission1.SetActive(false);
        _frameMission2.SetActive(false);
        _ruby.SetActive(false);
        _coin.SetActive(false);
        _board.SetActive(false);
        _surprise.SetActive(false);
        _textMissionComplete.gameObject.SetActive(false);
        _textReward.gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update ()
    {
        //Ver if missions completed
        if (!_isShowing)
        {
            // A reward is only queried in a frame where no plain mission is returned.
            Mission misionCompleted = MissionManager.Instance.GetNewCompletedMission();
            if (misionCompleted != null)
            {
                showSimpleMisionComplete(misionCompleted);
            }
            else
            {
                MissionReward misionRewardCompleted = MissionManager.Instance.GetNewCompletedMissionReward();
                if (misionRewardCompleted != null)
                {
                    showMisionRewardComplete(misionRewardCompleted);
                }
            }
        }
	}
    
    void showSimpleMisionComplete(Mission pMission)
    {
        _isShowing = true;
        _frameMission1.SetActive(true);
        // At most one of the four icons is active, and none is if Reward holds any other value.
        _ruby.SetActive(pMission.Reward == eMissionReward.rubies);
        _coin.SetActive(pMission.Reward == eMissionReward.coins);
        _board.SetActive(pMission.Reward == eMissionReward.boards);
        _surprise.SetActive(pMission.Reward == eMissionReward.multiplier);
        
        // The localized description is a format string picked by mission type and filled with
        // Quantity, then passed to DividirTexto with 23.
        string missionComplete = string.Format(BxAds.GetInstance().GetLanguageValue("mission_desc_" + pMission.Type), pMission.Quantity);
        missionComplete = Game.Instance.DividirTexto(missionComplete, 23);
        
        _textMissionComplete.text = missionComplete;
        _textReward.text = string.Empty;
        // Multiplier rewards get an "x" prefix, so a RewardQuantity of 2 reads "x2" followed by
        // the localized reward name.
        if (pMission.Reward == eMissionReward.multiplier)
        {
            _textReward.text = "x";
        }
        _textReward.text += pMission.RewardQuantity + " " + BxAds.GetInstance().GetLanguageValue("mission_reward_" + pMission.Reward);
        _textMissionComplete.gameObject.SetActive(true);
        _textReward.gameObject.SetActive(true);
        
        // PlayQueued waits for any clip already playing instead of cutting it off.
        animation.PlayQueued(animation.clip.name);
        Game.Instance.Sounds.PlayMissionComplete();
        // Hides the popup and allows the next poll after _showTimer seconds.
        this.Invoke("init", _showTimer);
    }
    
    void showMisionRewardComplete(MissionReward pMisionReward)
    {
        _isShowing = true;
        _frameMission2.SetActive(true);
        _ruby.SetActive(pMisionReward.Reward == eMissionReward.rubies);
        _coin.SetActive(pMisionReward.Reward == eMissionReward.coins);
        _board.SetActive(pMisionReward.Reward == eMissionReward.boards);
        _surprise.SetActive(pMisionReward.Reward == eMissionReward.multiplier);
        
        _textMissionComplete.text = BxAds.GetInstance().GetLanguageValue("mission_reward_title");
        _textReward.text = string.Empty;
        int quantity = pMisionReward.RewardQuantity;
        // For a multiplier the shown value involves the current score multiplier: once the
        // reward's state is rewarded, only the multiplier is shown; otherwise both are added, e.g.
        // multiplier 3 and RewardQuantity 1 reads "x4".
        if (pMisionReward.Reward == eMissionReward.multiplier)
        {
            if (pMisionReward.State == eMissionRewardState.rewarded)
            {
                quantity = (int)Game.Instance.getScoreMultiplier();
            }
            else
            {
                quantity += (int)Game.Instance.getScoreMultiplier();
            }
            _textReward.text = "x";
        }
        _textReward.text += quantity + " " + BxAds.GetInstance().GetLanguageValue("mission_reward_" + pMisionReward.Reward);
        _textMissionComplete.gameObject.SetActive(true);
        _textReward.gameObject.SetActive(true);
        
        animation.PlayQueued(animation.clip.name);
        Game.Instance.Sounds.PlayMissionComplete();
        this.Invoke("init", _showTimer);
    }
}
