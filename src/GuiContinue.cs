/*
 * Runs the continue prompt shown after a loss. Start places the object ten units in front of the
 * camera named "Gui Camera", picks fonts and texts for the app language, and shows the key-cost
 * button and the rewarded-ad button only when each can be used. Each frame, Update reads touches
 * and counts the timer down. A button fires only when a touch begins and ends on the same collider
 * on _layer. Paying with keys or watching an ad sets _continuePressed, which freezes the timer.
 * The close button, Escape or the timer reaching zero go to the reward screen and destroy this
 * object.
 */
using UnityEngine;

public class GuiContinue : MonoBehaviour {

	//=== Serializable Fields ===//
	[SerializeField] private LayerMask _layer;

	[SerializeField] private GameObject btn_ruby;
	[SerializeField] private GameObject btn_rewardedAd;
	[SerializeField] private GameObject btn_close;
	
	[SerializeField] private TextMesh _textTimer;
	[SerializeField] private TextMesh _textkeys;
	[SerializeField] private TextMesh _textcontinuekeys;

	/// <summary>
	/// Seconds left to choose. The serialized value is only the fallback, because Start replaces it
	/// with the remote "continueTimeAvaible" property.
	/// </summary>
	[SerializeField] private float _timer;

	[SerializeField] [Header("Language")]
	private Transform[] _panels;
	[SerializeField] private Transform[] _texts;

	//=== Private Fields ===//
	
	private bool _continuePressed;

	private Camera _camera;
	/// <summary>
	/// Object hit when the current touch began. OnPointerEnded acts only when the release hits this
	/// same object, so dragging off a button cancels the press.
	/// </summary>
	private GameObject _buttonBeganPressed;

	//=== Instance Methods ===//

	//=============== MonoBehaviour ===============//
	
	void Start () {
		SetFontToTexts();

		foreach (Camera cam in Camera.allCameras){
			if(cam.name =="Gui Camera")
				_camera = cam;
		}
		
		transform.position = new Vector3(_camera.transform.position.x,_camera.transform.position.y,_camera.transform.position.z + 10);
		
		SetTexts();

		_continuePressed = false;

		bool isRVAvailable = BxAds.GetInstance().IsRewardedAdAvailableToShow();
		bool isRubyAvailable = MyStore.Instance.FindProduct("keys").Quantity >= Game.Instance.getRubiesToContinue();

		btn_ruby.SetActive(isRubyAvailable);
		btn_rewardedAd.SetActive(isRVAvailable);

		// When only one button can be used, it is moved to x = 0 so it sits centred; with both or
		// neither shown, the layout is kept.
		if( isRubyAvailable && !isRVAvailable){
			btn_ruby.transform.localPosition = new Vector3(0,btn_ruby.transform.localPosition.y,btn_ruby.transform.localPosition.z);
		}else if( !isRubyAvailable && isRVAvailable){
			btn_rewardedAd.transform.localPosition = new Vector3(0,btn_rewardedAd.transform.localPosition.y,btn_rewardedAd.transform.localPosition.z);
		}

		_timer = BxAds.GetInstance().GetIntProperty("continueTimeAvaible", (int)_timer);

	}
	
	void Update(){
		leerTouch();
		UpdateTimer ();
	}

	private void leerTouch(){
		
		if (Input.GetKeyDown(KeyCode.Escape)){
			ShowReward();
		}

		foreach(Touch t in Input.touches)
		{
			Vector3 position = Vector3.zero;
			position.x = t.position.x;
			position.y = t.position.y;
			
			if (t.phase == TouchPhase.Ended){
				OnPointerEnded(position);
			}
			
			if (t.phase == TouchPhase.Began){
				OnPointerBegan(position);
			}
		}
	}

	private void OnPointerBegan (Vector3 position){
		RaycastHit hit;
		hit = new RaycastHit();
		_buttonBeganPressed = null;

		// A miss leaves _buttonBeganPressed null, which no later hit can equal, so that press is
		// dropped.
		if(Physics.Raycast(_camera.ScreenPointToRay(position),out hit, 20f, _layer)){
			_buttonBeganPressed = hit.transform.gameObject;
		}
	}

	
	private void OnPointerEnded (Vector3 position){
		RaycastHit hit;
		hit = new RaycastHit();
		
		if(Physics.Raycast(_camera.ScreenPointToRay(position),out hit, 20f, _layer)){
			GameObject hitButton = hit.transform.gameObject;

			if(hitButton == _buttonBeganPressed){
				if(hitButton == btn_ruby){
					ContinueRuby();
				}
				
				if(hitButton == btn_rewardedAd){
					ContinueAd();
				}
				
				if(hitButton == btn_close){
					ShowReward();
				}
			}
		}	
	}

	//=============== Class Methods ===============//

	void UpdateTimer(){
		if(!_continuePressed){
			if( _timer > 0){
				_timer -= Time.deltaTime;
			} else {
				// Destroy is deferred to the end of the frame, so the timer label below is still
				// written once more.
				ShowReward();
			}
			
			// Only the minute and second parts are shown, zero-padded: 65.4 s gives 01:05. Hours
			// are dropped, so 3700 s would read 01:40.
			System.TimeSpan t = System.TimeSpan.FromSeconds(_timer);
			string minutes = t.Minutes.ToString();
			string seconds = t.Seconds.ToString();
			
			if(t.Minutes < 10){
				minutes = t.Minutes.ToString().PadLeft(2,'0');
			}
			
			if(t.Seconds < 10){
				seconds = t.Seconds.ToString().PadLeft(2,'0');
			}
			
			_textTimer.text = minutes + ":" + seconds; 
		}
	}

	/// <summary>
	/// Unlike ContinueAd, this keeps the object alive; the stopped timer only prevents the
	/// automatic jump to the reward screen.
	/// </summary>
	void ContinueRuby(){
		_continuePressed = true;
		Game.Instance.SetContinue(true);
	}
	
	void ContinueAd(){
		_continuePressed = true;
		Game.Instance.ShowRewardedAd("setContinue");
		
		Destroy(gameObject);
	}

	void MoreRuby (){
		Configuration.Instance.LastGui = eScene.gameover;
		Game.Instance.LoadSceneIngame();
	}
	
	void ShowReward (){
		Game.Instance.setShowReward();
		Destroy(gameObject);
	}

	void SetFontToTexts(){
		if (BxAds.GetInstance().GetApplicationLanguaje() == "ru"){
			_textTimer.font = Game.Instance.getPrefabsList().RussianFont;
			_textkeys.font = Game.Instance.getPrefabsList().RussianFont;
			
			_textTimer.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			_textkeys.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			
			
			foreach(Transform p in _panels){
				// For Russian, panels grow by half in height and every text in _texts is set to
				// scale 0.3.
				p.localScale = new Vector3(p.localScale.x,p.localScale.y * 1.5f,p.localScale.z);
			}
			
			foreach(Transform t in _texts){
				t.localScale = new Vector3(0.3f,0.3f,0.3f);
			}
		}else {
			
			_textTimer.font = Game.Instance.getPrefabsList().NormalFont;
			_textkeys.font = Game.Instance.getPrefabsList().NormalFont;
			
			_textTimer.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			_textkeys.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
		}
	}
	
	void SetTexts(){
		string texto = string.Format(BxAds.GetInstance().GetLanguageValue("useruby"), Game.Instance.getRubiesToContinue().ToString());

		if (BxAds.GetInstance().GetApplicationLanguaje() == "ru"){
			texto = Game.Instance.DividirTexto(texto, 20);
		}
		
		
		_textcontinuekeys.text= texto;
		
		if(!Configuration.Instance.TestVersion){
		}

		// The "#,#" format renders 0 as an empty string, so a zero count bypasses GetPointLanguage
		// and prints 0.
		if (MyStore.Instance.getProductCount("keys") > 0){
			_textkeys.text =  GetPointLanguage(MyStore.Instance.getProductCount("keys"));
		} else {
			_textkeys.text = MyStore.Instance.getProductCount("keys").ToString();
		}

	}
	
	/// <summary>
	/// Formats the number with group separators and, for es, ru and pt, swaps commas for dots.
	/// Under a comma-grouping culture, 1234567 becomes 1.234.567 for those languages and stays
	/// 1,234,567 otherwise.
	/// </summary>
	string GetPointLanguage(int value){
		string result = value.ToString();
		
		if(BxAds.GetInstance().GetApplicationLanguaje() == "es"){
			result =  value.ToString("#,#").Replace(",",".");
		} else if(BxAds.GetInstance().GetApplicationLanguaje() == "en"){
			result = value.ToString("#,#");
		} else if(BxAds.GetInstance().GetApplicationLanguaje() == "ru"){
			result = value.ToString("#,#").Replace(",",".");
		}else if(BxAds.GetInstance().GetApplicationLanguaje() == "pt"){
			result = value.ToString("#,#").Replace(",",".");
		} else {
			result = value.ToString("#,#");
		}
		
		return result;
	}

}
