/*
 * Runs a character and skin selection screen: it builds a strip of character buttons, spawns a
 * preview model of the chosen character, and lets the player step through that character's skins,
 * buy them or equip them. Start fills arrays that run in parallel with the strip's children, picks
 * a promoted character if one is offered (otherwise the equipped one), and spawns it through
 * InitCharacter. Each frame, Update reads input, turns button colliders off while the strip is
 * dragged, slides the strip to center the previewed character, and sets the skin arrows. A tap
 * counts only when the raycast on touch begin and touch end hit the same object, which is then
 * sent to character creation, navigation, skin stepping, Select or Buy. _character,
 * _skinTypesTotal, _skinIndex and _skinType are shared by all of these, and ShowButtons recomputes
 * the buy or select controls after each change.
 */
using UnityEngine;

// Pantalla de selección de personaje
public class GuiCharacterSelection : MonoBehaviour {

	/// <summary>
	/// Mask used by both raycasts in OnPointerBegan and OnPointerEnded; only colliders on these
	/// layers and within 20 units of the GUI camera can be tapped.
	/// </summary>
	[SerializeField]
	private LayerMask _layer;
	
	[SerializeField]
	private GameObject btn_home;
	
	[SerializeField]
	private GameObject btn_boards;
	
	[SerializeField]
	private GameObject btn_shop;

	[SerializeField]
	private TextMesh text_coins;
	
	[SerializeField]
	private GameObject btn_buy;
	
	[SerializeField]
	private GameObject btn_select;
	
	[SerializeField]
	private GameObject btn_unlockcharacterfirst;
	
	[SerializeField]
	private GameObject btn_prevSkin;
	
	[SerializeField]
	private GameObject btn_nextSkin;

	[SerializeField]
	private GameObject btn_prevSkinOFF;
	
	[SerializeField]
	private GameObject btn_nextSkinOFF;
	
	[SerializeField]
	private GameObject btn_buySkin;
	
	[SerializeField]
	private GameObject btn_SelectSkin;
	
	[SerializeField]
	private GameObject btn_connectFacebook;

	/// <summary>
	/// Its direct children are read in order by loadPlayers as the character buttons, and its
	/// transform is what CenterPictures and InitCharacter move to bring a button under centerpoint.
	/// </summary>
	[SerializeField]
	private Drag slider_characters;

	/// <summary>
	/// Whatever is assigned in the inspector is replaced in Start by loadPlayers with a new array
	/// filled from slider_characters' children.
	/// </summary>
	[SerializeField]
	private GameObject[] btn_characters;
	
	[SerializeField]
	private GameObject btn_moreCoins;
	
	[SerializeField]
	private TextMesh text_price;
	
	[SerializeField]
	private TextMesh text_priceOffer;

	[SerializeField]
	private TextMesh text_select;
	
	[SerializeField]
	private TextMesh text_characterlock;
	
	/// <summary>
	/// Target position for centering: the strip is moved so that the selected button's local x is
	/// cancelled out against this point's x.
	/// </summary>
	[SerializeField]
	private GameObject centerpoint;
	
	[SerializeField]
	private GameObject frameSelect;
	
	[SerializeField]
	private GameObject AndroidObjects;
	
	[SerializeField]
	private GameObject btn_freecoins;
	
	[SerializeField]
	private GameObject btn_freecoinsVideo;

	/// <summary>
	/// Found by name in Start; Start requires a camera named "Gui Camera" to exist, since it reads
	/// this camera's transform right away.
	/// </summary>
	private Camera _camera;
	
	private GameObject _character;
	
	[Header("Test")]
	public eCharacterType _currentCharactertType;
	/// <summary>
	/// Skin currently previewed, which need not be bought; Buy and ShowButtons work from this
	/// value.
	/// </summary>
	public eSkinType _skinType;
	
	/// <summary>
	/// Character types in slider child order, so index i matches btn_characters[i] and
	/// _PicsArray[i].
	/// </summary>
	private eCharacterType[] _characterOrder;
	
	/// <summary>
	/// The OrderSkin list of the spawned character's PlayerController, replaced on every spawn;
	/// _skinIndex is a position in this array.
	/// </summary>
	private eSkinType[] _skinTypesTotal;
	
	/// <summary>
	/// Character currently previewed, which can differ from the equipped _currentCharactertType.
	/// </summary>
	public eCharacterType _characterType;
	public int _skinIndex;
	
	//centerPoint
	private float timer;
	/// <summary>
	/// True while the strip is sliding to center a character; createCharacter and
	/// createCharacterInDrag do nothing while it is set.
	/// </summary>
	private bool centerCharacter;
	
	/// <summary>
	/// The IconSelect object of each button; ShowSelectedFrame shows only the one for the equipped
	/// character.
	/// </summary>
	private GameObject[] _PicsArray;
	
	private eScene scene;
	
	/// <summary>
	/// While true, Update skips input, dragging, centering and arrows; activateTouch clears it.
	/// </summary>
	private bool _waitingFacebookLogin;
	
	/// <summary>
	/// Object hit when a touch began; OnPointerEnded acts only if the release hits this same
	/// object, so sliding a finger off a button cancels the tap.
	/// </summary>
	private GameObject _buttonBeganPressed;

	#region UNITY_LOOP

	// Use this for initialization
	private void Start () {
		
		// Must run first: ShowSelectedFrame and InitCharacter index btn_characters, _PicsArray and
		// _characterOrder, which only exist after this call.
		loadPlayers();
		
		SetFontToTexts();

		// Every camera is checked, so if several share the name, the last one found is kept.
		foreach (Camera cam in Camera.allCameras) 
		{
			if(cam.name == "Gui Camera")
			{
				_camera = cam;
			}
		}
		// Places this screen 13 units past the GUI camera along world z, at the camera's x and y.
		transform.position = new Vector3( _camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z + 13f);
		
		checkFreecoinsButtons();
		
		AndroidObjects.SetActive(false);
		
		SetCoinsText();
		
		_currentCharactertType = Configuration.Instance.getCharacterType();
		
		// When a character promotion exists, the preview opens on the first promoted character and
		// the first skin in its OrderSkin instead of the equipped pair.
		if (MyStore.Instance.gameObject.GetComponentInChildren<PromotionHandler>().existsOfferCharacter()) {
			_characterType = MyStore.Instance.gameObject.GetComponentInChildren<PromotionHandler>().firstCharacterPromotion();
			_skinType = Game.Instance.getPrefabsList().getPlayer(_characterType).GetComponent<PlayerController>().OrderSkin[0];
		} else {
			_characterType = _currentCharactertType;
			_skinType = Configuration.Instance.getSkinType();
		}
		
		ShowSelectedFrame();
		
		InitCharacter();
		
		// Keeps the last matching index; if _skinType is not in the list, _skinIndex keeps its
		// previous value.
		for (int i = 0; i < _skinTypesTotal.Length; i++) {
			if (_skinTypesTotal [i] == _skinType) {
				_skinIndex = i;
			}
		}
		
		scene = Configuration.Instance.LastGui;
	}
	
	/// <summary>
	/// The arrays are sized from the number of player prefabs but filled in slider child order, so
	/// the slider must have exactly one child per player prefab.
	/// </summary>
	private void loadPlayers() {
		int playerCount = Game.Instance.getPrefabsList().getPlayers().Length;
		btn_characters = new GameObject[playerCount];
		_PicsArray = new GameObject[playerCount];
		_characterOrder = new eCharacterType[playerCount];
		
		int i = 0;
		
		foreach (Transform child in slider_characters.gameObject.transform) {
			btn_characters[i] = child.gameObject;
			_PicsArray[i] = child.gameObject.GetComponent<ObjectScaler>().IconSelect;
			_characterOrder[i] = child.gameObject.GetComponent<ObjectScaler>().CharacterType;
			// Buttons for characters the promotion handler wants shown get their offer badge
			// turned on.
			if (MyStore.Instance.gameObject.GetComponentInChildren<PromotionHandler>().isShowCharacter(_characterOrder[i])) {
				child.gameObject.GetComponent<ObjectScaler>().OfferProducto.SetActive(true);
			}
			i++;
		}
	}

	private void SetCoinsText() {
		// Positive stocks get thousands grouping; zero or less is printed as a plain number, since
		// the "#,#" pattern writes no digits for zero.
		if (MyStore.Instance.FindCoin().Stock > 0f) {
			text_coins.text = GetPointLanguage((int) MyStore.Instance.FindCoin().Stock);
		} else {
			text_coins.text = MyStore.Instance.FindCoin().Stock.ToString ();
		}
	}

	/// <summary>
	/// For a positive price with a positive offer value, the offer label shows the price and the
	/// main label shows price plus offer in dark red. For example, price 800 and offer 200 give
	/// "800" and "1,000" in English. Without an offer, only the main label shows, in white.
	/// </summary>
	private void SetCostCharacterText() {
		int price = (int)MyStore.Instance.FindProductCharacter(_character.GetComponent<PlayerController>().getCharacterType()).Price;		
		if (price > 0) {
			int priceOffer = MyStore.Instance.gameObject.GetComponentInChildren<OfferHandler>().isOfferCharacter(_character.GetComponent<PlayerController>().getCharacterType());
			if (priceOffer > 0) {
				text_priceOffer.gameObject.SetActive(true);
				text_priceOffer.text = GetPointLanguage(price);
				text_price.text = GetPointLanguage(price + priceOffer);
				text_price.color = new Color(144.0f/255.0f, 27.0f/255.0f, 27.0f/255.0f, 1.0f);
			} else {
				text_price.text = GetPointLanguage(price);
				text_priceOffer.gameObject.SetActive(false);
				text_price.color = Color.white;
			}
		} else {
			// A zero or negative price is written raw and the offer label is hidden.
			text_priceOffer.gameObject.SetActive(false);
			text_price.text = MyStore.Instance.FindProductCharacter(_character.GetComponent<PlayerController>().getCharacterType()).Price.ToString ();
		}
	}
	
	/// <summary>
	/// Same layout as SetCostCharacterText, but both the price and the offer are looked up by
	/// character and skin together.
	/// </summary>
	private void SetCostSkinText() {
		int price = (int)MyStore.Instance.FindProductCharacterSkin(_character.GetComponent<PlayerController>().getCharacterType(), _skinType).Price;		
		if (price > 0) {
			int priceOffer = MyStore.Instance.gameObject.GetComponentInChildren<OfferHandler>().isOfferCharacter(_character.GetComponent<PlayerController>().getCharacterType(), _skinType);
			if (priceOffer > 0) {
				text_priceOffer.gameObject.SetActive(true);
				text_priceOffer.text = GetPointLanguage(price);
				text_price.text = GetPointLanguage(price + priceOffer);
				text_price.color = new Color(144.0f/255.0f, 27.0f/255.0f, 27.0f/255.0f, 1.0f);
			} else {
				text_price.text = GetPointLanguage(price);
				text_priceOffer.gameObject.SetActive(false);
				text_price.color = Color.white;
			}
		} else {
			text_priceOffer.gameObject.SetActive(false);
			text_price.text = MyStore.Instance.FindProductCharacterSkin(_character.GetComponent<PlayerController>().getCharacterType(), _skinType).Price.ToString ();
		}
	}

	/// <summary>
	/// Groups thousands with "#,#" under the current culture, then turns commas into dots for "es",
	/// "ru" and "pt". For example, 12500 gives "12,500" for "en" and "12.500" for "es" when the
	/// culture's group separator is a comma. Any other language keeps the comma form.
	/// </summary>
	private string GetPointLanguage(int value)
	{
		string newValue = value.ToString ();
		if (BxAds.GetInstance().GetApplicationLanguaje() == "es")
		{
			newValue = value.ToString ("#,#").Replace(",", ".");
		}
		else if (BxAds.GetInstance().GetApplicationLanguaje() == "en")
		{
			newValue = value.ToString ("#,#");
		}
		else if (BxAds.GetInstance().GetApplicationLanguaje() == "ru")
		{
			newValue = value.ToString ("#,#").Replace(",", ".");
		}
		else  if (BxAds.GetInstance().GetApplicationLanguaje() == "pt")
		{
			newValue = value.ToString ("#,#").Replace(",", ".");
		}
		else
		{
			newValue = value.ToString ("#,#");
		}
		
		return newValue;
	}

	// Update is called once per frame
	private void Update () {
		// All four per-frame steps are skipped together while the screen waits on
		// _waitingFacebookLogin.
		if(!_waitingFacebookLogin)
		{
			leerTouch ();
			CheckDragging();
			CenterPictures();
			CheckArrows();
		}
	}

	/// <summary>
	/// The target x is centerpoint x minus the button's local x. For example, centerpoint x 0 and a
	/// button at local x 2.4 move the strip toward x -2.4. MoveTowards lands exactly on the target
	/// once within one step, which is what lets the equality test end the slide.
	/// </summary>
	private void CenterPictures () {
		if (centerCharacter == true) {
			Vector3 pointTemp = centerpoint.transform.position;
			GameObject picTemp = btn_characters[getButtonCharacterIndex(_characterType)];
			pointTemp.x += picTemp.transform.localPosition.x * -1;
			if(pointTemp.x != slider_characters.transform.position.x) {
				slider_characters.transform.position = Vector3.MoveTowards (slider_characters.transform.position, pointTemp, timer);
				timer += Time.deltaTime/3;
			} else {
				centerCharacter = false;
				timer = 0;
			}
		}
		
	}
	
	/// <summary>
	/// While dragging, every character button's collider is off so raycasts cannot pick a character
	/// mid-drag; they are switched back on each frame the drag is not active.
	/// </summary>
	private void CheckDragging()
	{
		if (slider_characters.isDragging())
		{
			for( int i = 0; i < btn_characters.Length; i++ )
			{
				btn_characters[i].collider.enabled = false;
			}
		}
		else
		{
			for( int i = 0; i < btn_characters.Length; i++ )
			{
				btn_characters[i].collider.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Escape (the Android back key) goes Back only when no "GuiNoCoins(Clone)" object exists and
	/// Configuration reports no other GUIs open.
	/// </summary>
	private void leerTouch() {
		//NO QUITAR : control de BACK en Android
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (GameObject.Find("GuiNoCoins(Clone)") == null) {
				if (!Configuration.Instance.getExistOtherGuis()) {
					Back();
				}
			}
		}
		foreach (Touch touch in Input.touches) 
		{
			Vector3 tmpPos = Vector3.zero;
			
			tmpPos.x = touch.position.x;
			tmpPos.y = touch.position.y;
			
			// Within one touch, Ended is handled before Began, and a touch reports one phase per
			// frame.
			if (touch.phase == TouchPhase.Ended)
			{
				OnPointerEnded(tmpPos);
			}
			
			if (touch.phase == TouchPhase.Began)
			{
				OnPointerBegan(tmpPos);
			}
			
		}
	}

	private void OnPointerBegan (Vector3 position)
	{
		RaycastHit hitInfo = new RaycastHit();
		// Cleared before the raycast, so a miss leaves null, which no hit object in OnPointerEnded
		// can equal.
		_buttonBeganPressed = null;
		
		bool hit = Physics.Raycast( _camera.ScreenPointToRay( position ), out hitInfo, 20f, _layer.value );
		if( hit )
		{
			_buttonBeganPressed = hitInfo.transform.gameObject;
		}
	}

	private void OnPointerEnded (Vector3 position)
	{
		RaycastHit hitInfo = new RaycastHit();
		bool hit = Physics.Raycast( _camera.ScreenPointToRay( position ), out hitInfo, 20f, _layer.value );
		if( hit )
		{
			GameObject button = hitInfo.transform.gameObject;
			if( button == _buttonBeganPressed )
				{
				for( int i = 0; i < btn_characters.Length; i++ )
				{
					// Taps on character buttons pass borrar as false, so tapping the character
					// already shown does not respawn it.
					if( button == btn_characters[ i ] )
					{
						createCharacter(btn_characters[ i ].GetComponent<ObjectScaler>().CharacterType, false);
					}
				}
				
				//GUI BUTTONS
				if( button == btn_home )
				{
					Back();
				}
				else if( button == btn_shop )
				{
					GoStore();
				}
				else if( button == btn_boards )
				{
					GoBoards();
				}
				
				//--MORE COINS
				
				if( Configuration.Instance.TestVersion == false )
				{
					if( button == btn_moreCoins )
					{    
						MoreCoins();
					}        
				}  
				
				//--SKINS--
				
				if( button == btn_prevSkin )
				{
					showSkin(button);
					
				}
				else if( button == btn_nextSkin )
				{
					showSkin(button);
				}                    
				
				//--BUTTONS SKINS--
				
				if( button == btn_select )
				{
					Select();
				}
				else if( button == btn_buy )
				{
					Buy();
				}
				else if( button == btn_freecoins )
				{
					FreeCoins();
				}
					else if( button == btn_freecoinsVideo )
				{
					FreeCoinsVideo();
				}                  
			}
		}
	}
	/// <summary>
	/// Spawns, centers and marks as seen _characterType, which differs from the equipped
	/// _currentCharactertType when a promotion chose the character in Start.
	/// </summary>
	private void InitCharacter () {
		
		// if exists delete
		if(_character) {
			// Destroy removes the old model at the end of the frame, so the new instance created
			// below coexists with it briefly.
			Destroy(_character);
		}
		// Starts the centering slide and blocks createCharacter until CenterPictures reports
		// arrival.
		centerCharacter = true;
		
		
		
		OfferShowed(_characterType);

		// Put in scene with transform coordinates 
		Vector3 position = new Vector3(  0.0f,  -0.39f,  -4.77f );

		// create character and config
		_character = (GameObject) Instantiate( Game.Instance.getPrefabsList().getPlayer(_characterType), position, Quaternion.Euler( 0.0f, 186f, 0.0f ) );
		_character.transform.parent = transform;
		_character.transform.localPosition = position;
		// Clones of that one prefab get scale 2.5; all others get 3.
		if( _character.name.Equals( "Player9(Clone)" ) )
		{
			_character.transform.localScale = new Vector3( 2.5f, 2.5f, 2.5f );
		}
		else
		{
			_character.transform.localScale = new Vector3( 3.0f,  3.0f,  3.0f );
		}
		_character.AddComponent<ObjectRotator>();
		_character.GetComponent<CharacterController>().height = 1.4f;
		_character.GetComponent<CharacterController>().center = new Vector3( 0.0f, 0.7f, 0.0f );
		// Applies layer index 8 to the model and every descendant.
		SetLayerRecursively( _character, 8 );
		_character.GetComponent<PlayerController>().InCharacterSelection = true;
		_character.GetComponent<PlayerController>().setAnimate(eCharacterState.Idle);
		
		Vector3 pointTemp = centerpoint.transform.position;
		
		// Moves the strip (the button's parent) up to 50 units toward the target at once, so it
		// normally arrives this frame. CenterPictures then sees equal x and clears
		// centerCharacter.
		GameObject picTemp = btn_characters[getButtonCharacterIndex(_characterType)];
		pointTemp.x += picTemp.transform.localPosition.x * -1;
		if(pointTemp.x != picTemp.transform.parent.transform.position.x) {
			picTemp.transform.parent.transform.position = Vector3.MoveTowards (picTemp.transform.parent.transform.position, pointTemp, 50);
		}
		
		// Must be set before showSkin, which searches this list, and before CheckArrows reads its
		// length in the next Update.
		_skinTypesTotal = _character.GetComponent<PlayerController>().OrderSkin;
		
		// showSkin sets _skinIndex, applies the skin and already calls ShowButtons; the call below
		// runs it again.
		showSkin(_skinType);
		
		ShowButtons();
	}
	
	/// <summary>
	/// Linear search; a character with no button gives index 0, so the first button and its
	/// _characterOrder entry are used.
	/// </summary>
	private int getButtonCharacterIndex(eCharacterType character) {
		for (int i = 0; i < btn_characters.Length; i++) {
			if (btn_characters[i].GetComponent<ObjectScaler>().CharacterType == character) {
				return i;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Spawns the given character without starting a centering slide. It is ignored while a slide
	/// is running or when that character is already shown, and the new model always starts on its
	/// first skin.
	/// </summary>
	public void createCharacterInDrag (eCharacterType character) {
		if (centerCharacter == false) {
			
			if (character == _character.GetComponent<PlayerController>().getCharacterType()) {
				return;
			}
			
			// if exists delete
			if(_character) {
				Destroy(_character);
			}
			
			Vector3 position = new Vector3(  0.0f,  -0.39f,  -4.77f );
			// The prefab comes from _characterOrder at the button's index, which maps back to the
			// same character when a button for it exists.
			_character = (GameObject) Instantiate( Game.Instance.getPrefabsList().getPlayer(_characterOrder[getButtonCharacterIndex(character)]), position, Quaternion.Euler( 0.0f, 186f, 0.0f ) );
			_character.transform.parent = transform;
			_character.transform.localPosition = position;
			if( _character.name.Equals( "Player9(Clone)" ) )
			{
				_character.transform.localScale = new Vector3( 2.5f, 2.5f, 2.5f );
			}
			else
			{
				_character.transform.localScale = new Vector3( 3.0f,  3.0f,  3.0f );
			}
			_character.AddComponent<ObjectRotator>();
			_character.GetComponent<CharacterController>().height = 1.4f;
			_character.GetComponent<CharacterController>().center = new Vector3( 0.0f, 0.7f, 0.0f );
			SetLayerRecursively( _character, 8 );
			_character.GetComponent<PlayerController>().InCharacterSelection = true;
			_character.GetComponent<PlayerController>().setAnimate(eCharacterState.Idle);
			
			_skinTypesTotal = _character.GetComponent<PlayerController>().OrderSkin;
			_skinType = _skinTypesTotal[0];
			_characterType = character;
			showSkin(_skinType);
			
			OfferShowed(character);

			ShowButtons();
		}
	}

	private eSkinType getSkinType(eSkinType skin) {
		for(int i = 0; i< _skinTypesTotal.Length; i++) {
			if (skin == _skinTypesTotal[i]) {
				return _skinTypesTotal[i];
			}
		}
		return eSkinType.skin0;
		
	}
	
	/// <summary>
	/// borrar true forces a respawn even for the character already shown. With borrar false and the
	/// same character, the preview is only reset to the first skin when _skinIndex is already 0;
	/// otherwise nothing changes.
	/// </summary>
	public void createCharacter(eCharacterType character, bool borrar) {
		if(!centerCharacter) {
			
			if (character == _character.GetComponent<PlayerController>().getCharacterType() && borrar == false) {
				
				if (_skinIndex == 0) {
					showSkin(_skinTypesTotal[0]);
				}
				return;
			}
			
			// if exists delete
			if(_character) {
				Destroy(_character);
			}
			// Starts a centering slide to the new button; further taps are ignored until it
			// arrives.
			centerCharacter = true;
			
			Vector3 position = new Vector3(  0.0f, -0.39f, -4.77f );

			_character = (GameObject) Instantiate( Game.Instance.getPrefabsList().getPlayer(_characterOrder[getButtonCharacterIndex(character)]), position, Quaternion.Euler( 0.0f, 186f, 0.0f ) );
			_character.transform.parent = transform;
			_character.transform.localPosition = position;
			if( _character.name.Equals( "Player9(Clone)" ) )
			{
				_character.transform.localScale = new Vector3( 2.5f, 2.5f, 2.5f );
			}
			else
			{
				_character.transform.localScale = new Vector3( 3.0f,  3.0f,  3.0f );
			}
			_character.AddComponent<ObjectRotator>();
			_character.GetComponent<CharacterController>().height = 1.4f;
			_character.GetComponent<CharacterController>().center = new Vector3( 0.0f, 0.7f, 0.0f );
			SetLayerRecursively( _character, 8 );
			_character.GetComponent<PlayerController>().InCharacterSelection = true;
			_character.GetComponent<PlayerController>().setAnimate(eCharacterState.Idle);
			
			_skinTypesTotal = _character.GetComponent<PlayerController>().OrderSkin;
			// A newly picked character always starts on the first skin of its OrderSkin.
			_skinType = _skinTypesTotal[0];
			_characterType = character;
			showSkin(_skinType);
			
			OfferShowed(character);

			ShowButtons();
		}
	}
	
	private void ShowButtons() {
		bool boughtCharacter = false;
		bool boughtSkin = false;
		// Skin enum values above 99 count as owning both the character and the skin, with no store
		// lookup.
		if ((int)_skinType > 99) {
			boughtCharacter = true;
			boughtSkin = true;
		} else {
			boughtCharacter = MyStore.Instance.FindProductCharacter(_character.GetComponent<PlayerController>().getCharacterType()).IsBought();
			btn_connectFacebook.SetActive(false);
			
			// The first skin, skin0, counts as owned, so an unbought character on skin0 falls into
			// the branch that shows the character price and a Buy button.
			if(_skinType == eSkinType.skin0) {
				boughtSkin = true;
			} else {
				boughtSkin = MyStore.Instance.FindProductCharacterSkin(_character.GetComponent<PlayerController>().getCharacterType(), _skinType).IsBought();
			}
		}
		
		if(boughtCharacter && boughtSkin) {
			
			btn_select.SetActive(true);
			btn_buy.SetActive(false);
			btn_unlockcharacterfirst.SetActive(false);
			
			eCharacterType character = _character.GetComponent<PlayerController>().getCharacterType();
			eSkinType skin = Configuration.Instance.getSkinType();
			
			// "Selected" with the button state set to false appears only when both the character
			// and the skin match Configuration; any other owned pair offers "Select" and shows
			// frameSelect.
			if(character == _currentCharactertType) {
				if(skin == _skinType) {
					if (Configuration.Instance.TestVersion == false)
					{
						text_select.text = BxAds.GetInstance().GetLanguageValue("selected_text");
					}
					else
					{
						text_select.text =  "Selected";
					}
                    
					btn_select.GetComponent<ButtonEffect>().State(false);
					frameSelect.SetActive(false);
				}
				else
				{
					if (Configuration.Instance.TestVersion == false)
					{
						text_select.text = BxAds.GetInstance().GetLanguageValue("select_text");
					}
					else
					{
						text_select.text = "Select";
					}
					
					btn_select.GetComponent<ButtonEffect>().State(true);
					frameSelect.SetActive(true);
				}
			} else {
				if (Configuration.Instance.TestVersion == false)
				{
					text_select.text =  BxAds.GetInstance().GetLanguageValue("select_text");
				}
				else
				{
					text_select.text = "Select";
				}
                
				btn_select.GetComponent<ButtonEffect>().State(true);
				frameSelect.SetActive(true);
			}

		} else if(boughtCharacter && !boughtSkin) {
			btn_select.SetActive(false);
			btn_buy.SetActive(true);
			btn_unlockcharacterfirst.SetActive(false);
			
			SetCostSkinText();
		}
		else if(!boughtCharacter && boughtSkin) {
			btn_select.SetActive(false);
			btn_buy.SetActive(true);
			
			SetCostCharacterText();

			btn_unlockcharacterfirst.SetActive(false);
		} 
		else if(!boughtCharacter && !boughtSkin) {
			btn_select.SetActive(false);
			btn_buy.SetActive(false);
			btn_unlockcharacterfirst.SetActive(true);

			if (Configuration.Instance.TestVersion == false)
			{
				text_characterlock.text = BxAds.GetInstance().GetLanguageValue("unlock_text");
			}
		}
	}
	
	/// <summary>
	/// Does nothing when this character and skin are already equipped. Otherwise it stores both in
	/// Configuration, updates _currentCharactertType so ShowSelectedFrame and ShowButtons read the
	/// new choice, and then calls Game.Instance.Init.
	/// </summary>
	private void Select() {
		//comprobamos si el mismo personaje esta seleccionado, no hacemos nada
		if (_character.GetComponent<PlayerController>().getCharacterType() == Configuration.Instance.getCharacterType() &&
		    _skinType == Configuration.Instance.getSkinType()) {
			return;
		}
		
		Configuration.Instance.setCharacterType(_character.GetComponent<PlayerController>().getCharacterType());
		Configuration.Instance.setSkinType(_character.GetComponent<PlayerController>().getCharacterType(), _skinType);
		_currentCharactertType = _character.GetComponent<PlayerController>().getCharacterType();
		
		if (Configuration.Instance.TestVersion == false)
		{
			text_select.text = BxAds.GetInstance().GetLanguageValue("selected_text");
			
			btn_select.GetComponent<ButtonEffect>().State(false);
		}
		else
		{
			text_select.text =  "Selected";    
		}
		
		frameSelect.SetActive(false);
		
		ShowSelectedFrame();
		
		//cambiamos el skin en game
		Game.Instance.Init ();
		
		
	}
	
	/// <summary>
	/// Runs every frame. Next is off at the last index. Previous is off only at index 0, and every
	/// other index turns it on. For example, with 3 skins, index 0 gives previous off and next on,
	/// and index 2 gives previous on and next off. With 1 skin, both are off.
	/// </summary>
	private void CheckArrows() {
		if(_skinIndex >= _skinTypesTotal.Length-1) {
			if(btn_nextSkin.activeSelf) {
				btn_nextSkin.SetActive(false);
				btn_nextSkinOFF.SetActive(true);
			}
		} else {
			if(!btn_nextSkin.activeSelf) {
				btn_nextSkin.SetActive(true);
				btn_nextSkinOFF.SetActive(false);
			}
		}
		
		if (_skinIndex < _skinTypesTotal.Length - 1 || _skinIndex == 0) {
			if (_skinIndex == 0) {
				if (btn_prevSkin.activeSelf) {
					btn_prevSkin.SetActive(false);
					btn_prevSkinOFF.SetActive(true);
				}
			} else {
				btn_prevSkin.SetActive(true);
				btn_prevSkinOFF.SetActive(false);
			}
		} else {
			if (!btn_prevSkin.activeSelf) {
				btn_prevSkin.SetActive(true);
				btn_prevSkinOFF.SetActive(false);
			}
		}
		
		//Comprobar los personajes con Sexy skin y Normal
		if (_character.GetComponent<PlayerController>().getCharacterType() == eCharacterType.characterExtraterrestre ||
		    _character.GetComponent<PlayerController>().getCharacterType() == eCharacterType.characterPirata ||
		    _character.GetComponent<PlayerController>().getCharacterType() == eCharacterType.characterHindu ||
		    _character.GetComponent<PlayerController>().getCharacterType() == eCharacterType.character9 ||
		    _character.GetComponent<PlayerController>().getCharacterType() == eCharacterType.character10)
		{
			// Runs after the index checks in the same frame, so for these five characters the next
			// arrow ends the frame off while skin1 is shown.
			if (_skinType == eSkinType.skin1) {
				btn_nextSkin.SetActive(false);
				btn_nextSkinOFF.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Relies on _PicsArray being aligned with btn_characters as loadPlayers built them.
	/// </summary>
	private void ShowSelectedFrame() {
		for(int i=0; i<btn_characters.Length; i++) {
			if (btn_characters[i].GetComponent<ObjectScaler>().CharacterType == _currentCharactertType) {
				_PicsArray[i].SetActive(true);
			} else {
				_PicsArray[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Success callback given to MyStore.BuyCharacter. Select runs before ShowButtons so the
	/// refreshed controls read the new equipped pair, then coins, sound and the switch to the
	/// unlock screen follow.
	/// </summary>
	private void BuyCharacterSuccess(Market.ITransaction transaction) {
		Debug.Log("BuyCharacterSuccess(): " + transaction.Product.Id);
		Select();
		ShowButtons(); // renovate purchase state
		SetCoinsText();
		Game.Instance.Sounds.PlayBuySuccess();
		
		Game.Instance.changeGui("GuiUnlockCharacter");
	}
	
	/// <summary>
	/// Shared failure callback for both purchases: it opens the free-coins offer when a rewarded ad
	/// can be shown, otherwise the no-coins screen.
	/// </summary>
	private void BuyFail(Market.ITransaction transaction) {
		
		if ( BxAds.GetInstance().IsRewardedAdAvailableToShow() ) {
			Game.Instance.addGui("GuiGetFreeCoins");
		}else {
			Game.Instance.addGui("GuiNoCoins");	
		}
	}
	
	private void MoreCoins() {
		// The flag is set before setStore is called.
		Configuration.Instance.OpenStoreCoinsTab = true;
		Game.Instance.setStore();
	}
	
	
	//Show the skin
	private void showSkin(eSkinType pType) {
		// Searches the list for the skin and keeps the last match; a skin not in the list leaves
		// _skinIndex unchanged while the skin is still applied.
		_skinType = pType;
		for(int i = 0; i < _skinTypesTotal.Length; i++) {
			if (_skinTypesTotal[i] == pType) {
				_skinIndex = i;
			}
		}
		_character.GetComponent<PlayerController>().setSkin(pType);
		
		ShowButtons();
	}

	/// <summary>
	/// Moves _skinIndex one step within 0 to Length-1 and applies that skin. For example, index 0
	/// of 3 with next goes to 1, and next at index 2 does nothing.
	/// </summary>
	private void showSkin(GameObject button) {
		string currentIdle = _character.GetComponent<PlayerController>().NameCurrentAnimator;
		if (button.Equals(btn_nextSkin)) {
			if (_skinIndex < _skinTypesTotal.Length - 1) {
				_skinIndex++;
				_skinType = _skinTypesTotal[_skinIndex];
				_character.GetComponent<PlayerController>().setSkin(_skinType);
			}
		} 
		else if (button.Equals(btn_prevSkin)) {
			if (_skinIndex > 0) {
				_skinIndex--;
				_skinType = _skinTypesTotal[_skinIndex];
				_character.GetComponent<PlayerController>().setSkin(_skinType);
			}
		}
		
		string futureIdle = _character.GetComponent<PlayerController>().NameCurrentAnimator;
		
		//only call animation is different
		if (!currentIdle.Equals(futureIdle)) {
			_character.GetComponent<PlayerAnimator>().forceAnimationFirstIdle();
		}
		
		ShowButtons();
		
		
	}

	private void Buy() {
		// On skin0 the purchase is the character itself; on any other skin it is that skin of the
		// shown character.
		if (_skinType == eSkinType.skin0) {
			MyStore.Instance.BuyCharacter(_character.GetComponent<PlayerController>().getCharacterType(), 
			                              new Market.TransactionHandler(BuyCharacterSuccess),
			                              new Market.TransactionHandler(BuyFail));
		} else {
			MyStore.Instance.BuyCharacterSkin(_character.GetComponent<PlayerController>().getCharacterType(), _skinType, 
			                                  new Market.TransactionHandler(BuySkinSuccess),
			                                  new Market.TransactionHandler(BuyFail));
			
		}
	}


	/// <summary>
	/// Same steps as BuyCharacterSuccess, but used as the success callback for a skin purchase.
	/// </summary>
	private void BuySkinSuccess(Market.ITransaction transaction) {
		Debug.Log("BuySkinSuccess(): " + transaction.Product.Id);
		Select();
		ShowButtons(); // renovate purchase state
		SetCoinsText();
		Game.Instance.Sounds.PlayBuySuccess();
		
		Game.Instance.changeGui("GuiUnlockCharacter");
	}
	
	private void GoBoards () {
		// Each way out of this screen first sets the game's player controller back to the equipped
		// skin from Configuration.
		Game.Instance.getPlayerController().setSkin(Configuration.Instance.getSkinType());
		Game.Instance.setBoardSelection();
	}
	
	private void Back () {
		Game.Instance.getPlayerController().setSkin(Configuration.Instance.getSkinType());
		Game.Instance.setMainMenu();
	}
	
	private void GoStore() {
		Game.Instance.getPlayerController().setSkin(Configuration.Instance.getSkinType());
		Game.Instance.setStore();
	}
	
	private void FreeCoins() {
		// CoinsPressedCallback receives the result of the free-coins request.
		BxAds.GetInstance().GetCoinsPressed(CoinsPressedCallback);
	}
	
	private void CoinsPressedCallback ( bool pValue )
	{
		// A true result opens GuiFreeCoins with a reward of Common.cFreeCoins; in either case the
		// button's visibility is refreshed afterwards.
		if ( pValue )
		{
			GuiFreeCoins guiFreeCoins = Game.Instance.addGui("GuiFreeCoins").GetComponent<GuiFreeCoins>();
			guiFreeCoins.RewardCoinsQuantity = Common.cFreeCoins;
		}
		
		btn_freecoins.SetActive( BxAds.GetInstance().IsGetCoinsAvailable() );
	}
	
	private void FreeCoinsVideo() {
		// The rewarded ad is requested only when BxAds reports one ready; otherwise the tap does
		// nothing.
		if ( BxAds.GetInstance().IsRewardedAdAvailableToShow() )
		{
			Game.Instance.ShowRewardedAd( "GuiFreeCoins" );
		}
	}

	/// <summary>
	/// Depth-first walk that sets the layer on the object and every transform beneath it.
	/// </summary>
	private void SetLayerRecursively (GameObject obj, int newLayer) {

		obj.layer = newLayer;
		
		foreach (Transform child in obj.transform) {
			
			SetLayerRecursively( child.gameObject, newLayer );
		}
	}
	
	private void SetFontToTexts()
	{
		// Russian gets RussianFont and every other language NormalFont. The renderer material is
		// set along with the font so the glyph texture matches; text_priceOffer is not changed
		// here.
		if( BxAds.GetInstance().GetApplicationLanguaje() == "ru" )
		{
			text_price.font = Game.Instance.getPrefabsList().RussianFont;
			text_select.font = Game.Instance.getPrefabsList().RussianFont;
			text_characterlock.font = Game.Instance.getPrefabsList().RussianFont;
			text_coins.font = Game.Instance.getPrefabsList().RussianFont;
			
			text_price.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_select.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_characterlock.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_coins.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
		}
		else
		{
			text_price.font = Game.Instance.getPrefabsList().NormalFont;
			text_select.font = Game.Instance.getPrefabsList().NormalFont;
			text_characterlock.font = Game.Instance.getPrefabsList().NormalFont;
			text_coins.font = Game.Instance.getPrefabsList().NormalFont;
			
			text_price.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_select.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_characterlock.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_coins.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
		}
	}
	
	private void activateTouch () {
		// Clears the wait flag so Update resumes input and animation on the next frame.
		_waitingFacebookLogin = false;
	}
	
	/// <summary>
	/// Public refresh of the coin label and of both free-coins buttons.
	/// </summary>
	public void UpdateCoins () {
		SetCoinsText();
		checkFreecoinsButtons();
	}
	
	/// <summary>
	/// Each button is shown only while BxAds reports its kind of reward available.
	/// </summary>
	private void checkFreecoinsButtons()
	{
		btn_freecoins.SetActive( BxAds.GetInstance().IsGetCoinsAvailable() );
		btn_freecoinsVideo.SetActive( BxAds.GetInstance().IsRewardedAdAvailableToShow() );
	}
	
	/// <summary>
	/// Tells PromotionHandler the character was seen, and only when that character is being
	/// promoted.
	/// </summary>
	private void OfferShowed(eCharacterType character) {
		PromotionHandler promotionHandler = MyStore.Instance.gameObject.GetComponentInChildren<PromotionHandler>();
		if (promotionHandler.isShowCharacter(character)) {
			promotionHandler.CharacterShowed(character);	
		}
	}

	#endregion

}
