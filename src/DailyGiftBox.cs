/*
 * Runs a daily-gift chest popup from touch and Escape input. A caller uses setgift to place a
 * closed chest and store up to two gifts. A tap on the accept button plays the opening animation
 * and, after a delay, shows the prize model and its amount. A further tap moves to the second
 * chest or asks the parent GuiDailyGift to close. The shared counter cantBox sets the chest title
 * and decides what the Escape key and the later taps do.
 */
using UnityEngine;
using System;
public class DailyGiftBox : MonoBehaviour {

	[SerializeField]
	private LayerMask _layer;
	[SerializeField]
	private float _timecreateGift;
	[SerializeField]
	private TextMesh _TextBtnAccept = null;
	[SerializeField]
	private TextMesh _TextTitle = null;
	[SerializeField]
	private TextMesh _TextDay = null;
	[SerializeField]
	private GameObject _BtnAccept = null;
	[SerializeField]
	private GameObject _surpriseBox = null;
	[SerializeField]
	private GameObject _panelvalue = null;

	[SerializeField]
	private TextMesh text_quantity = null;
	[SerializeField]
	private Transform _PointShowGift = null;

	private sDailyGift gift;
	private sDailyGift secondGift;

	private Camera _camera = null;

	private GameObject _instanceBox = null;
	private GameObject _instanceSurprice = null;
	[SerializeField]
	private GameObject _modelBoard = null;
	[SerializeField]
	private GameObject _modelCoins = null;
	[SerializeField]
	private GameObject _modelRuby = null;
	private GameObject _buttonBeganPressed = null;
	private bool isClose = true;
	private int cantBox = 1;
	[SerializeField]
	private bool isDouble = true;

	private bool isFirtUpdate = true;

	private string textBtnOriginal = string.Empty;
	private string textTitleOriginal = string.Empty;

	void Start () 
	{
		// Appends the day number to whatever the label already holds, so the prefab text should
		// end where the number belongs.
		_TextDay.text += new SurpriseManager().getDayNumber().ToString();

		CenterOnCamera();

		UnityEngine.Vector3 positionTemp = this.transform.position;
		// Overrides the z of camera z + 10 set just before with a fixed depth of 8, keeping only
		// the camera's x and y.
		positionTemp.z = 8f;
		this.transform.position = positionTemp;
	}
	
	private void CenterOnCamera(){

		// If several cameras have this name, the last one found wins; if none match, _camera stays
		// null.
		foreach(Camera GuiCam in Camera.allCameras){
			if(GuiCam.name == "Gui Camera"){
				_camera = GuiCam;
			}
		}
		
		this.transform.position = new Vector3( _camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z + 10f );
	}
	
	void Update () {
		leerTouch();
	}
	
	void leerTouch()
	{
		// Escape ignores isClose: at counter 2 it skips straight to the second chest, at counter 3
		// it closes, and at any other value it does nothing.
		if (Input.GetKeyUp(KeyCode.Escape)){
			if (cantBox==3){
				AlertParent();
			} else if(cantBox==2){
				setCreateBox2();
			}
			
		}
		foreach (UnityEngine.Touch touch in UnityEngine.Input.touches)
		{
			var pos = UnityEngine.Vector3.zero;
			pos.x = touch.position.x;
			pos.y =  touch.position.y;
			
			if (touch.phase == UnityEngine.TouchPhase.Ended){
				OnPointerEnded(pos);
			}
			if (touch.phase == UnityEngine.TouchPhase.Began){
				OnPointerBegan(pos);
			}
		}
	    
	}
	
	void OnPointerBegan( Vector3 position )
	{
		var ray = new Ray();
		var hit = new RaycastHit();	
		// Cleared first so a touch that begins on no button can never match on release.
		_buttonBeganPressed = null;
		
		ray = _camera.ScreenPointToRay(position);
		
	
		// Only colliders in _layer within 20 units count, so other scene objects can't take the
		// tap.
		if (Physics.Raycast(ray, out hit, 20f, _layer) == true) {
			_buttonBeganPressed = hit.transform.gameObject;
		}		        
	}
	
	void OnPointerEnded( Vector3 position )
	{
		var ray = new Ray();
		var hit = new RaycastHit();		
	
		ray = _camera.ScreenPointToRay(position);
		
		if(Physics.Raycast(ray, out hit, 20f, _layer) == true) {
			
			GameObject buttonEnded = hit.transform.gameObject;
			
			// A tap counts only if the same object was hit on touch begin and touch end, so
			// sliding off a button cancels it.
			if (buttonEnded == _buttonBeganPressed)
			{
			
				if (buttonEnded == _BtnAccept)
				{
					// The first tap on a closed chest opens it; the next tap, once isClose is
					// false, advances or closes.
					if(isClose){
	
						openbox();
						
						
					}
					else{
                        // Counter 2 means only the first of two chests has been set, so the second
                        // one is shown next.
                        if (cantBox == 2)
                        {
                            setCreateBox2();
                        }
                        else
                        {
                            
							AlertParent();
                        }
                    }
				}
			}
       
		}
	}
	
	private void CreateGift()
	{
		text_quantity.text = GetPointLanguage(gift.Quantity);
		if(gift.Surprise == eDailyGift.coin)
		{
			_instanceSurprice = Instantiate(_modelCoins, _PointShowGift.position, _PointShowGift.rotation) as GameObject;
		}
		else if(gift.Surprise == eDailyGift.ruby)
		{
			_instanceSurprice = Instantiate(_modelRuby, _PointShowGift.position, _PointShowGift.rotation) as GameObject;
		}
		else if(gift.Surprise == eDailyGift.board)
		{
			_instanceSurprice = Instantiate(_modelBoard, _PointShowGift.position, _PointShowGift.rotation) as GameObject;
		}
		_instanceSurprice.transform.localScale = new Vector3(2f,2f,2f);
		_instanceSurprice.transform.parent = _PointShowGift;
		// Moves the prize and every child under it to layer 8, so the whole model hierarchy ends
		// up on one layer.
		SetLayerRecursively(_instanceSurprice,8);
		_panelvalue.SetActive(true);
	}
	
	public void openbox(){
		_TextBtnAccept.text = BxAds.GetInstance().GetLanguageValue("acceptgift_text");
		isClose = false;
		// The prize appears _timecreateGift seconds later, after the lid animation; setCreateBox2
		// cancels this if the user moves on first.
		_instanceBox.GetComponent<Animation>().Play("abrirCofre");
		Invoke("CreateGift", _timecreateGift);	
	}
	
	
	
	
	public void setgift(sDailyGift gift, sDailyGift secondGift)
	{
		
		// The old chest is destroyed only after the new instance is placed under this object.
		GameObject instanceBoxprevious = _instanceBox;
		
		_instanceBox = Instantiate(_surpriseBox) as GameObject;
		_instanceBox.transform.parent = this.transform;
		_instanceBox.transform.localPosition = _surpriseBox.transform.localPosition;	
		_instanceBox.transform.localRotation = _surpriseBox.transform.localRotation;
		
	    if(instanceBoxprevious != null)
		{
			Destroy(instanceBoxprevious);
		}
		 // The first call keeps the prefab button label, so later chests can restore it after
		 // openbox has swapped in the accept text.
		 if(textBtnOriginal == string.Empty){
			textBtnOriginal = _TextBtnAccept.text;
		}
		
		_TextBtnAccept.text = textBtnOriginal;
		
		if(textTitleOriginal == string.Empty){
			textTitleOriginal = _TextTitle.text;
		}
     	
		isClose = true;
		
		this.gift = gift;
		this.secondGift = secondGift;
		
		// Russian shows the counter as "1-2", other languages as "1/2". For example, a first call
		// with cantBox 1 writes "Title 1/2" and leaves the counter at 2.
		if(BxAds.GetInstance().GetApplicationLanguaje() == "ru")
		{
			_TextTitle.text = (textTitleOriginal+" "+cantBox+"-2");
		}
		else
		{
			_TextTitle.text = (textTitleOriginal+" "+cantBox+"/2");
		}
		
		cantBox++;
	}
	
	/// <summary>
	/// Swaps secondGift in and replaces the chest with a fresh closed instance. The old prize and panel
	/// are cleared first, and a reveal still pending for the first chest is called off, so nothing
	/// from the first chest stays on screen.
	/// </summary>
	private void setCreateBox2(){
		CancelInvoke("CreateGift");
		_panelvalue.SetActive(false);
		text_quantity.text = string.Empty;
		gift = secondGift;
		
		GameObject instancePrevious = _instanceSurprice;
		if(instancePrevious != null)
		{
			Destroy(instancePrevious);
		}
		_instanceSurprice = null;
		
		GameObject instanceBoxprevious = _instanceBox;
		
		_instanceBox = Instantiate(_surpriseBox) as GameObject;
		_instanceBox.transform.parent = this.transform;
		_instanceBox.transform.localPosition = _surpriseBox.transform.localPosition;	
		_instanceBox.transform.localRotation = _surpriseBox.transform.localRotation;
		

		if(instanceBoxprevious != null)
		{
			Destroy(instanceBoxprevious);
		}
		 if(textBtnOriginal == string.Empty){
			textBtnOriginal = _TextBtnAccept.text;
		}
		
		_TextBtnAccept.text = textBtnOriginal;
     	
		isClose = true;
		
		if(BxAds.GetInstance().GetApplicationLanguaje() == "ru")
		{
			_TextTitle.text = (textTitleOriginal+" "+cantBox+"-2");
		}
		else
		{
			_TextTitle.text = (textTitleOriginal+" "+cantBox+"/2");
		}
		cantBox++;
	}
	
	/// <summary>
	/// This overload changes neither the title, cantBox nor isClose, and it does not destroy a
	/// chest that is already present.
	/// </summary>
	public void setgift(sDailyGift gift){
			
			_instanceBox = Instantiate(_surpriseBox) as GameObject;
			_instanceBox.transform.parent = this.transform;
			_instanceBox.transform.localPosition = _surpriseBox.transform.localPosition;	
			_instanceBox.transform.localRotation = _surpriseBox.transform.localRotation;
			
			this.gift = gift;
			
	}
	
	/// <summary>
	/// Walks depth-first through every descendant transform, giving the whole subtree the same
	/// layer.
	/// </summary>
	private void SetLayerRecursively(GameObject obj, int newLayer)
	{
		
    obj.layer = newLayer;

    foreach (Transform child in obj.transform)
        SetLayerRecursively(child.gameObject, newLayer);
	
}
	
	/// <summary>
	/// Groups thousands with the current culture's separator. With comma grouping, 12500 becomes
	/// "12,500", and the es, ru and pt branches turn it into "12.500". The "#,#" format gives an
	/// empty string for 0.
	/// </summary>
	private string GetPointLanguage(int value)
	{
		string finalstring = value.ToString();
		
		if(BxAds.GetInstance().GetApplicationLanguaje() == "es")
		{
			finalstring = value.ToString("#,#").Replace(",",".");

		}
		else if(BxAds.GetInstance().GetApplicationLanguaje() == "en")
		{
			finalstring = value.ToString("#,#");
		
		}
		else if(BxAds.GetInstance().GetApplicationLanguaje() == "ru")
		{
			finalstring = value.ToString("#,#").Replace(",",".");
		
		}
		else if(BxAds.GetInstance().GetApplicationLanguaje() == "pt")
		{
			finalstring = value.ToString("#,#").Replace(",",".");
		}
		else
		{
			finalstring = value.ToString("#,#");
		}

		return finalstring;
	}
	
	private void AlertParent(){
		
		// With isDouble set, a missing GuiDailyGift parent is tolerated; otherwise DestroyGUI is
		// called without that check.
		if(isDouble){
			if (GetComponentInParent<GuiDailyGift>() != null)
			{
				GetComponentInParent<GuiDailyGift>().DestroyGUI();
			}
		}
		else{
			GetComponentInParent<GuiDailyGift>().DestroyGUI();
		}
	}
	
}
