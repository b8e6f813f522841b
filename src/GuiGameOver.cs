/*
 * Shows the end-of-run screen in front of the camera named "Gui Camera". Start positions the
 * screen, sets fonts and numbers, and spawns the chosen character posed as a record-holder or a
 * loser. It also drops the double-coins offer when that offer cannot apply. Input stays off until
 * ShowButtons clears _waitingAds, and ShowAds hands the loss to BxAds one second after Start.
 * Touches are raycast against _layer, a button acts only when a touch begins and ends on that same
 * object, and each action passes control to Game, Configuration or the store.
 */
using UnityEngine;

public class GuiGameOver : MonoBehaviour
{
	[SerializeField]private LayerMask _layer;
	[SerializeField]private GameObject btn_restart;
	[SerializeField]private GameObject btn_mainmenu;
	[SerializeField]private GameObject btn_doublecoins;
	[SerializeField]private GameObject btn_morecoins;
	[SerializeField]private GameObject btn_facebook;
	[SerializeField]private TextMesh text_coins;
	[SerializeField]private TextMesh text_ruby;
	[SerializeField]private TextMesh text_score;
	[SerializeField]private TextMesh text_coinsRace;
	[SerializeField]private TextMesh text_scoreLabel;
	[SerializeField]private TextMesh text_share;

	[SerializeField]private GameObject AndroidObjects;
	[SerializeField]private GameObject Buttons;
	[SerializeField]private GameObject panelGameOver;

	private Camera _camera;
	private GameObject _player;
	/// <summary>
	/// While true, Update ignores all input; activateTouch clears it one second after
	/// sharedCallBack runs.
	/// </summary>
	private bool _waitingFacebookLogin;
	/// <summary>
	/// True from Start until ShowButtons runs, so no button can be pressed before the ad step is
	/// over.
	/// </summary>
	private bool _waitingAds;
	/// <summary>
	/// Object hit by the last touch that began; OnPointerEnded compares against it, so dragging
	/// from one button onto another does nothing.
	/// </summary>
	private GameObject _buttonBeganPressed;
	
	// Use this for initialization
	void Start ()
	{
		// A camera with this name must exist, since _camera is used right below; if several share
		// the name, the last one found is kept.
		foreach(Camera cam in Camera.allCameras){
			if(cam.name == "Gui Camera"){
				_camera = cam;
			}
		}
		
		// Places the screen 10 units in front of the GUI camera along z.
		this.transform.position = new Vector3( _camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z+10);
		
		AndroidObjects.SetActive(false);
		
		SetFontToTexts ();
		SetTexts();

		// Spawns the configured character at the screen position offset by (0, -1, -3), turned to
		// face the camera, and parents it so it moves with the screen.
		_player = (GameObject)Instantiate(Game.Instance.getPrefabsList().getPlayer(Configuration.Instance.getCharacterType()),this.transform.position - Vector3.up - (Vector3.forward *3),Quaternion.Euler(8,186,0));
		_player.transform.parent = this.transform;
		// Layers are not inherited, so every child of the character is set to layer 8 as well.
		SetLayerRecursively(_player,8);

		// A new record poses the character idle and a bit lower than the losing pose (y +1.05
		// instead of +1.4). "Player9(Clone)" is always scaled 2.5, while others get 3 or 3.43.
		if(Game.Instance.NewRecord)
		{
			_player.GetComponent<PlayerController>().setAnimate(eCharacterState.Idle);
			_player.transform.localPosition = new Vector3(_player.transform.localPosition.x,_player.transform.localPosition.y + 1.05f,_player.transform.localPosition.z);
			if(_player.name.Equals("Player9(Clone)") == false)
				_player.transform.localScale = new Vector3(3f,3f,3f);
			else
				_player.transform.localScale = new Vector3(2.5f,2.5f,2.5f);
		}
		else{
			_player.GetComponent<PlayerController>().setAnimate(eCharacterState.LoseGame);
			_player.transform.localPosition = new Vector3(_player.transform.localPosition.x,_player.transform.localPosition.y + 1.4f,_player.transform.localPosition.z);
			if(_player.name.Equals("Player9(Clone)") == false)
				_player.transform.localScale = new Vector3(3.43f,3.43f,3.43f);
			else
				_player.transform.localScale = new Vector3(2.5f,2.5f,2.5f);
		}

		bool isAvailableAds = BxAds.GetInstance().IsRewardedAdAvailableToShow();
		bool isDoubleCoinsTooSoon = !Configuration.Instance.getShowRewardDoubleCoins();

		// The double-coins offer is removed when no rewarded ad is ready, no coins were collected
		// this run, the run count is still at or below the configured threshold, or the offer was
		// shown too recently.
		if(!isAvailableAds || Game.Instance.getCoinsCount() == 0 || Configuration.Instance.getGameRun() <= Configuration.Instance.getCantRunRewardDoubleCoins() || isDoubleCoinsTooSoon)
		{
			relocatePanel();
		}

	    // Both stay hidden here; Buttons comes back only through ShowButtons.
	    btn_facebook.SetActive(false);
		Buttons.SetActive(false);

		_waitingAds = true;
		// Waits one second before handing the loss to BxAds.
		Invoke("ShowAds", 1f);
	}

	void ShowAds()
	{
		BxAds.GetInstance().OnLose();
	}

	/// <summary>
	/// Public so other code can re-enable input once the ad step ends; until then Update skips
	/// leerTouch.
	/// </summary>
	public void ShowButtons()
	{
		Buttons.SetActive(true);
		_waitingAds = false;
	}

	void OnDestroy()
	{
		// Clears the flag whenever the screen is destroyed, whichever path closed it.
		Configuration.Instance.NoShareInGameOver = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!_waitingFacebookLogin && !_waitingAds)
			leerTouch();
	}

	public void SetTexts()
	{
		// In the test version both labels keep the text set in the scene.
		if(!Configuration.Instance.TestVersion)
		{
			text_scoreLabel.text = BxAds.GetInstance().GetLanguageValue("score_text");
			text_share.text = BxAds.GetInstance().GetLanguageValue("share_title");
		}

		// Positive values go through GetPointLanguage; zero and below use plain ToString, because
		// the "#,#" format renders 0 as an empty string.
		if(MyStore.Instance.FindProduct("keys").Quantity > 0)
			text_ruby.text = GetPointLanguage((int)MyStore.Instance.FindProduct("keys").Quantity);
		else
			text_ruby.text = MyStore.Instance.FindProduct("keys").Quantity.ToString();

		if(MyStore.Instance.FindCoin().Stock > 0)
			text_coins.text = GetPointLanguage((int)MyStore.Instance.FindCoin().Stock);
		else
			text_coins.text = MyStore.Instance.FindCoin().Stock.ToString();

		if(Game.Instance.getScore() > 0)
			text_score.text = GetPointLanguage(Game.Instance.getScore());
		else
			text_score.text = Game.Instance.getScore().ToString();

		if(Game.Instance.getCoinsCount() > 0)
			text_coinsRace.text = GetPointLanguage(Game.Instance.getCoinsCount());
		else
			text_coinsRace.text = Game.Instance.getCoinsCount().ToString();
	}

	/// <summary>
	/// Adds thousands grouping, so 1234567 becomes "1,234,567" for "en" and any unlisted language,
	/// and "1.234.567" for "es", "ru" and "pt" once commas become dots. The comma is the current
	/// culture's group separator, so other cultures give other output.
	/// </summary>
	string GetPointLanguage (int value)
	{
		string finalValue = value.ToString();

		if(BxAds.GetInstance().GetApplicationLanguaje() == "es")
		{
			finalValue = value.ToString("#,#").Replace(",", ".");
		}
		else if(BxAds.GetInstance().GetApplicationLanguaje() == "en")
		{
			finalValue = value.ToString("#,#");
		}
		else if(BxAds.GetInstance().GetApplicationLanguaje() == "ru")
		{
			finalValue = value.ToString("#,#").Replace(",", ".");
		}
		else if(BxAds.GetInstance().GetApplicationLanguaje() == "pt")
		{
			finalValue = value.ToString("#,#").Replace(",", ".");
		}
		else
			finalValue = value.ToString("#,#");

		return finalValue;
	}

	void leerTouch ()
	{
		// Escape returns straight to the in-game scene, skipping the rate prompt that MainMenu may
		// open.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
		   Game.Instance.LoadSceneIngame();
		}
		
		foreach(Touch touch in Input.touches)
		{
			Vector3 pos = Vector3.zero;
			pos.x = touch.position.x;
			pos.y = touch.position.y;	
			
			// Ended is checked before Began, and each touch is handled according to its own phase
			// in the frame.
			if (touch.phase == TouchPhase.Ended)
			{
				OnPointerEnded(pos);
			}
			
			if (touch.phase == TouchPhase.Began)
			{
				OnPointerBegan(pos);
			}
		}
	}

	void OnPointerBegan (Vector3 position)
	{
		RaycastHit hit = new RaycastHit();
		_buttonBeganPressed = null;
		// Rays reach 20 units and hit only colliders in _layer; a miss clears the remembered
		// button.
		if (Physics.Raycast(_camera.ScreenPointToRay(position), out hit, 20f, _layer))
		{
			_buttonBeganPressed = hit.transform.gameObject;
		}
	}
	
	void OnPointerEnded (Vector3 position)
	{
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(_camera.ScreenPointToRay(position), out hit, 20f, _layer))
		{
			GameObject button = hit.transform.gameObject;
			
			// Only a press that began on this same object counts.
			if(button == _buttonBeganPressed)
			{
				if(button == btn_restart)
				{
					Restart();
				}
				if(button == btn_mainmenu)
				{
					MainMenu();
				}
				if(button == btn_doublecoins)
				{
					DoubleCoins();
				}
				
				// The more-coins button does nothing in the test version.
				if(!Configuration.Instance.TestVersion && button == btn_morecoins)
				{
					MoreCoins();
				}
			}
		}
	}

	void Restart ()
	{
		Game.Instance.setRestart();
	}

	void MainMenu ()
	{
		// The rate screen opens instead of the in-game scene only while the like state is Default,
		// enough runs have been played, and the shown-count is within the limit. The check uses
		// <=, so with a limit of 3 the prompt can appear at counts 0 through 3.
		ePlayerLikeState state = Configuration.Instance.getPlayerLikeGame();

		bool showRate = false;
		if(state == ePlayerLikeState.Default && 
		   Configuration.Instance.getGameRun() >= BxAds.GetInstance().GetIntProperty("showRateRuns",Common.cShowRateRuns) &&
		   Configuration.Instance.GuiRateShowedTimes <= BxAds.GetInstance().GetIntProperty("ShowRateCount",Common.cShowRateCount) )
		{
			showRate = true;
		}

		if(showRate)
		{
			Game.Instance.changeGui("GuiRate");
			// Records game over as the screen GuiRate was opened from, then counts this showing.
			Configuration.Instance.LastGui = eScene.gameover;
			Configuration.Instance.GuiRateShowedTimes ++;
		}else
		{
			Game.Instance.LoadSceneIngame();
		}
	}

	public void DoubleCoins ()
	{
        // Requests a rewarded ad tagged "setGameOver", resets the double-coins timing and destroys
        // the button, so the offer can't be taken twice on this screen.
        Game.Instance.ShowRewardedAd("setGameOver");
        // destruir el boton
        Configuration.Instance.resetShowRewardDouleCoins();
        Destroy(btn_doublecoins);
	}

	void MoreCoins ()
	{
		// The flag is set before the scene loads, so the next scene can read it and open the store
		// on the coins tab.
		Configuration.Instance.OpenStoreCoinsTab = true;
		Game.Instance.LoadSceneIngame();
	}

	void sharedCallBack(bool shared){
		// Opens the share-result popup, marked failed when sharing did not succeed, and lets input
		// back in one second later.
		GuiFacebookSharedSuccess gui = Game.Instance.addGui("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>();
		gui.Failed = !shared;
		Invoke("activateTouch",1);
	}

	void activateTouch(){
		_waitingFacebookLogin = false;
	}

	/// <summary>
	/// Grants character5 only when it isn't owned yet; the return value says whether it was
	/// granted.
	/// </summary>
	bool unlockFacebookCharacter(){
		ProductCharacter characterFacebook = MyStore.Instance.FindProductCharacter(eCharacterType.character5);
		if(characterFacebook.Quantity == 0)
		{
			MyStore.Instance.GiveFacebookCharacter();
			return true;
		}
		return false;
	}

	void SetLayerRecursively(GameObject obj, int newLayer)
	{
		obj.layer = newLayer;
	
		foreach (Transform child in obj.transform)
		{
			SetLayerRecursively(child.gameObject, newLayer);
		}
	}

	/// <summary>
	/// Russian uses RussianFont and every other language NormalFont. Each renderer material is
	/// swapped too, so that it matches the font's texture.
	/// </summary>
	void SetFontToTexts ()
	{
		if(BxAds.GetInstance().GetApplicationLanguaje() == "ru")
		{
			text_coins.font = Game.Instance.getPrefabsList().RussianFont;
			text_ruby.font = Game.Instance.getPrefabsList().RussianFont;
			text_score.font = Game.Instance.getPrefabsList().RussianFont;
			text_coinsRace.font = Game.Instance.getPrefabsList().RussianFont;
			text_scoreLabel.font = Game.Instance.getPrefabsList().RussianFont;
			text_share.font = Game.Instance.getPrefabsList().RussianFont;
			
			text_coins.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_ruby.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_score.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_coinsRace.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_scoreLabel.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_share.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;

			return;
		}
		else
		{
			text_coins.font = Game.Instance.getPrefabsList().NormalFont;
			text_ruby.font = Game.Instance.getPrefabsList().NormalFont;
			text_score.font = Game.Instance.getPrefabsList().NormalFont;
			text_coinsRace.font = Game.Instance.getPrefabsList().NormalFont;
			text_scoreLabel.font = Game.Instance.getPrefabsList().NormalFont;
			text_share.font = Game.Instance.getPrefabsList().NormalFont;
			
			text_coins.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_ruby.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_score.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_coinsRace.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_scoreLabel.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_share.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
		}
	}

	/// <summary>
	/// Runs when the double-coins offer is dropped: it moves the panel and the character to fixed
	/// world heights and destroys the unused button.
	/// </summary>
	void relocatePanel ()
	{
		Vector3 pos = panelGameOver.transform.position;
		pos.y =  -1.699563f;
		panelGameOver.transform.position = pos;

		pos = _player.transform.position;
		pos.y =  -0.02092421f;
		_player.transform.position = pos;
		
		// Remove button DoubleCoins
		Destroy(btn_doublecoins);
	}
}
