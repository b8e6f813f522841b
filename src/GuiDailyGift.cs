/*
 * Shows the daily-gift screen. Start asks a SurpriseManager for today's gift and passes it to
 * giveDailyGift. It then lays out five day panels, with today's gift built in the centre and the
 * other days moved into four side slots. Each frame, Update reads touches and spins the gift
 * model. A button acts only when a touch begins and ends on the same object under _layer. The
 * buttons close the screen, open a surprise-box popup or start a rewarded ad, and the ad result
 * returns through onAdRewardedClosed. The shared fields gift, _dayNumber, ObjectGift and
 * _pressedBtnDouble tie these paths together and are only valid once Start has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiDailyGift : MonoBehaviour, IBXListener {

	/// <summary>
	/// Physics mask for the button raycasts in OnPointerBegan and OnPointerEnded; objects outside
	/// it cannot be tapped.
	/// </summary>
	[SerializeField]
	private LayerMask _layer;
	[SerializeField]
	private GameObject _panelPrincipal;
	[SerializeField]
	private TextMesh _TextDayTittle;
	[SerializeField]
	private TextMesh _TextDaySubTittle;
	[SerializeField]
	private GameObject _Marcador;
	[SerializeField]
	private GameObject _BtnDoubleGift;
	[SerializeField]
	private GameObject _BtnClose;
	[SerializeField]
	private GameObject _SpriteSigno;
	[SerializeField]
	private GameObject _PanelBox;
	[SerializeField]
	private GameObject _PanelBoxDouble;
	[SerializeField]
	private TextMesh _TextBtnAcceptGift;
	[SerializeField]
	private TextMesh _TextQuantityGift;
	[SerializeField]
	private TextMesh _TextQuantityGiftPopup;
	[SerializeField]
	private TextMesh _TextCongratulations;
	[SerializeField]
	private TextMesh _TextAcceptPopup;
	[SerializeField]
	private TextMesh _TextDay1;
	
	[SerializeField]
	private TextMesh _TextDay2;
	
	[SerializeField]
	private TextMesh _TextDay3;
	
	[SerializeField]
	private TextMesh _TextDay4;
	
	[SerializeField]
	private TextMesh _TextDay5;
	[SerializeField]
	private GameObject _BtnAcceptGift;
	[SerializeField]
	private GameObject _BtnAcceptPopupSurprise;
	[SerializeField]
	private GameObject _PopupSurprise;
	[SerializeField]
	private GameObject _Brightness;
	[SerializeField]
	private GameObject _panelCoins;
	[SerializeField]
	private GameObject _panelCharacter;
	[SerializeField]
	private GameObject _panelRuby;
	[SerializeField]
	private GameObject _panelBoard;
	[SerializeField]
	private GameObject _panelSurprise;
	[SerializeField]
	private GameObject _Day2Position;
	[SerializeField]
	private GameObject _Day3Position;
	[SerializeField]
	private GameObject _Day4Position;
	[SerializeField]
	private GameObject _Day5Position;
	[SerializeField]
	private GameObject _SurpriseBoxPrefab;
	[SerializeField]
	private GameObject _CoinsPrefab;
	[SerializeField]
	private GameObject _RubyPrefab;
	[SerializeField]
	private GameObject _BoardPivot;
	[SerializeField]
	private GameObject iconBoard;
	[SerializeField]
	private GameObject iconRuby;
	[SerializeField]
	private GameObject iconSkin;
	[SerializeField]
	private GameObject iconCoin;
	[SerializeField]
	private Sprite _InactiveDay;
	/// <summary>
	/// Factor applied to a coin or ruby quantity after a watched ad; with the default 2, a quantity
	/// of 150 counts up to 300.
	/// </summary>
	[SerializeField]
	private int _CantMulti = 2;

	/// <summary>
	/// Slots for the four days not shown in the centre, filled in Start in day 2 to day 5 order;
	/// SetDaysPositions moves side panels onto them by index.
	/// </summary>
	private GameObject[] positionsArray = new GameObject[4];
	private Camera _camera;
	private GameObject ObjectGift;
	/// <summary>
	/// Set only by CreateRuby, CreateCoin and CreateSurprise, so boards and characters are never
	/// spun by StartRotate.
	/// </summary>
	private bool rotateNormal = false;
	private sDailyGift gift;
	private int _dayNumber;
	/// <summary>
	/// StartRotate multiplies deltaTime by dtFactor and velocityToRotate; with both set to 10 the
	/// model turns 100 degrees per second.
	/// </summary>
	private float velocityToRotate = 0f;
	private float dtFactor = 0f;	
	private bool reward = false;
	/// <summary>
	/// Set when the double button is tapped; afterwards Escape is ignored, and ShowPopupInfoGift
	/// starts the ad for a surprise instead of opening the single box.
	/// </summary>
	private bool _pressedBtnDouble = false;
	/// <summary>
	/// Indexed by day minus one: coins, ruby, surprise, board, character.
	/// </summary>
	private GameObject[] giftsPanelsArray = new GameObject[5];
	/// <summary>
	/// Start and end values for the UpdateValues count-up animation.
	/// </summary>
	private int currentValue;
	private int currentMulti;
	private Vector3 sideToRotate = Vector3.zero;
	/// <summary>
	/// Stays null until a box popup is created; ShowPopupInfoGift checks it so that path builds the
	/// box only once.
	/// </summary>
	private GameObject _instancePanelSurprice = null;
	CrossPromotionController _CrossPromotionController;
	/// <summary>
	/// Object hit when the touch began, compared with the object hit when it ends.
	/// </summary>
	GameObject _buttonBeganPressed = null;
	void Awake(){
		// Outside debug mode the screen registers for ad callbacks here; OnDestroy and DestroyGUI
		// unregister it.
		if(!Game.Instance._debug){
			InitBxAds();
		}

	}
	// Use this for initialization
	void Start () {
		  // Fonts are chosen before SetTexts fills in the strings at the end of Start.
		  SetFontToTexts();
			SurpriseManager SurpriseManager = new SurpriseManager();
			// The gift goes to giveDailyGift at once, before the player taps any button.
			gift = SurpriseManager.getDailyGift();
			SurpriseManager.giveDailyGift(gift);
			
			_dayNumber = SurpriseManager.getDayNumber();
			// Refreshes the main menu labels by message if that menu exists; otherwise the step is
			// skipped.
			GameObject GuiMainMenu = GameObject.Find("GuiMainMenu(Clone)");
			if(GuiMainMenu != null){
				GuiMainMenu.SendMessage("SetTexts");
			}
			// Must run before any touch is handled, because the raycasts use the _camera found
			// here.
			CenterOnCamera();
			// The marker sits between today's slot and the next one. Day 2 uses the midpoint of
			// the Day2 and Day3 x values, for example -2 and -1 give -1.5, and day 3 uses 0. Days
			// 1 and 5 leave the marker untouched.
			if(_dayNumber > 1 && _dayNumber < 5){
				float xBrightnessPosition = 0f;
				if(_dayNumber == 2){
				xBrightnessPosition  = _Day2Position.transform.localPosition.x - (_Day2Position.transform.localPosition.x - _Day3Position.transform.localPosition.x)/2;
				}else if(_dayNumber == 3){
				xBrightnessPosition = 0;
				}else if (_dayNumber==4){
				xBrightnessPosition  = _Day4Position.transform.localPosition.x - (_Day4Position.transform.localPosition.x - _Day5Position.transform.localPosition.x)/2;
				}
				
				Vector3 BrightnessPosition = _Marcador.transform.localPosition;
				BrightnessPosition.x = xBrightnessPosition;
				_Marcador.transform.localPosition = BrightnessPosition;
				_Marcador.SetActive(true);
			}
			positionsArray[0] = _Day2Position;
			positionsArray[1] = _Day3Position;
			positionsArray[2] = _Day4Position;
			positionsArray[3] = _Day5Position;
			// A surprise on day 4 or 5 replaces the board or character panel with a copy of
			// _panelSurprise. The label is re-pointed so SetTexts writes into the copy. This must
			// happen before giftsPanelsArray is filled so the array holds the copies.
			sDailyGift dia4 = SurpriseManager.getDailyGift("dia4");
			sDailyGift dia5 = SurpriseManager.getDailyGift("dia5");
			if(dia4.Gift == eDailyGift.surprise){
				GameObject oldBoardPanel = _panelBoard;
				_panelBoard = (GameObject) Instantiate(_panelSurprise, _panelBoard.transform.position, 	_panelBoard.transform.localRotation);
				_panelBoard.transform.parent = transform;
				_TextDay4 = _panelBoard.transform.FindChild("Text").gameObject.GetComponent<TextMesh>();
				Destroy(oldBoardPanel);
			}
			if(dia5.Gift == eDailyGift.surprise){
				GameObject oldCharacterPanel = _panelCharacter;
				_panelCharacter = (GameObject) Instantiate(_panelSurprise, _panelCharacter.transform.position, 	_panelCharacter.transform.localRotation);
				_panelCharacter.transform.parent = transform;
				_TextDay5 = _panelCharacter.transform.FindChild("Text").gameObject.GetComponent<TextMesh>();
				Destroy(oldCharacterPanel);
			}
			giftsPanelsArray[0] = _panelCoins;
			giftsPanelsArray[1] =_panelRuby;
			giftsPanelsArray[2] =_panelSurprise;
			giftsPanelsArray[3] =_panelBoard;
			giftsPanelsArray[4] =_panelCharacter;
			
			
			
			// With an ad available, the accept button is hidden so the double button is the
			// choice. CreateBoard and CreateCharacter, called later from SetDaysPositions, reverse
			// this for their gifts.
			reward = BxAds.GetInstance().IsRewardedAdAvailableToShow();
			
			if(!reward){
				_BtnDoubleGift.SetActive(false);
				
			}else{
				_BtnAcceptGift.SetActive(false);
				
			}
			SetDaysPositions();
			SetTexts();
			ActiveCrossPromotion(false);
	}
	
	// Update is called once per frame
	void Update () {
		leerTouch();
		StartRotate();
	}

	/// <summary>
	/// The controller is looked up only when disabling, and enabling reuses that reference. Start
	/// therefore calls this with false first.
	/// </summary>
	private void ActiveCrossPromotion(bool active){
		if(!active)
		_CrossPromotionController = FindObjectOfType<CrossPromotionController>();
		if(_CrossPromotionController != null){
		_CrossPromotionController.gameObject.SetActive(active);}
	}

	/// <summary>
	/// Keeps the last camera named "Gui Camera" and places the screen 10 units ahead of it on world
	/// z.
	/// </summary>
	private void CenterOnCamera(){
		Camera[] cameras = Camera.allCameras;
		foreach (Camera C in cameras)
		{if (C.name == "Gui Camera"){ _camera = C;} }
		transform.position = new Vector3 (_camera.transform.position.x,_camera.transform.position.y,_camera.transform.position.z+10f);
	}

	private void SetTexts(){
		_TextBtnAcceptGift.text = BxAds.GetInstance().GetLanguageValue("acceptgift_text");
		_TextDayTittle.text = BxAds.GetInstance().GetLanguageValue("todaygift_text");
		// The day number is padded to two digits, so day 3 reads "03".
		_TextDaySubTittle.text = BxAds.GetInstance().GetLanguageValue("daygift_text")+" "+_dayNumber.ToString().PadLeft(2,'0');
		_TextDay1.text = BxAds.GetInstance().GetLanguageValue("daygift_text")+" "+"01";
		_TextDay2.text = BxAds.GetInstance().GetLanguageValue("daygift_text")+" "+"02";
		_TextDay3.text = BxAds.GetInstance().GetLanguageValue("daygift_text")+" "+"03";
		_TextDay4.text = BxAds.GetInstance().GetLanguageValue("daygift_text")+" "+"04";
		_TextDay5.text = BxAds.GetInstance().GetLanguageValue("daygift_text")+" "+"05";
	}
	/// <summary>
	/// Builds today's gift at index _dayNumber-1 and collects the other four panels in order. On
	/// day 3, for example, the side panels are coins, ruby, board and character. The first two (i
	/// &lt; 2) are marked as past days, and all four are placed on the Day2 to Day5 slots.
	/// </summary>
	private void SetDaysPositions(){
	GameObject[] sidePanels = new GameObject[4];
	int sideCount = 0;
	for(int i=0;giftsPanelsArray.Length>i;i++){
		if(i ==  _dayNumber-1){
			if(gift.Gift == eDailyGift.coin){
				CreateCoin();		
			}else if(gift.Gift == eDailyGift.ruby){
				CreateRuby();
			}else if(gift.Gift == eDailyGift.surprise){
				CreateSurprise();
			}else if(gift.Gift == eDailyGift.board){
				CreateBoard();
			}else if(gift.Gift == eDailyGift.character || gift.Gift == eDailyGift.skin){
				CreateCharacter();
			}
		}else{
			
			sidePanels[sideCount] = giftsPanelsArray[i];
			sideCount++;
		}
		
		}
		// Side panels are laid out on days 1 to 4, and on day 5 only for a surprise; otherwise the
		// quantity label's parent is hidden instead.
		if(_dayNumber<5 || (_dayNumber==5 && gift.Gift == eDailyGift.surprise)){
		for(int i=0;sidePanels.Length>i;i++){
			if(i < (_dayNumber-1)){
			(sidePanels[i].transform.FindChild("frame")).GetComponent<SpriteRenderer>().sprite = _InactiveDay;
			sidePanels[i].GetComponent<PanelGiftScript>().SetInactive();
			}
			sidePanels[i].SetActive(true);
			sidePanels[i].transform.position = positionsArray[i].transform.position;
		}
		}else{
			_TextQuantityGift.transform.parent.gameObject.SetActive(false);
		}
	}
	private void leerTouch(){
		    // Escape acts like the accept button unless the double button was already used.
		    if(Input.GetKeyDown(KeyCode.Escape))
		    {	if(_pressedBtnDouble == false){
		    	ShowPopupInfoGift();
				}
		    }
		        foreach(Touch touch in Input.touches){
		            // Pixel coordinates with z 0 are passed to ScreenPointToRay.
		            Vector3 position = Vector3.zero;
		            position.x = touch.position.x;
		            position.y = touch.position.y;
		            if(touch.phase == TouchPhase.Ended){
		                OnPointerEnded(position);
		            }
		             if(touch.phase == TouchPhase.Began){
		                OnPointerBegan(position);
		            }
		        }
				
	}
	
	private void OnPointerBegan(Vector3 position){
		   	
		        
		        RaycastHit hit = new RaycastHit();
		        _buttonBeganPressed = null;
		        // Rays reach at most 20 units and hit only objects on _layer.
		        if(Physics.Raycast(_camera.ScreenPointToRay(position), out hit, 20f, _layer)){
		           _buttonBeganPressed =  hit.transform.gameObject;
		        }
	}
	
	private void OnPointerEnded(Vector3 position){
		        
		        RaycastHit hit = new RaycastHit();
		        if(Physics.Raycast(_camera.ScreenPointToRay(position), out hit, 20f, _layer))
		        {
		            GameObject _touchedButton = hit.transform.gameObject;
		            // A tap counts only when the same object is hit at touch start and end, so
		            // sliding off a button cancels it.
		            if(_touchedButton == _buttonBeganPressed){
		            	if(_touchedButton == _BtnAcceptGift){
							ShowPopupInfoGift();
						}
						if(_touchedButton == _BtnDoubleGift){
							_BtnDoubleGift.SetActive(false);
							_Marcador.SetActive(false);
							_pressedBtnDouble = true;
							// Days 1 and 2 start the ad directly. Later days go through
							// ShowPopupInfoGift, which starts the ad only for a surprise that has
							// no box yet and closes the screen for other gifts.
							if(_dayNumber ==1||_dayNumber ==2){
								ShowRewardDouble();
							}else{
							ShowPopupInfoGift();}
						}
						if(_touchedButton == _BtnClose){
							Close();
						}
						if(_touchedButton == _BtnAcceptPopupSurprise){
							Close();
						}
			            }
		        }
	}
	

	private void CreateCharacter(){
		// The character is created, reparented and then placed by local position, scaled 1.5 for
		// character9 and 1.8 otherwise, and moved onto layer 8 with all its children.
		ObjectGift = (GameObject) Instantiate(Game.Instance.getPrefabsList().getPlayer(gift.Character),new Vector3(-0.2f,2f,-17f), Quaternion.Euler(8f,186f,0f));
		ObjectGift.transform.parent = transform;
		ObjectGift.transform.localPosition = new Vector3 (0,-1f,-3.976853f);
		ObjectGift.GetComponent<PlayerController>().InCharacterSelection = true;
		ObjectGift.GetComponent<PlayerController>().setSkin(gift.Skin);
		
		if(gift.Character == eCharacterType.character9){
			ObjectGift.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
		}else{
			ObjectGift.transform.localScale = new Vector3(1.8f,1.8f,1.8f);
		}
		
		SetLayerRecursively( ObjectGift, 8 );
		ObjectGift.GetComponent<PlayerController>().setAnimate(eCharacterState.Idle);
		// After placement, the model drops 0.825154 world units and the brightness drops 1 unit.
		ObjectGift.transform.position = new Vector3(ObjectGift.transform.position.x ,ObjectGift.transform.position.y -0.825154f, ObjectGift.transform.position.z);
		_Brightness.transform.position = new Vector3(_Brightness.transform.position.x ,_Brightness.transform.position.y -1f, _Brightness.transform.position.z);
		_Brightness.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
		// Characters, like boards, offer no doubling: the double button is hidden and accept is
		// shown.
		_BtnDoubleGift.SetActive(false);
		_BtnAcceptGift.SetActive(true);
		_TextQuantityGift.text = GetPointLanguage(gift.Quantity);
	
	}
	private void CreateRuby(){
		// Coins and rubies reuse objects already in the scene rather than instantiating, and are
		// spun around the up axis.
		ObjectGift = _RubyPrefab;
		ObjectGift.SetActive(true);
		sideToRotate = Vector3.up;
		velocityToRotate = 10f;
		dtFactor = 10f;
		rotateNormal = true;
		_TextQuantityGift.text = "X "+GetPointLanguage(gift.Quantity);

	}
	private void CreateBoard(){
		// The board is created under _BoardPivot with its children zeroed so it sits on the pivot,
		// and the pivot's animation plays it.
		ObjectGift = (GameObject) Instantiate(Game.Instance.getPrefabsList().getBoard(gift.Board), Vector3.zero, Quaternion.Euler(0,0,0));
		ObjectGift.transform.parent = _BoardPivot.transform;
		ObjectGift.transform.localPosition = Vector3.zero;
		ObjectGift.transform.localEulerAngles = Vector3.zero;
		_BoardPivot.animation.Play();
		foreach (Transform item in ObjectGift.transform) {
			item.localPosition = Vector3.zero;
			item.localRotation = Quaternion.identity;
		}
		ObjectGift.transform.localScale = new Vector3(1,1,1);
		SetLayerRecursively( _BoardPivot, 8 );
		_BtnDoubleGift.SetActive(false);
		_BtnAcceptGift.SetActive(true);
		_TextQuantityGift.text = BxAds.GetInstance().GetLanguageValue("new_board_daily");
	}
	private void CreateCoin(){
		ObjectGift = _CoinsPrefab;
		ObjectGift.SetActive(true);
		sideToRotate = Vector3.up;
		velocityToRotate = 10f;
		dtFactor = 10f;
		rotateNormal = true;
		_TextQuantityGift.text = "X "+GetPointLanguage(gift.Quantity);
	}
	private void CreateSurprise(){ 
		// The surprise shows a sign instead of a quantity, and both the box and the brightness are
		// lowered 0.3 units.
		_SpriteSigno.SetActive(true);
		_TextQuantityGift.gameObject.SetActive(false);
		ObjectGift = _SurpriseBoxPrefab;
		ObjectGift.transform.position = new Vector3(ObjectGift.transform.position.x ,ObjectGift.transform.position.y -0.3f, ObjectGift.transform.position.z);
		_Brightness.transform.position = new Vector3(_Brightness.transform.position.x ,_Brightness.transform.position.y -0.3f, _Brightness.transform.position.z);
		ObjectGift.SetActive(true);
		sideToRotate = Vector3.up;
		velocityToRotate = 10f;
		dtFactor = 10f;
		rotateNormal = true;
	}

	void StartRotate(){
		if(rotateNormal){
		ObjectGift.transform.Rotate(this.sideToRotate * (Time.deltaTime * dtFactor) * velocityToRotate);
		}
	}
	
	/// <summary>
	/// Only a surprise gets a popup; any other gift closes the screen. For a surprise, the main
	/// screen is hidden and the icon for the inner gift type is shown. Then either the box is built
	/// once from gift, or the ad starts if the double button was used.
	/// </summary>
	private void ShowPopupInfoGift(){
		if(gift.Gift == eDailyGift.surprise){
			this.Hide();
			if(gift.Surprise == eDailyGift.coin){
				iconCoin.SetActive(true);
			}else if(gift.Surprise == eDailyGift.ruby){
				iconRuby.SetActive(true);
			}else if(gift.Surprise == eDailyGift.board){
				iconBoard.SetActive(true);
			}else if(gift.Surprise == eDailyGift.character || gift.Surprise == eDailyGift.skin){
				iconSkin.SetActive(true);
			}
		if(_instancePanelSurprice == null){
			if(_pressedBtnDouble == false){
			_instancePanelSurprice = (GameObject) Instantiate(_PanelBox);
			_instancePanelSurprice.transform.parent = transform;
			_instancePanelSurprice.GetComponent<DailyGiftBox>().setgift(gift);
			}else{
				ShowRewardDouble();
			}
			}
			

			
		_Marcador.SetActive(false);
		}else{
			this.Close();
		}
	}
	
	/// <summary>
	/// Uses ObjectGift, which is set by the Create methods in SetDaysPositions.
	/// </summary>
	private void Hide(){
		_panelPrincipal.SetActive(false);
		_Brightness.SetActive(false);
		ObjectGift.SetActive(false);
		for(int i=0;giftsPanelsArray.Length>i;i++){
			giftsPanelsArray[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// For a surprise, Close never destroys the screen but runs ShowPopupInfoGift again, which
	/// builds no second box once one exists.
	/// </summary>
	private void Close(){
		if(gift.Gift == eDailyGift.surprise){
			this.ShowPopupInfoGift();
		}else{
			Game.Instance.getPlayerController().setSkin(Configuration.Instance.getSkinType());
			ActiveCrossPromotion(true);
			// Destroying the parent takes this object with it, which triggers OnDestroy.
			Destroy(transform.parent.transform.gameObject);
		}
	}
	void OnDestroy(){
		DebugWrapper.Debug2.Log("DestroyDailygift");
		// Unregisters so later ad callbacks do not reach this screen; cross promotion is
		// re-enabled here even if Close or DestroyGUI already did so.
		ActiveCrossPromotion(true);
		BxAds.GetInstance().RemoveListener(this);
	}
	/// <summary>
	/// Sets the layer depth first on the object and every descendant.
	/// </summary>
	private void SetLayerRecursively( GameObject obj, int newLayer )
	{
	     obj.layer = newLayer;
	 
	     foreach (Transform child in obj.transform)
	     {
	     SetLayerRecursively( child.gameObject, newLayer );
	     }
	}
	/// <summary>
	/// The "#,#" format inserts the current culture's group separator. Where that is a comma, 12500
	/// gives "12,500", and Spanish, Russian and Portuguese swap it for "12.500". With this format a
	/// value of 0 gives an empty string.
	/// </summary>
	private string GetPointLanguage(int value){
		string cadena = value.ToString();
		
		if(BxAds.GetInstance().GetApplicationLanguaje() == "es"){
			cadena = value.ToString("#,#").Replace(",", ".");
		}else if(BxAds.GetInstance().GetApplicationLanguaje() == "en"){
			cadena = value.ToString("#,#");
		}else if(BxAds.GetInstance().GetApplicationLanguaje() == "ru"){
			cadena = value.ToString("#,#").Replace(",", ".");
		}else if(BxAds.GetInstance().GetApplicationLanguaje() == "pt"){
			cadena = value.ToString("#,#").Replace(",", ".");
		}else{
			cadena = value.ToString("#,#");
		}
		
		return cadena;
	}

	/// <summary>
	/// Russian uses RussianFont and every other language NormalFont; each label gets both the font
	/// and that font's material.
	/// </summary>
	private void SetFontToTexts(){
		if(BxAds.GetInstance().GetApplicationLanguaje() == "ru"){
			
			
			_TextDayTittle.font = Game.Instance.getPrefabsList().RussianFont;
			_TextDaySubTittle.font = Game.Instance.getPrefabsList().RussianFont;

			
			
			_TextBtnAcceptGift.font = Game.Instance.getPrefabsList().RussianFont;
			_TextQuantityGift.font = Game.Instance.getPrefabsList().RussianFont;
			_TextQuantityGiftPopup.font = Game.Instance.getPrefabsList().RussianFont;
			_TextCongratulations.font = Game.Instance.getPrefabsList().RussianFont;
			_TextAcceptPopup.font = Game.Instance.getPrefabsList().RussianFont;
			_TextDay1.font = Game.Instance.getPrefabsList().RussianFont;
			_TextDay2.font = Game.Instance.getPrefabsList().RussianFont;
			_TextDay3.font = Game.Instance.getPrefabsList().RussianFont;
			_TextDay4.font = Game.Instance.getPrefabsList().RussianFont;
			_TextDay5.font = Game.Instance.getPrefabsList().RussianFont;


			_TextDayTittle.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			_TextDaySubTittle.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			
			_TextBtnAcceptGift.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			_TextQuantityGift.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			_TextQuantityGiftPopup.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			_TextCongratulations.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			_TextAcceptPopup.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			_TextDay1.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			_TextDay2.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			_TextDay3.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			_TextDay4.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			_TextDay5.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			
		}else{
			
			_TextDayTittle.font = Game.Instance.getPrefabsList().NormalFont;
			_TextDaySubTittle.font = Game.Instance.getPrefabsList().NormalFont;
			_TextBtnAcceptGift.font = Game.Instance.getPrefabsList().NormalFont;
			_TextQuantityGift.font = Game.Instance.getPrefabsList().NormalFont;
			_TextQuantityGiftPopup.font = Game.Instance.getPrefabsList().NormalFont;
			_TextCongratulations.font = Game.Instance.getPrefabsList().NormalFont;
			_TextAcceptPopup.font = Game.Instance.getPrefabsList().NormalFont;
			_TextDay1.font = Game.Instance.getPrefabsList().NormalFont;
			_TextDay2.font = Game.Instance.getPrefabsList().NormalFont;
			_TextDay3.font = Game.Instance.getPrefabsList().NormalFont;
			_TextDay4.font = Game.Instance.getPrefabsList().NormalFont;
			_TextDay5.font = Game.Instance.getPrefabsList().NormalFont;

			_TextDayTittle.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			_TextDaySubTittle.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			
			_TextBtnAcceptGift.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			_TextQuantityGift.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			_TextQuantityGiftPopup.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			_TextCongratulations.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			_TextAcceptPopup.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			_TextDay1.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			_TextDay2.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			_TextDay3.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			_TextDay4.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			_TextDay5.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
		}
	}
	
	
	private void ShowRewardDouble(){
		// Reward code 1 is set before the ad; onAdRewardedClosed treats Game.Instance.getAdReward
		// equal to 1 as a watched ad.
		BxAds.GetInstance().SetAdReward(1);
		BxAds.GetInstance().ShowRewardedAd("Daily gift");
	}
	/// <summary>
	/// Counts from currentValue to currentMulti, adding deltaTime to lerp each frame, or half of it
	/// when the start value is above 99. That is about one second, or two for large amounts; at
	/// lerp 0.5, 50 to 100 shows 75. The loop exits before drawing lerp 1, so the last lines write
	/// the exact end value.
	/// </summary>
	private IEnumerator UpdateValues()
	{
		float lerp = 0f;
		while(lerp < 1f){
			int coins = Mathf.RoundToInt(Mathf.Lerp(currentValue, currentMulti, lerp));
			_TextQuantityGift.text = "X "+GetPointLanguage(coins);
			_TextQuantityGiftPopup.text = "X "+GetPointLanguage(coins);
			if(currentValue > 99){
				lerp = Mathf.Clamp01(lerp + Time.deltaTime*0.5f);
			}else{
				lerp = Mathf.Clamp01(lerp + Time.deltaTime);
			}
			yield return new WaitForEndOfFrame();
		}
		_TextQuantityGift.text = "X "+GetPointLanguage(currentMulti);
		_TextQuantityGiftPopup.text = "X "+GetPointLanguage(currentMulti);
	}
	/// <summary>
	/// Public teardown path: it restores the player skin, re-enables cross promotion, unregisters
	/// and destroys the parent, without Close's surprise branch.
	/// </summary>
	public void DestroyGUI(){
		Game.Instance.getPlayerController().setSkin(Configuration.Instance.getSkinType());
		ActiveCrossPromotion(true);
		BxAds.GetInstance().RemoveListener(this);
		Destroy(transform.parent.transform.gameObject);
	}
	//*********************BX Ads*************************************
		void InitBxAds(){
		// With no BxAds instance, the empty onAdLoadClosed is called and nothing is registered.
		if(BxAds.GetInstance() != null){
			BxAds.GetInstance().AddListener(this);
		}else{
			onAdLoadClosed();	
		}
	}

	
	/// <summary>
	/// Listener callbacks this screen does not act on; only onAdRewardedClosed has a body.
	/// </summary>
	public void onAdLoadClosed(){
		
	}
	public void onAdWinClosed(){
		
	}
	public void onAdLoseClosed(){
		
	}
	public void onAdExitClosed(){
		
	}
	/// <summary>
	/// A watched surprise ad hides the screen, shows the inner gift's icon, passes a second gift
	/// from getDailyGift to giveDailyGift and opens the box with both gifts. A watched ad for coins
	/// or rubies passes the same gift to giveDailyGift again and animates the amount, for example
	/// 150 to 300. Boards and characters get nothing here.
	/// </summary>
	public void onAdRewardedClosed(){
		int rewardAccepted = Game.Instance.getAdReward;
		if(rewardAccepted == 1){
			if(gift.Gift == eDailyGift.surprise){
				if(gift.Gift == eDailyGift.surprise){
				Hide();
					if(gift.Surprise == eDailyGift.coin){
						iconCoin.SetActive(true);
					}else if(gift.Surprise == eDailyGift.ruby){
						iconRuby.SetActive(true);
					}else if(gift.Surprise == eDailyGift.board){
						iconBoard.SetActive(true);
					}else if(gift.Surprise == eDailyGift.character || gift.Surprise == eDailyGift.skin){
						iconSkin.SetActive(true);
					}
				}
				SurpriseManager sp = new SurpriseManager();
				sDailyGift changeGift = sp.getDailyGift();
				sp.giveDailyGift(changeGift);
				_instancePanelSurprice = (GameObject) Instantiate(_PanelBox);
				_instancePanelSurprice.transform.parent = transform;
				_instancePanelSurprice.GetComponent<DailyGiftBox>().setgift(gift, changeGift);
			}
			if(gift.Gift == eDailyGift.coin || gift.Gift == eDailyGift.ruby){
			SurpriseManager sp = new SurpriseManager();
			sp.giveDailyGift(gift);
			// The accept button appears so the player can leave after the doubled amount.
			_BtnAcceptGift.SetActive(true);
			currentValue = gift.Quantity;
			currentMulti = currentValue*_CantMulti;
			StartCoroutine(UpdateValues());
			}
		}else if(gift.Gift == eDailyGift.surprise){
			// An ad left before its end adds no second chest: the day's one chest opens instead.
			_pressedBtnDouble = false;
			ShowPopupInfoGift();
		}
	}
}
