/*
 * Runs the end-of-run reward screen on the GUI camera: at start it shows either a surprise chest
 * to open or the new-high-score panel, depending on flags on Game.Instance. Taps are matched by
 * raycast against button objects, and a tap counts only when it begins and ends on the same one;
 * Escape presses whichever of the three buttons is active. When both a surprise and a new record
 * are pending, _showNewRecord queues the record screen, so Resume shows it after the prize instead
 * of moving the game to its game-over state.
 */
using UnityEngine;

public class GuiRewards : MonoBehaviour
{
	
	[SerializeField]private LayerMask _layer;
	[SerializeField]private GameObject btn_openPrize;
	[SerializeField]private GameObject btn_continuePrize;
	[SerializeField]private GameObject btn_continueRecord;
	[SerializeField]private GameObject panelPrize;
	[SerializeField]private GameObject panelNewRecord;
	[SerializeField]private GameObject panelQuantity;
	[SerializeField]private TextMesh text_Score;
	[SerializeField]private TextMesh text_taptoopen;
	[SerializeField]private TextMesh text_taptocontinue;
	[SerializeField]private TextMesh text_taptocontinueprize;
	[SerializeField]private TextMesh text_newhighscore;
	[SerializeField]private TextMesh text_quantity;
	[SerializeField]private GameObject _papelitos;
	[SerializeField]private GameObject _Brightness;
	private Camera _camera;
	private GameObject _player;
	private GameObject _reward;
	/// <summary>
	/// Set in Start when a surprise and a new record are both pending; Resume clears it and shows
	/// the record screen once, so the next Resume goes to game over.
	/// </summary>
	private bool _showNewRecord;
	private bool _showFacebookPopup;
	
	/// <summary>
	/// Object hit when the current touch began; OnPointerEnded acts only if the release hits this
	/// same object, so dragging off a button cancels it.
	/// </summary>
	private GameObject _buttonBeganPressed;
		
	void Start ()
	{		
		SetFontToTexts();
		// The last camera named "Gui Camera" is kept, and the screen is then placed 10 units
		// further along world z from it so that camera sees it.
		foreach (Camera c in Camera.allCameras) {
			if(c.name=="Gui Camera")
			{
				_camera = c;				
			}
		}
		transform.position = new Vector3(_camera.transform.position.x,_camera.transform.position.y,_camera.transform.position.z+10f);
		_showNewRecord = false;
		// The prize screen takes priority; a pending record waits until the prize has been
		// collected.
		if(Game.Instance.SurpriseCollected)
		{
			if(Game.Instance.NewRecord){_showNewRecord=true;}
			showReward();			
		}
		else if(Game.Instance.NewRecord)
		{
			showNewRecord();	
		}
	}

	void Update ()
	{
		leerTouch();
	}
	
	private void leerTouch()
	{
			
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape follows the same priority as the visible buttons: open the chest first, then
			// continue past the prize, then continue past the record.
			if(btn_openPrize.activeSelf){OpenPrize();}
			else if(btn_continuePrize.activeSelf){Resume();btn_continuePrize.SetActive(false);}
			else if(btn_continueRecord.activeSelf){Resume();}			
		}
		// iterate over the touches
		foreach (Touch touch in Input.touches)
		{
			
			// calculate new end point
			Vector3 pointer = Vector3.zero;
			pointer.x = touch.position.x;
			pointer.y = touch.position.y;

			
			// determine the phase of the touch
			if (touch.phase == TouchPhase.Ended) 
			{
				OnPointerEnded(pointer);
			} 
			if (touch.phase == TouchPhase.Began) 
			{
				OnPointerBegan(pointer);	
			}

		}
	}

	
	void OnPointerBegan(Vector3 position)
	{
		RaycastHit hit = new RaycastHit();
		_buttonBeganPressed = null;
		// Rays reach 20 units and only hit colliders on _layer; a miss leaves _buttonBeganPressed
		// null, so no button fires on release.
		if( Physics.Raycast(_camera.ScreenPointToRay(position),out hit, 20, _layer.value ))
		{
			_buttonBeganPressed=hit.transform.gameObject;				
		}	
	}
	
	void OnPointerEnded(Vector3 position)
	{
		RaycastHit hit = new RaycastHit();
		if( Physics.Raycast(_camera.ScreenPointToRay(position),out hit, 20, _layer.value ))
		{
			GameObject go = hit.transform.gameObject;
			
			if(go == _buttonBeganPressed)
			{		
				if(go==btn_openPrize){OpenPrize();}
				// Hiding this button keeps a later Escape from running Resume through it again
				// once the record screen has taken over.
				if(go==btn_continuePrize){Resume();btn_continuePrize.SetActive(false);}
				if(go==btn_continueRecord){Resume();}

			}
		}
	}
	
	private void Resume()
	{
		// The first call after a prize with a pending record switches to the record screen;
		// otherwise the game state moves to showgameover.
		if(_showNewRecord){_showNewRecord=false;showNewRecord();}		
		else{Game.Instance.GameState = eGameState.showgameover;}
	}
	
	private void SetScore()
	{

		// The "#,#" format prints nothing for zero, so zero and below use plain ToString instead.
		if(Game.Instance.getScore()>0){text_Score.text = GetPointLanguage(Game.Instance.getScore());}		
		else{text_Score.text = Game.Instance.getScore().ToString();}
	}
	
	/// <summary>
	/// Groups digits with "#,#" under the current culture, then swaps commas for dots for es, ru
	/// and pt; with a comma separator, 12345 becomes "12,345" for en and any other language and
	/// "12.345" for es, ru and pt.
	/// </summary>
	private string GetPointLanguage(int value)
	{
		string result=value.ToString();
		if(BxAds.GetInstance().GetApplicationLanguaje()=="es"){result = value.ToString("#,#").Replace(",", ".");}
		else if(BxAds.GetInstance().GetApplicationLanguaje()=="en"){result = value.ToString("#,#");}
		else if(BxAds.GetInstance().GetApplicationLanguaje()=="ru"){result = value.ToString("#,#").Replace(",", ".");}
		else if(BxAds.GetInstance().GetApplicationLanguaje()=="pt"){result = value.ToString("#,#").Replace(",", ".");}
		else {result = value.ToString("#,#");}
		return result;
	}
	
	
	
	private void OpenPrize()
	{
		
		// ShowSurprise reads the chest spawned by showReward, so this must only run after
		// showReward.
		ShowSurprise();
		btn_openPrize.SetActive(false);
		btn_continuePrize.SetActive(true);
		panelQuantity.SetActive(true);
		// In the test version the localized lookup is skipped and the text keeps its scene value.
		if(!Configuration.Instance.TestVersion)
		{
			text_taptocontinueprize.text=BxAds.GetInstance().GetLanguageValue("taptocontinue_text");		
		}
	}
	
	private void showNewRecord()
	{
		_Brightness.SetActive(true);
		_papelitos.SetActive(true);
		_showFacebookPopup = false;
		panelPrize.SetActive(false);
		panelNewRecord.SetActive(true);
		btn_continueRecord.SetActive(true);
		if(!Configuration.Instance.TestVersion)
		{
			text_taptocontinue.text=BxAds.GetInstance().GetLanguageValue("taptocontinue_text");		
			text_newhighscore.text=BxAds.GetInstance().GetLanguageValue("highscore_text");
		}
		SetScore();
		// Spawns the chosen character below and in front of the screen centre, parented so it
		// moves and is destroyed with this screen.
		_player = (GameObject)Instantiate(Game.Instance.getPrefabsList().getPlayer(Configuration.Instance.getCharacterType()),transform.position - Vector3.up*0.66f + Vector3.forward,Quaternion.Euler(8, 186, 0));
		_player.transform.parent = transform;
		// The clone named "Player9(Clone)" gets scale 2.5; every other character gets 3.43.
		if(!_player.name.Equals("Player9(Clone)"))
		{
			_player.transform.localScale = new Vector3(3.43f,3.43f,3.43f);
		}
		else
		{
			_player.transform.localScale = new Vector3(2.5f,2.5f,2.5f);
		}
		// Puts the character and all its children on layer 8, the same layer used for the chest
		// and its contents.
		SetLayerRecursively(_player,8);
	
		// Queued rather than played, so it waits for any animation already running on the panel.
		panelNewRecord.animation.PlayQueued("highscore");
		
		_player.GetComponent<PlayerController>().setAnimate(eCharacterState.Reward);
		
	}
	
	private void showReward()
	{
		_Brightness.SetActive(false);
		_papelitos.SetActive(false);
		panelNewRecord.SetActive(false);
		btn_continueRecord.SetActive(false);
		btn_openPrize.SetActive(true);
		if(!Configuration.Instance.TestVersion)
		{
			text_taptoopen.text=BxAds.GetInstance().GetLanguageValue("taptoopen_text");		
		}
		panelPrize.SetActive(true);
		
		_reward = (GameObject)Instantiate(Game.Instance.getPrefabsList().getPowerUp(ePowerUpType.surprisebox),transform.position + Vector3.down*1.25f + Vector3.right * 0.2f,Quaternion.Euler(336,24,353));
		_reward.transform.parent = transform;
		_reward.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
		SetLayerRecursively(_reward,8);
		PowerUpController pwru = _reward.GetComponent<PowerUpController>();
		pwru.AnimarCofre("IdleCobre");
		pwru.Rotate=false;
	}
	
	
	private void ShowSurprise()
	{
		PowerUpController pwru = _reward.GetComponent<PowerUpController>();
		// The content, chosen by Game.Instance.SurpriseType, is placed at and parented to the
		// chest's SurprisePoint so it follows the opening chest.
		GameObject powerup = (GameObject)Instantiate(Game.Instance.getPrefabsList().getSurprise(Game.Instance.SurpriseType),pwru.SurprisePoint.position,pwru.SurprisePoint.rotation);
		powerup.transform.parent = pwru.SurprisePoint;
		SetLayerRecursively(powerup,8);
		pwru.AnimarCofre("abrirCofre");
		// SurpriseManager applies the reward, and the amount shown comes from the same
		// SurpriseController's Cantidad.
		new SurpriseManager().giveSurprise(powerup.GetComponent<SurpriseController>());
		text_quantity.text = GetPointLanguage(powerup.GetComponent<SurpriseController>().Cantidad);
	}
	
	/// <summary>
	/// Recurses depth first over the transform hierarchy; an object with no children only has its
	/// own layer set.
	/// </summary>
	private void SetLayerRecursively(GameObject obj, int newLayer){
		obj.layer = newLayer;
		foreach(Transform child in obj.transform){
			SetLayerRecursively(child.gameObject,newLayer);
		}
	}
	
	
	private void SetFontToTexts()
	{
		// Font and renderer material are swapped together, since a TextMesh draws its glyphs from
		// the renderer's material, which must match the font.
		if(BxAds.GetInstance().GetApplicationLanguaje()=="ru")
		{
			text_Score.font = Game.Instance.getPrefabsList().RussianFont;
			text_taptoopen.font = Game.Instance.getPrefabsList().RussianFont;
			text_taptocontinue.font = Game.Instance.getPrefabsList().RussianFont;
			text_taptocontinueprize.font = Game.Instance.getPrefabsList().RussianFont;
			text_newhighscore.font = Game.Instance.getPrefabsList().RussianFont;
			text_quantity.font = Game.Instance.getPrefabsList().RussianFont;
			
			
			text_Score.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_taptoopen.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_taptocontinue.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_taptocontinueprize.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_newhighscore.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_quantity.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
		}
		else
		{
			text_Score.font = Game.Instance.getPrefabsList().NormalFont;
			text_taptoopen.font = Game.Instance.getPrefabsList().NormalFont;
			text_taptocontinue.font = Game.Instance.getPrefabsList().NormalFont;
			text_taptocontinueprize.font = Game.Instance.getPrefabsList().NormalFont;
			text_newhighscore.font = Game.Instance.getPrefabsList().NormalFont;
			text_quantity.font = Game.Instance.getPrefabsList().NormalFont;
			
			text_Score.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_taptoopen.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_taptocontinue.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_taptocontinueprize.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_newhighscore.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_quantity.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
		}	
	}
}
