/*
 * Pause menu shown in front of the GUI camera, with fonts and texts set once in Start for the app
 * language. Escape, or a tap that begins and ends on the same button, resumes the game, leaves,
 * opens settings or the store, or asks for more rubies. Store and MoreRuby record in Configuration
 * which screen should follow, then reload the scene through Game.
 */
using UnityEngine;

public class GuiPause : MonoBehaviour
{
    [SerializeField]
    private LayerMask _layer;
	
	[SerializeField]
	private GameObject btn_resume;
	
	[SerializeField]
	private GameObject btn_mainmenu;
    
    [SerializeField]
	private GameObject btn_settings;

    [SerializeField]
    private GameObject btn_moreRuby;
	
    [SerializeField]
	private GameObject btn_store;

    /// <summary>
    /// Shows the quantity of the product "keys" from MyStore.
    /// </summary>
    [SerializeField]
	private TextMesh text_ruby;

    [SerializeField]
	private TextMesh text_pause;
	
	private Camera _camera;

    private GameObject _buttonBeganPressed;

	// Use this for initialization
	void Start ()
    {
	    foreach(Camera c in Camera.allCameras)
		{
			if(c.name == "Gui Camera")
			{
				_camera = c;
			}
		}
		this.transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z + 10);

        // The font is chosen by language before the texts are filled.
        SetFontToTexts();
        SetTexts();
	}

    void Update()
    {
        leerTouch();
    }
    
    void leerTouch()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape always resumes here, whatever state the menu is in.
			Resume();
        }

        foreach (Touch t in Input.touches)
        {
            Vector3 finger = Vector3.zero;
            finger.x = t.position.x;
            finger.y = t.position.y;
            if (t.phase == TouchPhase.Ended)
            {
                OnPointerEnded(finger);
            }
            if (t.phase == TouchPhase.Began)
            {
                OnPointerBegan(finger);
            }
        }
    }
    void OnPointerBegan(Vector3 position)
	{
        RaycastHit hit = new RaycastHit();
        _buttonBeganPressed = null;

        if (Physics.Raycast(_camera.ScreenPointToRay(position), out hit, 20, _layer))
        {
            _buttonBeganPressed = hit.transform.gameObject;
        }
	}

    void OnPointerEnded(Vector3 position)
    {
        RaycastHit hit = new RaycastHit();

        if (Physics.Raycast(_camera.ScreenPointToRay(position), out hit, 20, _layer))
        {
            GameObject buttonEnded = hit.transform.gameObject;
            if (buttonEnded == _buttonBeganPressed)
            {
                if (buttonEnded == btn_resume)
                {
                    Resume();
                }
                if (buttonEnded == btn_mainmenu)
                {
                    MainMenu();
                }
                if (buttonEnded == btn_settings)
                {
                    Settings();
                }
                if (buttonEnded == btn_store)
                {
                    Store();
                }
                if (buttonEnded == btn_moreRuby)
                {
                    MoreRuby();
                }
            }
        }
    }
    
    void Resume()
	{
        BxAds.GetInstance().EnterGame();
		// Restores the normal time scale at once and returns to the HUD, with no countdown in
		// between.
		Time.timeScale = Common.cTimeScale;
		Game.Instance.changeGui("GuiHud");
	}
	
	void MainMenu()
	{
		Time.timeScale = Common.cTimeScale;
		Game.Instance.LoadSceneIngame();
	}
    
    void Settings()
	{
        Game.Instance.changeGui("GuiSettings");
	}

    void Store()
    {
        Time.timeScale = Common.cTimeScale;
        // Sets InitialGui to the store before the reload, so the reloaded scene can open on it.
        Configuration.Instance.InitialGui = eScene.store;
        Game.Instance.LoadSceneIngame();
    }

    void MoreRuby()
    {
        // Records pause as the last screen, then reuses MainMenu to restore time and reload the
        // scene.
        Configuration.Instance.LastGui = eScene.pause;
        MainMenu();
    }

    void SetTexts()
    {
        // In the test version the pause text is not replaced with the localized one.
        if (!Configuration.Instance.TestVersion)
        {
            this.text_pause.text = BxAds.GetInstance().GetLanguageValue("pause_text");
        }
        // For "es", "ru" and "pt" the "#,#" grouping is shown with dots, e.g. 12345 becomes
        // "12,345" and then "12.345"; "en" and other languages keep the formatted string as it is.
        if (BxAds.GetInstance().GetApplicationLanguaje() == "es")
        {
            // "#,#" turns 0 into an empty string, so a zero quantity falls back to plain ToString
            // and shows "0".
            if (MyStore.Instance.FindProduct("keys").Quantity > 0)
            {
                this.text_ruby.text = MyStore.Instance.FindProduct("keys").Quantity.ToString("#,#").Replace(",", ".");
            }
            else
            {
                this.text_ruby.text = MyStore.Instance.FindProduct("keys").Quantity.ToString();
            }
        }
        else if (BxAds.GetInstance().GetApplicationLanguaje() == "en")
        {
            if (MyStore.Instance.FindProduct("keys").Quantity > 0)
            {
                this.text_ruby.text = MyStore.Instance.FindProduct("keys").Quantity.ToString("#,#");
            }
            else
            {
                this.text_ruby.text = MyStore.Instance.FindProduct("keys").Quantity.ToString();
            }
        }
        else if (BxAds.GetInstance().GetApplicationLanguaje() == "ru")
        {
            if (MyStore.Instance.FindProduct("keys").Quantity > 0)
            {
                this.text_ruby.text = MyStore.Instance.FindProduct("keys").Quantity.ToString("#,#").Replace(",", ".");
            }
            else
            {
                this.text_ruby.text = MyStore.Instance.FindProduct("keys").Quantity.ToString();
            }
        }
        else if (BxAds.GetInstance().GetApplicationLanguaje() == "pt")
        {
            if (MyStore.Instance.FindProduct("keys").Quantity > 0)
            {
                this.text_ruby.text = MyStore.Instance.FindProduct("keys").Quantity.ToString("#,#").Replace(",", ".");
            }
            else
            {
                this.text_ruby.text = MyStore.Instance.FindProduct("keys").Quantity.ToString();
            }
        }
        else
        {
            if (MyStore.Instance.FindProduct("keys").Quantity > 0)
            {
                this.text_ruby.text = MyStore.Instance.FindProduct("keys").Quantity.ToString("#,#");
            }
            else
            {
                this.text_ruby.text = MyStore.Instance.FindProduct("keys").Quantity.ToString();
            }
        }
    }
    
    void SetFontToTexts()
    {
        // Russian gets the Russian font on both texts; the renderer material is also set to the
        // font's material.
        if (BxAds.GetInstance().GetApplicationLanguaje() == "ru")
        {
            this.text_ruby.font = Game.Instance.getPrefabsList().RussianFont;
            this.text_pause.font = Game.Instance.getPrefabsList().RussianFont;
            this.text_ruby.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
            this.text_pause.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
        }
        else
        {
            this.text_ruby.font = Game.Instance.getPrefabsList().NormalFont;
            this.text_pause.font = Game.Instance.getPrefabsList().NormalFont;
            this.text_ruby.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
            this.text_pause.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
        }
    }
}
