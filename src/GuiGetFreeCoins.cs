/*
 * Shows a popup that offers free coins for watching a rewarded ad. Start places it 10 units in
 * front of the camera named "Gui Camera" and fills its text from the localized "getfreecoins"
 * pattern with the coin amount. Touches raycast against _layer act only when they begin and end on
 * the same button. Closing and accepting both destroy the popup; accepting first asks Game for an
 * ad tagged "GuiFreeCoins".
 */
using UnityEngine;

public class GuiGetFreeCoins : MonoBehaviour
{
	[SerializeField]private LayerMask _layer;

	[SerializeField]private GameObject btn_close;
    [SerializeField]private GameObject btn_getfreecoins;

    [SerializeField]private TextMesh textgetfreecoins;

	private Camera _camera;
	private GameObject _buttonBeganPressed;

	// Use this for initialization
	void Start ()
	{	
		foreach(Camera cam in Camera.allCameras){
			if(cam.name == "Gui Camera"){
				_camera = cam;
			}
		}
		
		this.transform.position = new Vector3( _camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z+10);

        // The amount is the "freecoins" integer property from BxAds, with Common.cFreeCoinsVideo
        // rounded down passed as its default. It fills the pattern's {0} placeholder.
        textgetfreecoins.text = "" + string.Format(
            BxAds.GetInstance().GetLanguageValue("getfreecoins"), 
            BxAds.GetInstance().GetIntProperty("freecoins", Mathf.FloorToInt(Common.cFreeCoinsVideo)
        ));
    }
	
	// Update is called once per frame
	void Update ()
	{
		leerTouch();
	}

	void leerTouch ()
	{
		// Escape closes the popup the same way the close button does.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Close();
		}
		
		foreach(Touch touch in Input.touches)
		{
			Vector3 pos = Vector3.zero;
			pos.x = touch.position.x;
			pos.y = touch.position.y;	
			
			if (touch.phase == TouchPhase.Ended)
			{
				OnPointerEnded(pos);
			}
			
			if (touch.phase == TouchPhase.Began)
			{
				OnPointerBegan(pos);
			}
		}
	}

	void OnPointerBegan (Vector3 position)
	{
		RaycastHit hit = new RaycastHit();
		_buttonBeganPressed = null;
		if (Physics.Raycast(_camera.ScreenPointToRay(position), out hit, 20f, _layer))
		{
			_buttonBeganPressed = hit.transform.gameObject;
		}
	}
	
	void OnPointerEnded (Vector3 position)
	{
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(_camera.ScreenPointToRay(position), out hit, 20f, _layer))
		{
			GameObject button = hit.transform.gameObject;
			
			// Begin and end must hit the same button, so sliding off a button cancels the press.
			if(button == _buttonBeganPressed)
			{
				if(button == btn_close)
				{
					Close();
				}

                if (button == btn_getfreecoins)
                {
                    FreeCoins();
                }
			}
		}
	}

    void Close()
	{
		DestroyObject(this.gameObject);
	}

    void FreeCoins()
    {
        // The popup is destroyed right after the request, whatever the ad's outcome.
        Game.Instance.ShowRewardedAd("GuiFreeCoins");
        DestroyObject(this.gameObject);
    }

    /// <summary>
    /// Uses the same grouping rule as the game-over screen: 1234567 shows as "1.234.567" for "es",
    /// "ru" and "pt" and as "1,234,567" otherwise, and 0 gives an empty string.
    /// </summary>
    string GetPointLanguage(int value)
    {
        string finalValue = value.ToString();

        if (BxAds.GetInstance().GetApplicationLanguaje() == "es")
        {
            finalValue = value.ToString("#,#").Replace(",", ".");
        }
        else if (BxAds.GetInstance().GetApplicationLanguaje() == "en")
        {
            finalValue = value.ToString("#,#");
        }
        else if (BxAds.GetInstance().GetApplicationLanguaje() == "ru")
        {
            finalValue = value.ToString("#,#").Replace(",", ".");
        }
        else if (BxAds.GetInstance().GetApplicationLanguaje() == "pt")
        {
            finalValue = value.ToString("#,#").Replace(",", ".");
        }
        else
            finalValue = value.ToString("#,#");

        return finalValue;
    }

}
