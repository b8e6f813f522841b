/*
 * Shows a board purchase panel in front of the GUI camera and handles its taps. Start picks fonts
 * for the current language, finds the camera named "Gui Camera", places the panel 10 units ahead
 * of it on z, and fills the texts. Update polls touches and Escape every frame. A tap on the buy
 * button sends a 300-unit "boards" purchase to the store. The success callback counts the purchase
 * and redraws the texts, and the failure callback spawns the no-coins panel.
 */
using UnityEngine;
using Market;

public class GuiBoardPurchase : MonoBehaviour {
	
	[SerializeField]
	private LayerMask _layer;
	
	[SerializeField]
	private GameObject btn_buy;
	
	[SerializeField]
	private GameObject btn_close;
	
	[SerializeField]
	private GameObject cocarda;
	
	[SerializeField]
	private TextMesh text_price;
	
	[SerializeField]
	private TextMesh text_boardsQuantity;
	
	[SerializeField]
	private TextMesh text_boardsTittle;
	
	private Camera _camera;
	
	/// <summary>
	/// Counts successful purchases made while this panel exists. It starts at 0, so the quantity
	/// label and badge stay hidden until the first success.
	/// </summary>
	private int purchasedCounter;
		
	// Use this for initialization
	void Start () {
		
		SetFontToTexts();
		
		foreach(Camera cam in Camera.allCameras){
			if(cam.name=="Gui Camera"){
				_camera=cam;
			}
		}
		
		transform.position=new Vector3(_camera.transform.position.x,_camera.transform.position.y,_camera.transform.position.z + 10);
		
		SetTexts();
	}
	
	// Update is called once per frame
	void Update () {
		
		leerTouch();
		
	}
	
	private void SetTexts(){
		// The price label shows the same 300 that BuyBoard passes to the store, so change both
		// together.
		text_price.text = 300f.ToString();
		
		if(!Configuration.Instance.TestVersion)
			text_boardsTittle.text = BxAds.GetInstance().GetLanguageValue("boards_text");
		
		// Spanish, Russian and Portuguese use dots as group separators, while English and any
		// other language keep commas. With a comma group separator, 1234 shows as "1.234" or
		// "1,234". The count is checked to be above zero because the "#,#" format turns 0 into an
		// empty string.
		if(BxAds.GetInstance().GetApplicationLanguaje() == "es"){
			if(purchasedCounter>0){
			  text_boardsQuantity.text = purchasedCounter.ToString("#,#").Replace(",","."); 
				cocarda.SetActive(true);
			}else{
				text_boardsQuantity.text = string.Empty;
				cocarda.SetActive(false);
			}
		}else if(BxAds.GetInstance().GetApplicationLanguaje()=="en"){
			if(purchasedCounter>0){
			  text_boardsQuantity.text = purchasedCounter.ToString("#,#");
				cocarda.SetActive(true);
			}else{
				text_boardsQuantity.text = string.Empty;
				cocarda.SetActive(false);
			}
		}else if(BxAds.GetInstance().GetApplicationLanguaje()=="ru"){
			if(purchasedCounter>0){
			  text_boardsQuantity.text = purchasedCounter.ToString("#,#").Replace(",","."); 
				cocarda.SetActive(true);
			}else{
				text_boardsQuantity.text = string.Empty;
				cocarda.SetActive(false);
			}
		}else if(BxAds.GetInstance().GetApplicationLanguaje()=="pt"){
			if(purchasedCounter>0){
			  text_boardsQuantity.text = purchasedCounter.ToString("#,#").Replace(",","."); 
				cocarda.SetActive(true);
			}else{
				text_boardsQuantity.text = string.Empty;
				cocarda.SetActive(false);
			}
		}else{
			if(purchasedCounter>0){
			  text_boardsQuantity.text = purchasedCounter.ToString("#,#");
				cocarda.SetActive(true);
			}else{
				text_boardsQuantity.text = string.Empty;
				cocarda.SetActive(false);
			}
			
		}
		
	}
	
	private void leerTouch(){
			// Escape is ignored while a GuiNoCoins clone exists.
			if(Input.GetKeyDown(KeyCode.Escape)){
				if(GameObject.Find("GuiNoCoins(Clone)")==null)
				  Destroy(this.gameObject);
			}
			foreach(Touch touch in Input.touches){
				Vector3 position = Vector3.zero;
				position.x = touch.position.x;
				position.y = touch.position.y;
				// Only touches that end this frame are acted on, and each gets its own raycast.
				if(touch.phase == TouchPhase.Ended){
					OnPointerEnded(position);
				}
			}
	}
	
	private void OnPointerEnded(Vector3 pointer){
		RaycastHit hit = new RaycastHit();
		// The ray reaches at most 20 units from the GUI camera and hits only colliders on _layer.
		// Taps are ignored while the no-coins panel exists.
		if(Physics.Raycast(_camera.ScreenPointToRay(pointer),out hit, 20, _layer)){
			if(GameObject.Find("GuiNoCoins(Clone)")==null){
		   		GameObject GO_hit = hit.transform.gameObject;
				if(GO_hit==btn_buy){
			   		BuyBoard();
				}
		   		if(GO_hit==btn_close){
			  		Destroy(this.gameObject);
		   		}		 
			}
		}
	}
	
	private void BuyBoard(){	
		
		MyStore.Instance.BuyProduct( "boards", 300f, BuyBoardsSuccess, BuyBoardsFail );
		
		// The main menu and store, if open, are asked to refresh their texts right after the
		// request is issued, not from the success callback.
		GameObject GO_menu = GameObject.Find("GuiMainMenu(Clone)");
		GameObject GO_store = GameObject.Find("GuiStore(Clone)");
		if(GO_menu!=null){
		 	GO_menu.SendMessage("SetTexts");
		}
		if(GO_store!=null){
			GO_store.SendMessage("SetTexts");
		}	
	}
	
	private void BuyBoardsSuccess( ITransaction transaction ){
		
		Debug.Log("BuyBoardsSuccess(): " + transaction.Product.Name);
		
		purchasedCounter++;
		
		SetTexts();
	}
	
    private void BuyBoardsFail( ITransaction transaction )
    {
		 // Spawns the no-coins panel at the GUI camera position. While it exists, this panel
		 // ignores taps and Escape.
		 Instantiate(Game.Instance.getPrefabsList().getGui("GuiNoCoins"), _camera.transform.position, Quaternion.identity);
    }
	
	#region private methods
	
	private void SetFontToTexts(){
		// Russian gets its own font. Each TextMesh gets both the font and that font's material,
		// because the renderer draws with the material.
		if(BxAds.GetInstance().GetApplicationLanguaje()=="ru"){
			
			text_price.font = Game.Instance.getPrefabsList().RussianFont;
			text_boardsQuantity.font = Game.Instance.getPrefabsList().RussianFont;
			text_boardsTittle.font = Game.Instance.getPrefabsList().RussianFont;
			
			text_price.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_boardsQuantity.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_boardsTittle.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			
		}else{
		
		    text_price.font = Game.Instance.getPrefabsList().NormalFont;
			text_boardsQuantity.font = Game.Instance.getPrefabsList().NormalFont;
			text_boardsTittle.font = Game.Instance.getPrefabsList().NormalFont;
		
		    text_price.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
		    text_boardsQuantity.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
		    text_boardsTittle.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
		}
	}
	
	#endregion
}
