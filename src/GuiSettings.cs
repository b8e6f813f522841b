/*
 * Runs the settings screen: toggling sound, cycling the interface language, opening the rating
 * page and going back. Start shows the flag, fonts, texts and sound icons for the current state,
 * and each change refreshes the matching parts right away. Taps fire only when they begin and end
 * on the same button, and Escape acts like the back button. The language button is hidden and
 * ignored in the test version.
 */
using UnityEngine;

public class GuiSettings : MonoBehaviour
{
	[SerializeField]private LayerMask _layer;
	[SerializeField]private GameObject btn_sound;
	[SerializeField]private GameObject btn_language;
	[SerializeField]private GameObject btn_back;
	[SerializeField]private GameObject spr_SoundON;
	[SerializeField]private GameObject spr_SoundOFF;
	[SerializeField]private GameObject btn_rate;
	[SerializeField]private TextMesh text_language;
	[SerializeField]private TextMesh text_sound;
	[SerializeField]private TextMesh text_tittle;
	[SerializeField]private TextMesh text_rate;
	/// <summary>
	/// Ordered es, en, ru, pt; setFlag needs at least four entries, and index 1 also serves any
	/// other language.
	/// </summary>
	[SerializeField]private GameObject[] _flags;
	
	private Camera _camera;
	private GameObject _buttonBeganPressed;
		
	void Start ()
	{
		setFlag();
		SetFontToTexts();
		
		// Hidden here and also checked in OnPointerEnded, matching SetTexts, which skips
		// localization in that version.
		if(Configuration.Instance.TestVersion){btn_language.SetActive(false);}
			
		
		foreach (Camera c in Camera.allCameras) {
			if(c.name=="Gui Camera")
			{
				_camera = c;				
			}
		}
		transform.position = new Vector3(_camera.transform.position.x,_camera.transform.position.y,_camera.transform.position.z+10f);
		SetTexts();
		bool enable = Configuration.Instance.getSound();
		spr_SoundOFF.SetActive(!enable);
		spr_SoundON.SetActive(enable);
		
	}
	
	void Update ()
	{
		leerTouch();
	}
	
	private void leerTouch()
	{
			
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Back();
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
			
			// Press and release must hit the same object; a miss on press sets the stored object
			// to null, so the release does nothing.
			if(go == _buttonBeganPressed)
			{
				if(go == btn_back)
				{
					Back();
				}
				if(go == btn_sound)
				{
					ChangeSound();
				}
				if(go == btn_rate)
				{
					Rate();	
				}
				if(!Configuration.Instance.TestVersion)
				{
					if(go == btn_language)
					{
						ChangeLanguage();
					}
				}
			}
		}
	}
	
	private void Back()
	{
		// A running game returns to the main menu; when time is stopped, the screen stays paused
		// and is replaced by a GuiMissions screen taken from the PrefabsList object.
		if(Time.timeScale>0)
		{
			Game.Instance.setMainMenu();
		}
		else
		{
			Time.timeScale=0;
			Instantiate(GameObject.Find("PrefabsList").GetComponent<PrefabsList>().getGui("GuiMissions"));
			Destroy(this.gameObject);
		}
	}
	
	private void Rate()
	{
		BxAds.GetInstance().OnRate("https://play.google.com/store/apps/details?id=com.example.busrush");
	}
	
	
	
	/// <summary>
	/// Configuration holds the setting; both icons and both the sound and music players are then
	/// set from the new value.
	/// </summary>
	private void ChangeSound()
	{
		Configuration.Instance.changeSound();
		bool enable = Configuration.Instance.getSound();
		spr_SoundOFF.SetActive(!enable);
		spr_SoundON.SetActive(enable);
		Game.Instance.Sounds.setEnabled(enable);
		Game.Instance.Music.setEnabled(enable);
	}
	
	private void ChangeLanguage()
	{
		// Cycles es, en, ru, pt and back to es; any other language goes to en. Flag, texts and
		// fonts are then refreshed for the new language.
		if(BxAds.GetInstance().GetApplicationLanguaje()=="es")
		{
			BxAds.GetInstance().SetApplicationLanguage("en");
		}
		else if(BxAds.GetInstance().GetApplicationLanguaje()=="en")
		{
			BxAds.GetInstance().SetApplicationLanguage("ru");
		}
		else if(BxAds.GetInstance().GetApplicationLanguaje()=="ru")
		{
			BxAds.GetInstance().SetApplicationLanguage("pt");
		}
		else if(BxAds.GetInstance().GetApplicationLanguaje()=="pt")
		{
			BxAds.GetInstance().SetApplicationLanguage("es");
		}
		else
		{
			BxAds.GetInstance().SetApplicationLanguage("en");
		}
		setFlag();
		SetTexts();
		SetFontToTexts();
		
	}
	
	private void setFlag()
	{
		
		// All flags are hidden first so only one shows after a change.
		foreach(GameObject flag in _flags)
		{
			flag.SetActive(false);
		}
		
		if(BxAds.GetInstance().GetApplicationLanguaje()=="es")
		{
			_flags[0].SetActive(true);
		}
		else if(BxAds.GetInstance().GetApplicationLanguaje()=="en")
		{
			_flags[1].SetActive(true);
		}
		else if(BxAds.GetInstance().GetApplicationLanguaje()=="ru")
		{
			_flags[2].SetActive(true);
		}
		else if(BxAds.GetInstance().GetApplicationLanguaje()=="pt")
		{
			_flags[3].SetActive(true);
		}
		else {
			_flags[1].SetActive(true);
		}
	}
	
	private void SetTexts()
	{
		// In the test version the texts keep whatever the scene gives them.
		if(!Configuration.Instance.TestVersion)
		{
			text_sound.text = BxAds.GetInstance().GetLanguageValue("sound_text");
			text_language.text = BxAds.GetInstance().GetLanguageValue("language_text");
			text_tittle.text = BxAds.GetInstance().GetLanguageValue("settingstittle_text");
			text_rate.text = BxAds.GetInstance().GetLanguageValue("rate");
		}
	}
	
	private void SetFontToTexts()
	{
		// Russian gets its own font; font and renderer material are set together so the text draws
		// with that font's glyphs.
		if(BxAds.GetInstance().GetApplicationLanguaje()=="ru")
		{
			text_language.font = Game.Instance.getPrefabsList().RussianFont;
			text_sound.font = Game.Instance.getPrefabsList().RussianFont;
			text_tittle.font = Game.Instance.getPrefabsList().RussianFont;
			text_rate.font = Game.Instance.getPrefabsList().RussianFont;
			
			text_language.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_sound.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_tittle.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_rate.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
		}
		else
		{
			text_language.font = Game.Instance.getPrefabsList().NormalFont;
			text_sound.font = Game.Instance.getPrefabsList().NormalFont;
			text_tittle.font = Game.Instance.getPrefabsList().NormalFont;
			text_rate.font = Game.Instance.getPrefabsList().NormalFont;
			
			text_language.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_sound.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_tittle.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_rate.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
		}	
	}
}
