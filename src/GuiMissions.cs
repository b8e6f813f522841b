/*
 * Builds the missions screen in front of the GUI camera. Start fills a header with the progress of
 * the active reward mission, fills fixed slots with the active missions, and builds a scrolling
 * list of completed missions with each earned reward inserted after the missions that earned it.
 * Touches are raycast against _layer when they begin and when they end, and a button acts only if
 * both raycasts hit the same object. Two buttons switch between the active and completed
 * containers. Whether the game was paused when this screen opened decides which buttons are shown
 * and what Escape does.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GuiMissions : MonoBehaviour
{
    [SerializeField]
    private LayerMask _layer;
    
    [HeaderAttribute("Header")]
    [SerializeField]
    private TextMesh _textTitle;
    [SerializeField]
	private TextMesh _textDescription;
    [SerializeField]
	private TextMesh _textReward;
    [SerializeField]
	private TextMesh _textProgress;
    [SerializeField]
    private GameObject _progressBar;

    [HeaderAttribute("Buttons")]
    [SerializeField]
	private GameObject btn_resume;
    [SerializeField]
	private GameObject btn_mainmenu;
    [SerializeField]
	private GameObject btn_settings;

    [HeaderAttribute("Missions Actived")]
    [SerializeField]
    private GameObject _contenedorActivedMission;
    [SerializeField]
    private ItemGuiMission[] _missionActivedItemList;

    [SerializeField]
    private GameObject _btnCompletedMission;

    [HeaderAttribute("Missions Completed")]
    [SerializeField]
    private GameObject _contenedorCompletedMission;
    [SerializeField]
    private ItemGuiMission _missionCompletedItem;
    [SerializeField]
    private GameObject _btnActivedMission;
    [SerializeField]
    private DragStore _contenedorDrag;

	/// <summary>
	/// Found by name in Start and used for every touch raycast.
	/// </summary>
	private Camera _camera;
    /// <summary>
    /// True when opened from a paused game: resume and settings stay visible and Escape resumes
    /// instead of leaving.
    /// </summary>
    private bool _inGame = false;

    /// <summary>
    /// Object hit when the current touch began, or null; OnPointerEnded compares against it.
    /// </summary>
    private GameObject _buttonBeganPressed;

	// Use this for initialization
	void Start ()
    {
        // Called before any multiplier value below is read.
        Game.Instance.UpdateMultiplierLevel();
        
	    // If several cameras share this name, the last one found is kept.
	    foreach(Camera c in Camera.allCameras)
		{
			if(c.name == "Gui Camera")
			{
				_camera = c;
			}
		}
		// Puts the screen 10 units in front of the camera along z, within the 20-unit raycast
		// range used for touches.
		this.transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z + 10);
        
        _inGame = Game.Instance.GameState == eGameState.pause;
        if (!_inGame)
        {
            btn_resume.SetActive(false);
            btn_settings.SetActive(false);
            // Centres the main menu button horizontally once it is the only button left.
            btn_mainmenu.transform.localPosition = new Vector3(0f, btn_mainmenu.transform.localPosition.y, btn_mainmenu.transform.localPosition.z);
        }

        //Configurar Mision de Cajas
        MissionReward missionRewardActive = MissionManager.Instance.GetActiveMissionsReward();
        // Casting to float keeps the fraction from being truncated, e.g. 3 of 5 gives 0.6; it is
        // shown as "60" and also used as the bar width.
        float currentProgress = (float)missionRewardActive.Progress / (float)missionRewardActive.MissionQuantity;
        _textTitle.text = BxAds.GetInstance().GetLanguageValue("mission_title");
        _textDescription.text = BxAds.GetInstance().GetLanguageValue("mission_reward_title");
        int quantity = missionRewardActive.RewardQuantity;
        if (missionRewardActive.Reward == eMissionReward.multiplier)
        {
            // The header adds the current multiplier for multiplier rewards, e.g. quantity 1 with
            // multiplier 2 reads "x3".
            quantity += (int)Game.Instance.getScoreMultiplier();
        }
        _textReward.text = BxAds.GetInstance().GetLanguageValue("mission_reward_" + missionRewardActive.Reward) + " x" + quantity;
        _textProgress.text = String.Format(BxAds.GetInstance().GetLanguageValue("mission_progress"), ((currentProgress * 100f).ToString("n0")));
        _progressBar.renderer.material.SetFloat("_Width", currentProgress);

        loadActivedMissions();
        loadCompletedMissions();
        showActivedMissions();
	}

    void loadActivedMissions()
    {
        List<Mission> activedMissions = MissionManager.Instance.GetActiveMissions();
        //Esconder textos
        foreach (ItemGuiMission missionItem in _missionActivedItemList)
        {
            missionItem.gameObject.SetActive(false);
        }

        // There must be no more active missions than slots in _missionActivedItemList.
        for (int i = 0; i < activedMissions.Count; i++)
        {
            _missionActivedItemList[i].SetTexts(activedMissions[i]);
            _missionActivedItemList[i].gameObject.SetActive(true);
        }
    }

    void loadCompletedMissions()
    {
        ArrayList completedMissions = new ArrayList();
        List<MissionReward> rewards = MissionManager.Instance.GetCompletedRewards();
        List<Mission> missionCompleted = MissionManager.Instance.GetCompletedMissions();
        // Sorts by CompletedOrder padded to three digits, so 7 ("007") comes before 12 ("012") as
        // strings.
        missionCompleted.Sort(delegate(Mission x, Mission y) {
            return String.Compare( x.CompletedOrder.ToString("D3") , y.CompletedOrder.ToString("D3") );});
        
        // Inserts the next reward after each run of its MissionQuantity missions, e.g. rewards
        // needing 3 and then 2 give m1 m2 m3 R1 m4 m5 R2 m6.
        int rewardIndex = 0;
        int missionsSinceReward = 0;
        foreach (Mission missionFinalized in missionCompleted)
        {
            completedMissions.Add(missionFinalized);
            missionsSinceReward++;
            if (rewards != null)
            {
                if (rewardIndex < rewards.Count)
                {
                    if (missionsSinceReward == rewards[rewardIndex].MissionQuantity)
                    {
                        completedMissions.Add(rewards[rewardIndex]);
                        missionsSinceReward = 0;
                        rewardIndex++;
                    }
                }
            }
        }

        const float _space = 1.5f;
        float position = 0f;
        // Reversed so the latest completion sits at position 0, at the top of the list.
        completedMissions.Reverse();

        //Consultar el nivel del multiplicador antes de completar la mision
        int multiplierLevel = (int)Game.Instance.ScoreMultiplierLevelNoUpgraded;
        GameObject missionItem;
        foreach (object completedMission in completedMissions)
        {
            // Clones the template under the same parent and stacks each clone 1.5 units below the
            // previous one.
            missionItem = (GameObject)Instantiate(_missionCompletedItem.gameObject, Vector3.zero, Quaternion.identity);
            missionItem.transform.parent = _missionCompletedItem.transform.parent;
            missionItem.transform.localPosition = Vector3.zero + (Vector3.down * position);
           if (completedMission is Mission)
            {
                missionItem.GetComponent<ItemGuiMission>().SetTexts((Mission)completedMission);
            }
            else
            {
                MissionReward nextMissionReward = (MissionReward)completedMission;
                missionItem.GetComponent<ItemGuiMission>().SetTexts(nextMissionReward, multiplierLevel);
                if(nextMissionReward.Reward == eMissionReward.multiplier)
                {
                    multiplierLevel -= nextMissionReward.RewardQuantity;
                }
            }
            position += _space;
        }
        // The template itself is hidden so that only the clones show.
        _missionCompletedItem.gameObject.SetActive(false);

        // The drag limit is the offset of the last item, e.g. four items leave position at 6 and
        // the limit at 4.5.
        _contenedorDrag.LimitRight = position - (_space * 1f);
    }

    void Update()
    {
        leerTouch();
    }
    
    void leerTouch()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
		{
            if(_inGame)
            {
                Resume();
            }
            else
            {
                MainMenu();
            }
        }

        // Ended is checked before Began, so a touch ending this frame is matched against the
        // object stored when it began.
        foreach (Touch t in Input.touches)
        {
            Vector3 finger = Vector3.zero;
            finger.x = t.position.x;
            finger.y = t.position.y;
            if (t.phase == TouchPhase.Ended)
            {
                OnPointerEnded(finger);
            }
            if (t.phase == TouchPhase.Began)
            {
                OnPointerBegan(finger);
            }
        }
    }
    
    void OnPointerBegan(Vector3 position)
	{
        RaycastHit hit = new RaycastHit();
        _buttonBeganPressed = null;

        if (Physics.Raycast(_camera.ScreenPointToRay(position), out hit, 20, _layer))
        {
            _buttonBeganPressed = hit.transform.gameObject;
        }
	}

    void OnPointerEnded(Vector3 position)
    {
        RaycastHit hit = new RaycastHit();

        if (Physics.Raycast(_camera.ScreenPointToRay(position), out hit, 20, _layer))
        {
            GameObject buttonEnded = hit.transform.gameObject;
            // A tap only counts if it ends on the same object it began on, so sliding off a button
            // cancels it.
            if (buttonEnded == _buttonBeganPressed)
            {
                if (buttonEnded == btn_resume)
                {
                    Resume();
                }
                if (buttonEnded == btn_mainmenu)
                {
                    MainMenu();
                }
                if (buttonEnded == btn_settings)
                {
                    Settings();
                }
                if (buttonEnded == _btnActivedMission)
                {
                    showActivedMissions();
                }
                if (buttonEnded == _btnCompletedMission)
                {
                    showCompletedMissions();
                }
            }
        }
    }
    
    void Resume()
	{
        BxAds.GetInstance().EnterGame();
		// Time stays almost frozen rather than normal while GuiCountDown takes over.
		Time.timeScale = 0.000001f;
		Game.Instance.changeGui("GuiCountDown");
	}
	
	void MainMenu()
	{
		// Normal time scale is restored before the scene is reloaded.
		Time.timeScale = Common.cTimeScale;
		Game.Instance.LoadSceneIngame();
	}
    
    void Settings()
	{
        Game.Instance.changeGui("GuiSettings");
	}

    void showCompletedMissions()
    {
        _contenedorActivedMission.SetActive(false);
        _contenedorCompletedMission.SetActive(true);
    }

    void showActivedMissions()
    {
        _contenedorActivedMission.SetActive(true);
        _contenedorCompletedMission.SetActive(false);
    }
}
