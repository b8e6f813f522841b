/*
 * Shows a two-button prompt in front of the camera named "Gui Camera" and handles its taps. Start
 * sets fonts and localized texts, hides the Android-only objects, centres the No button and then
 * replaces its label with the "accept_text" string. Each frame, touches are raycast against the
 * button layer. A button acts only if a touch begins and ends on it. Yes sets the store's
 * coins-tab flag and loads the in-game scene, while No or the Escape key destroys the whole
 * prompt.
 */
using UnityEngine;

public class GuiNoCoins : MonoBehaviour
{
	[SerializeField] private LayerMask _layer = 0;
	
	[SerializeField] private GameObject  _BtnYes = null;
	[SerializeField] private GameObject  _BtnNo = null;
	[SerializeField] private TextMesh _TextLine1 = null;
	[SerializeField] private TextMesh _TextLine2 = null;
	[SerializeField] private TextMesh _TextYes = null;
	[SerializeField] private TextMesh _TextNo= null;
	[SerializeField] private GameObject AndroidObjects = null;
	
	private Camera _camera;
	private GameObject _buttonBeganPressed; 

	
	void Start () {
		SetFontToTexts();
		
		// If several cameras share the name, the last one found is used.
		foreach(Camera cam in Camera.allCameras)
		{
			if(cam.name == "Gui Camera")
			{
				_camera = cam;
			}
		}
		// Puts the panel 10 units further along world z than the GUI camera, so the camera's rays
		// can reach it.
		transform.position= new Vector3(_camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z+10f);
		
		SetTexts();
		
		AndroidObjects.SetActive(false);
		
		// Adding the negated local x sets the No button's local x to 0, centring it.
		_BtnNo.transform.localPosition+=Vector3.right*(-_BtnNo.transform.localPosition.x) ;
		_TextLine1.transform.localPosition-=Vector3.up*0.35f;
		// This runs after SetTexts, so it overrides the "nonocoins_text" label set there.
		_TextNo.text=BxAds.GetInstance().GetLanguageValue("accept_text");
	}
	
	private void SetTexts()
	{
		_TextLine1.text=BxAds.GetInstance().GetLanguageValue("line1nocoins_text");
		_TextLine2.text=BxAds.GetInstance().GetLanguageValue("line2nocoins_text");
		_TextYes.text=BxAds.GetInstance().GetLanguageValue("yesnocoins_text");
		_TextNo.text=BxAds.GetInstance().GetLanguageValue("nonocoins_text");
	}
	
	void Update ()
	{	
		leerTouch ();
	}
	#region InputHandling
	void leerTouch()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			No();
		}
		foreach(Touch touch in Input.touches) 
		{
			Vector3 pos = Vector3.zero;
			pos.x=touch.position.x;
			pos.y=touch.position.y;
	
			if(touch.phase  ==  TouchPhase.Ended)
			{
				OnPointerEnded(pos);
			}
			if(touch.phase  ==  TouchPhase.Began)
			{
				OnPointerBegan(pos);
			}
		
		}
	}
	void OnPointerBegan(Vector3 position)
	{
		RaycastHit _hit = new RaycastHit();
		// Cleared first so that a touch starting off every button cannot fire one left over from
		// an earlier touch.
		_buttonBeganPressed = null;
		
		// Only colliders in _layer and within 20 units of the camera count as hits.
		if(Physics.Raycast(_camera.ScreenPointToRay(position), out _hit, 20, _layer.value))
		{
			_buttonBeganPressed=_hit.transform.gameObject;
		}
	}
	
	void OnPointerEnded(Vector3 position)
	{
		RaycastHit _hit = new RaycastHit();
		
	
		if(Physics.Raycast(_camera.ScreenPointToRay(position), out _hit, 20, _layer.value))
		{
			GameObject _buttonPressed = _hit.transform.gameObject;
			
			// Needs the same object at touch start and end, so dragging off a button cancels it.
			if(_buttonPressed==_buttonBeganPressed)
			{
				if(_buttonPressed==_BtnNo)
				{
					No();
				}
				if(_buttonPressed==_BtnYes)
				{
					Yes();
				}
				
				
			}
		}
	}
	#endregion
	void Yes()
	{
		Configuration.Instance.OpenStoreCoinsTab = true;
		Game.Instance.LoadSceneIngame();
	}
	void No()
	{
		Destroy(gameObject);
	}
	private void SetFontToTexts()
	{
		// TextMesh draws with its renderer's material, so each text gets both the font and that
		// font's material.
		if(BxAds.GetInstance().GetApplicationLanguaje()=="ru")
		{
			_TextLine1.font = Game.Instance.getPrefabsList().RussianFont;
			_TextLine2.font =  Game.Instance.getPrefabsList().RussianFont;
			_TextYes.font = Game.Instance.getPrefabsList().RussianFont;
			_TextNo.font = Game.Instance.getPrefabsList().RussianFont;
			
			_TextLine1.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			_TextLine2.renderer.material =  Game.Instance.getPrefabsList().RussianFont.material;
			_TextYes.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			_TextNo.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			
		}
		else
		{	
			_TextLine1.font = Game.Instance.getPrefabsList().NormalFont;
			_TextLine2.font =  Game.Instance.getPrefabsList().NormalFont;
			_TextYes.font = Game.Instance.getPrefabsList().NormalFont;
			_TextNo.font = Game.Instance.getPrefabsList().NormalFont;
			
			_TextLine1.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			_TextLine2.renderer.material =  Game.Instance.getPrefabsList().NormalFont.material;
			_TextYes.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			_TextNo.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			
			
		}
	}
}
