/*
 * Runs the board selection screen: a draggable strip of board buttons, a preview player holding
 * the focused board, and buy, select and navigation buttons. Start builds per-board lookup arrays
 * from the strip's children and creates the preview player on the Gui layer. It then resolves the
 * focused board, using a promoted board if one exists and otherwise the configured one, centers
 * it, and sets the buttons, lock icons and coin text. Taps, and calls to createBoardInDrag, change
 * focusedIndex and _currentBoardType, which showButtons, buying and selecting all read. Selecting
 * writes the choice to Configuration, and leaving the screen restores the configured board on the
 * game's player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Market;

public class GuiBoardSelection : MonoBehaviour {
	
	[SerializeField]
	private LayerMask _layer;
	
	[SerializeField]
	private GameObject btn_home;
	
	[SerializeField]
	private GameObject btn_character;
	
	[SerializeField]
	private GameObject btn_store;
	
	[SerializeField]
	private GameObject btn_buyBoard;
	
	[SerializeField]
	private GameObject btn_SelectBoard;
	
	[SerializeField]
	private GameObject btn_morecoins;
	
	/// <summary>
	/// These three arrays are indexed by board type value and sized from the prefab board list in
	/// loadBoards.
	/// </summary>
	private GameObject[] btns_boards;
	
	private GameObject[] sprSelectedBoards;
	
	private GameObject[] sprBloquedBoards;
	
	[SerializeField]
	private GameObject frameSelect;
	
	[SerializeField]
	private Drag slider;

	
	[SerializeField]
	private TextMesh text_selected;
	
	[SerializeField]
	private TextMesh text_price;
	
	[SerializeField]
	private TextMesh text_priceOffer;
	
	[SerializeField]
	private TextMesh text_coins;
	
	[SerializeField]
	private GameObject centerpoint;
	
	[SerializeField]
	private GameObject AndroidObjects;
	
	[SerializeField]
	private GameObject btn_freecoins;
	
	[SerializeField]
	private GameObject btn_freecoinsVideo;
	
	private Camera _camera;
	private GameObject _Board;
	private GameObject _player;
	
	/// <summary>
	/// True while Update slides the strip to center the focused board. While it is set, createBoard
	/// and createBoardInDrag do nothing.
	/// </summary>
	private bool centerBoard = false;
	
	private eBoardType _currentBoardType;
	
	private GameObject _buttonBeganPressed;
	/// <summary>
	/// Stays -1 until a board is focused. loadBoards sets it to a promoted board if there is one,
	/// otherwise InitBoard takes the configured board.
	/// </summary>
	int focusedIndex=-1;
	// Use this for initialization
	void Start () {
		
	
		loadBoards();
		
		SetFontToTexts();
		
		foreach(Camera cam in Camera.allCameras){
			if(cam.name=="Gui Camera"){
				_camera=cam;
			}
		}
		
		transform.position=new Vector3(_camera.transform.position.x,_camera.transform.position.y,_camera.transform.position.z + 10);
		
		checkFreecoinsButtons();
		
		AndroidObjects.SetActive(false);
		
		// The preview player stands 0.47 units below the panel and 2 units nearer the camera,
		// turned 200 degrees on y.
		_player = (GameObject)Instantiate(Game.Instance.getPrefabsList().getPlayer(Configuration.Instance.getCharacterType()),transform.position - Vector3.up * 0.47f - Vector3.forward * 2,Quaternion.Euler(0f,200f,0f));
		_player.transform.parent = transform;
		
		// The Player9 prefab is scaled to 2.5 instead of 3.
		if(!_player.name.Equals("Player9(Clone)")){
			_player.transform.localScale = new Vector3(3f,3f,3f);
		}else{
			_player.transform.localScale = new Vector3(2.5f,2.5f,2.5f);
		}
		
		// Sets the layer on every descendant, not just the root object.
		SetLayerRecursively(_player,LayerMask.NameToLayer("Gui"));
		
		_player.GetComponent<PlayerController>().InBoardSelection = true;
		_player.GetComponent<PlayerController>().setAnimate(eCharacterState.ShowBoard);
		
		_currentBoardType = Configuration.Instance.getBoardType();
		
		if(sprSelectedBoards.Length>0){
		   sprSelectedBoards[(int)_currentBoardType].SetActive(true);
		}
		
		// InitBoard must run before showButtons because it fixes focusedIndex, which showButtons
		// and the price text read.
		UpdateBoardsBloqued();
		InitBoard();
		showButtons();
		SetCoinsText();
		
	}
	
	private void loadBoards(){
		int n = Game.Instance.getPrefabsList().getBoards().Length;
		btns_boards=new GameObject[n];
		sprSelectedBoards=new GameObject[n];
		sprBloquedBoards = new GameObject[n];
		
		foreach(Transform child in slider.gameObject.transform){
			// Each child's ObjectScaler supplies its board index, so child order in the strip need
			// not match board order. Each index must be below the prefab board count.
			int i = child.gameObject.GetComponent<ObjectScaler>().BoardIndex;
			btns_boards[i]=child.gameObject;
			sprSelectedBoards[i] = child.gameObject.GetComponent<ObjectScaler>().IconSelect;
			sprBloquedBoards[i] = child.gameObject.GetComponent<ObjectScaler>().IconLock;
			// If several boards are promoted, the last child found keeps the focus.
			if(MyStore.Instance.gameObject.GetComponentInChildren<PromotionHandler>().isShowBoard((eBoardType)i)){
				child.gameObject.GetComponent<ObjectScaler>().OfferProducto.SetActive(true);
				focusedIndex = i;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		leerTouch();
		
		if(centerBoard){
			Vector3 newPosition = centerpoint.transform.position;
			// The target x is the center point minus the button's local x, so the strip's parent
			// moves until that button sits at the center. For example, center 0 and button local x
			// 3 give a target of -3. MoveTowards steps 0.1 per frame and lands exactly on the
			// target, which ends the slide.
			newPosition.x += btns_boards[focusedIndex].transform.localPosition.x * -1f;			
			if(newPosition.x != (btns_boards[focusedIndex].transform.parent).transform.position.x){
				(btns_boards[focusedIndex].transform.parent).transform.position = Vector3.MoveTowards((btns_boards[focusedIndex].transform.parent).transform.position,newPosition,.1f);
			}else{
				centerBoard = false;
			}
		}
	}
	
	private void UpdateBoardsBloqued(){
		
		// A board's lock icon is shown exactly when its store product is not bought.
		for(int i=0;i<sprBloquedBoards.Length;i++){
		
			//Achar el producto prtenciente a esta posición/indice
			if(!MyStore.Instance.FindProductBoard( (eBoardType) i).IsBought()){
				sprBloquedBoards[i].SetActive(true);
			}else{
				sprBloquedBoards[i].SetActive(false);
			}
		}
	}
	
	private void SetCoinsText(){
		
		// Zero goes through Stock.ToString because the "#,#" format prints nothing for 0.
		if(MyStore.Instance.FindCoin().Stock > 0){
		  text_coins.text = GetPointLanguage((int)MyStore.Instance.FindCoin().Stock);
		}else{
		  text_coins.text = MyStore.Instance.FindCoin().Stock.ToString();
		}
	}
	
	
	private void SetCostBoardText(){
		
		// A board priced 0 or less shows its raw price and no offer text.
		int priceProduct = (int)MyStore.Instance.FindProductBoard((eBoardType)focusedIndex).Price;
		if(priceProduct>0){
			int priceOffer = MyStore.Instance.gameObject.GetComponentInChildren<OfferHandler>().isOfferBoard( (eBoardType) focusedIndex );
			// With an offer, the offer label shows the product price and the dark red main label
			// shows that price plus the offer amount. For example, price 500 and offer 200 show
			// 500 and 700.
			if(priceOffer>0){
				text_priceOffer.gameObject.SetActive(true);
				text_priceOffer.text = GetPointLanguage(priceProduct);
				text_price.text = GetPointLanguage(priceProduct + priceOffer);
				
				text_price.color = new Color(0.565f,0.106f, 0.106f, 1);
			}else{
				text_price.text=GetPointLanguage(priceProduct);
				text_price.color = Color.white;
				text_priceOffer.gameObject.SetActive(false);
			}
		}else{
			text_priceOffer.gameObject.SetActive(false);
			text_price.text = MyStore.Instance.FindProductBoard((eBoardType)focusedIndex).Price.ToString();
			text_price.color = Color.white;
		}
	}
	
	#region private methods
	
	private string GetPointLanguage(int value){
		
		string langValue = value.ToString();
	   // es, ru and pt use dots for thousands, en and others use commas. With a comma group
	   // separator, 12500 becomes "12.500" or "12,500". 0 yields an empty string, so callers check
	   // for positive values first.
	   if(BxAds.GetInstance().GetApplicationLanguaje() == "es"){
			langValue = value.ToString("#,#").Replace(",",".");
		}else if(BxAds.GetInstance().GetApplicationLanguaje() == "en"){
			langValue = value.ToString("#,#");
		}else if(BxAds.GetInstance().GetApplicationLanguaje()=="ru"){
			langValue = value.ToString("#,#").Replace(",",".");
		}else if(BxAds.GetInstance().GetApplicationLanguaje()=="pt"){
			langValue = value.ToString("#,#").Replace(",",".");
		}else{
			langValue = value.ToString("#,#");
		}
		
	
		return langValue;
	}
	
	#endregion
	
	#region input - touch
	
	private void leerTouch(){
		if(Input.GetKeyDown(KeyCode.Escape) && Configuration.Instance.getExistOtherGuis()==false){
			Back();
		}
		foreach(Touch touch in Input.touches){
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
		if(Physics.Raycast(_camera.ScreenPointToRay(position),out hit, 20, _layer)){
		    _buttonBeganPressed = hit.transform.gameObject;
		}
	}
	
	private void OnPointerEnded(Vector3 position){
			RaycastHit hit = new RaycastHit();
			if(Physics.Raycast(_camera.ScreenPointToRay(position),out hit, 20, _layer)){
			    GameObject GO_hit = hit.transform.gameObject;
				
				// An action fires only if the touch began and ended on the same object, so sliding
				// off a button cancels it.
				if(GO_hit == _buttonBeganPressed){
				  
				  // Board buttons ignore taps while the slider is dragging, but the other buttons
				  // still respond.
				  if(!slider.isDragging()){
					for(int i=0;i<btns_boards.Length;i++){
					  if(GO_hit==btns_boards[i]){
						createBoard(i);
					  }
					}
				  }
					if(GO_hit==btn_home){
						Back();
					}
					if(GO_hit==btn_character){
						GoCharacter();
					}
					if(GO_hit==btn_store){
						GoStore();
					}
					if(GO_hit==btn_SelectBoard){
						SelectBoard();
					}
					if(GO_hit==btn_buyBoard){
						BuyBoard();
					}
					
					// The more-coins button does nothing in the test version.
					if(!Configuration.Instance.TestVersion){			
					 if(GO_hit==btn_morecoins){
						MoreCoins();
					 }
					}
					
					if(GO_hit==btn_freecoins){
						FreeCoins();
					}
					
					if(GO_hit==btn_freecoinsVideo){
						FreeCoinsVideo();
					}
				  
				} 
		}

	}
	
	/// <summary>
	/// Works like createBoard but never sets centerBoard, so Update does not slide the strip
	/// afterwards.
	/// </summary>
	public void createBoardInDrag(int index){
		if(centerBoard==false){
		if(index!=focusedIndex){

			_player.GetComponent<PlayerController>().setBoard(Game.Instance.getPrefabsList().getBoard((eBoardType)index));
			
			_currentBoardType = (eBoardType)index;
			focusedIndex=index;
			showButtons();
			
			OfferShowed(focusedIndex);
			
			_player.GetComponent<PlayerAnimator>().ShowBoard();
		}
		}
	}

	private void createBoard(int index)
	{
		// Does nothing while the strip is centering or when the board is already focused.
		// Otherwise it swaps the preview board, refreshes the buttons, records a promotion view
		// and starts centering.
		if(centerBoard==false){
		if(index!=focusedIndex){
			
			_player.GetComponent<PlayerController>().setBoard(Game.Instance.getPrefabsList().getBoard((eBoardType)index));
			
			_currentBoardType = (eBoardType)index;
			focusedIndex=index;
			
			centerBoard = true;
			
			showButtons();
			
			OfferShowed(focusedIndex);

			_player.GetComponent<PlayerAnimator>().ShowBoard();
		}
		}
	}
	
	private void InitBoard(){
		
		// The coroutine runs only up to its yield here and reads focusedIndex after the frame
		// ends. By then the lines below have resolved it from -1.
		StartCoroutine(ChangeCharacterBoardRoutine());
		
		if(focusedIndex != -1){
			_currentBoardType = (eBoardType)focusedIndex;
			OfferShowed(focusedIndex);
		}else{
			focusedIndex = (int)_currentBoardType;
		}
		
		Vector3 newPosition = centerpoint.transform.position;
		newPosition.x += btns_boards[focusedIndex].transform.localPosition.x * -1f;	
		// With a step of 50, the strip reaches its target in this one call whenever the distance
		// is 50 units or less.
		if(newPosition.x!=(btns_boards[focusedIndex].transform.parent).transform.position.x){
		(btns_boards[focusedIndex].transform.parent).transform.position = Vector3.MoveTowards((btns_boards[focusedIndex].transform.parent).transform.position,newPosition,50f);
		}
		
		_player.GetComponent<PlayerAnimator>().ShowBoard();
	}
	
	private IEnumerator ChangeCharacterBoardRoutine(){
		yield return new WaitForEndOfFrame();
		_player.GetComponent<PlayerController>().setBoard(Game.Instance.getPrefabsList().getBoard((eBoardType)focusedIndex));
	}
	
	private void showButtons(){
		
		// An unbought board shows the buy button and its price. A bought board shows the select
		// button, enabled and framed only when it differs from the configured board.
		bool isBuy = MyStore.Instance.FindProductBoard((eBoardType)focusedIndex).IsBought();
		if(isBuy == false){
			btn_SelectBoard.SetActive(false);
			btn_buyBoard.SetActive(true);
			btn_buyBoard.GetComponent<ButtonEffect>().setReleased();
			SetCostBoardText();
		}else{
			btn_buyBoard.SetActive(false);
			btn_SelectBoard.SetActive(true);
			if(_currentBoardType!=Configuration.Instance.getBoardType()){
				if(!Configuration.Instance.TestVersion)
				   text_selected.text = BxAds.GetInstance().GetLanguageValue("select_text");
				else
					text_selected.text = "Select";
				btn_SelectBoard.GetComponent<ButtonEffect>().State(true);
				frameSelect.SetActive(true);
			}else{
				if(!Configuration.Instance.TestVersion)
				  text_selected.text = BxAds.GetInstance().GetLanguageValue("selected_text");
				else
					text_selected.text = "Selected";
				btn_SelectBoard.GetComponent<ButtonEffect>().State(false);
				frameSelect.SetActive(false);
			}
		}
	}
	
	private void SelectBoard(){
		// Saves the choice and marks only that board's icon as selected, then refreshes the
		// buttons and calls Game.Instance.Init.
		Configuration.Instance.setBoardType(_currentBoardType);
		
		for(int i=0;i<btns_boards.Length;i++){
			if(i==(int)_currentBoardType){
				sprSelectedBoards[i].SetActive(true);
				if(!Configuration.Instance.TestVersion)
			      text_selected.text = BxAds.GetInstance().GetLanguageValue("selected_text");
				else
					text_selected.text = "Selected";
				btn_SelectBoard.GetComponent<ButtonEffect>().State(false);
				frameSelect.SetActive(false);
			}else{
				sprSelectedBoards[i].SetActive(false);
			}
		}
		
		showButtons();
			
		Game.Instance.Init();
	}
	
	
	private void Back(){
		// Leaving the screen puts the configured board back on the game's player controller,
		// dropping any board only previewed here. GoCharacter and GoStore do the same.
		Game.Instance.getPlayerController().setBoard(Game.Instance.getPrefabsList().getBoard(Configuration.Instance.getBoardType()));
		Game.Instance.setMainMenu();
	}
	
	private void GoCharacter(){
		Game.Instance.getPlayerController().setBoard(Game.Instance.getPrefabsList().getBoard(Configuration.Instance.getBoardType()));
		Game.Instance.setCharacterSelection();
	}
	
	private void GoStore(){
		Game.Instance.getPlayerController().setBoard(Game.Instance.getPrefabsList().getBoard(Configuration.Instance.getBoardType()));
		Game.Instance.setStore();
	}
	
	private void FreeCoins(){
		
		BxAds.GetInstance().GetCoinsPressed(CoinsPressedCallback);
		
	}
	
	void CoinsPressedCallback(bool pValue){
		
		if(pValue){
			GuiFreeCoins guiFreeCoins = Game.Instance.addGui("GuiFreeCoins").GetComponent<GuiFreeCoins>();
			// On success, a free-coins panel is added with the common reward amount. Either way,
			// the button stays visible only if more free coins are available.
			guiFreeCoins.RewardCoinsQuantity = Common.cFreeCoins;
		}
		
		btn_freecoins.SetActive(BxAds.GetInstance().IsGetCoinsAvailable());
		
	}
	
	private void FreeCoinsVideo(){
		if(BxAds.GetInstance().IsRewardedAdAvailableToShow()){
	      Game.Instance.ShowRewardedAd("GuiFreeCoins");
		}
	}
	
	private void MoreCoins(){
		// Sets Configuration's OpenStoreCoinsTab flag before switching to the store.
		Configuration.Instance.OpenStoreCoinsTab = true;
		Game.Instance.setStore();
	}
	
	
	
	private void BuyBoard(){
		MyStore.Instance.BuyBoard(_currentBoardType, BuyBoardSuccess, BuyBoardFail );
	}
	
	private void BuyBoardSuccess( ITransaction transaction ){
		
		Debug.Log("BuyBoardSuccess(): " + transaction.Product.Id);
		
		// After a buy, the coins and lock icons refresh, the board is selected, and the buttons
		// redraw with its bought state.
		SetCoinsText();
		
		UpdateBoardsBloqued();
		
		SelectBoard();
		
		showButtons();
		
		Game.Instance.Sounds.PlayBuySuccess();
	}
	
	private void BuyBoardFail( ITransaction transaction )
	{
	    // A failed buy offers free coins when a rewarded ad can be shown, otherwise it opens the
	    // no-coins panel.
	    if(BxAds.GetInstance().IsRewardedAdAvailableToShow()){
		  Game.Instance.addGui("GuiGetFreeCoins");
	    }else{
		  Game.Instance.addGui("GuiNoCoins");
	    }
	}
	
	#endregion
	
	private void SetLayerRecursively(GameObject obj, int newLayer){
		obj.layer = newLayer;
		foreach(Transform child in obj.transform){
			SetLayerRecursively(child.gameObject,newLayer);
		}
	}
	
	#region private methods
	
	private void SetFontToTexts(){
		if(BxAds.GetInstance().GetApplicationLanguaje()=="ru"){
			
			text_selected.font = Game.Instance.getPrefabsList().RussianFont;
			text_price.font = Game.Instance.getPrefabsList().RussianFont;
			text_coins.font = Game.Instance.getPrefabsList().RussianFont;
			
			text_selected.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_price.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_coins.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			
		}else{
		  text_selected.font = Game.Instance.getPrefabsList().NormalFont;
			text_price.font = Game.Instance.getPrefabsList().NormalFont;
			text_coins.font = Game.Instance.getPrefabsList().NormalFont;
			
			text_selected.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
		    text_price.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
		    text_coins.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
		}
	}
	
	#endregion
	
	/// <summary>
	/// Public refresh for the coin text and both free-coin buttons.
	/// </summary>
	public void UpdateCoins(){
		SetCoinsText();
		
		checkFreecoinsButtons();
	}
	
	private void checkFreecoinsButtons(){
		btn_freecoins.SetActive(BxAds.GetInstance().IsGetCoinsAvailable());
		btn_freecoinsVideo.SetActive(BxAds.GetInstance().IsRewardedAdAvailableToShow());
	}
	
	private void OfferShowed(int index){
		PromotionHandler ph = MyStore.Instance.gameObject.GetComponentInChildren<PromotionHandler>();
		// Records a view only for boards that the promotion handler currently promotes.
		if(ph.isShowBoard((eBoardType)index)){
			ph.BoardShowed((eBoardType)index);
		}
	}
	
}
