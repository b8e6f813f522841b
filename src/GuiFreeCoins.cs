/*
 * Shows a free-coins reward panel. Start credits the coins to the store and saves immediately,
 * shows the amount formatted for the app language, and hides any cross-promotion object. Close
 * refreshes the coin counters of any open store, character-selection or board-selection GUI, shows
 * the cross promotion again and destroys the panel. RewardCoinsQuantity must be set before Start,
 * because the grant happens there.
 */
using UnityEngine;

public class GuiFreeCoins : MonoBehaviour 
{
    [SerializeField]
    private LayerMask _layer;
    [SerializeField]
    private GameObject btn_closefreecoins;
    [SerializeField]
    private TextMesh _freeCoinsQuantity;
    //#################################################

    private float _rewardCoinsQuantity;
    /// <summary>
    /// Write-only. Start floors it (12.7 becomes 12) and passes it with "freecoins" to
    /// BxAds.GetIntProperty, whose result is the amount granted.
    /// </summary>
    public float RewardCoinsQuantity { set { _rewardCoinsQuantity = value; } }
    private Camera _camera;
    private GameObject _buttonBeganPressed;
    private CrossPromotionController _CrossPromotionController;
	// Use this for initialization
	void Start () 
    {
        foreach (Camera childCamera in Camera.allCameras)
        {
            if (childCamera.name == "Gui Camera")
                _camera = childCamera;
        }

	    // The panel is placed 10 units in front of the GUI camera, further than the share panels,
	    // which use 2.
	    transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z + 10);


        // The grant and save happen once per panel, in Start, before any tap. Closing grants
        // nothing more.
        int freecoins = BxAds.GetInstance().GetIntProperty("freecoins", Mathf.FloorToInt( _rewardCoinsQuantity));
        MyStore.Instance.FindCoin().Stock += freecoins;
        MyStore.Instance.Save();

        _freeCoinsQuantity.text = GetPointLanguage(freecoins);

        // The controller is found and stored before it is hidden, because FindObjectOfType does
        // not return inactive objects.
        ActiveCrossPromotion(false);
	}
	
	// Update is called once per frame
	void Update () 
    { 

        leerTouch();
	}

    private void leerTouch()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
        
        foreach (Touch touch in Input.touches)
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
    private void OnPointerBegan(Vector3 position)
    {

        RaycastHit hit = new RaycastHit();
        _buttonBeganPressed = null;
        if (Physics.Raycast(_camera.ScreenPointToRay(position), out hit, 20, _layer))
        {
            _buttonBeganPressed = hit.transform.gameObject;
        }
    }
    private void OnPointerEnded(Vector3 position)
    {

        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(_camera.ScreenPointToRay(position), out hit, 20, _layer))
        {
            GameObject goHit = hit.transform.gameObject;

            if (goHit == _buttonBeganPressed)
            {
                if (goHit == btn_closefreecoins)
                    Close();

            }
        }
        

    }

    void Close()
    {
        // Each of these GUIs may be absent, so each lookup is null-checked before its coin display
        // is refreshed.
        GuiStore guistore = FindObjectOfType<GuiStore>();
        if (guistore != null)
        {
            guistore.UpdateCoins();    
        }


        GuiCharacterSelection guicharacterselection = FindObjectOfType<GuiCharacterSelection>();
        if (guicharacterselection != null)
        {
            guicharacterselection.UpdateCoins();
        }

        GuiBoardSelection guiboardselection = FindObjectOfType<GuiBoardSelection>();
        if (guiboardselection != null)
        {
            guiboardselection.UpdateCoins();
        }


            // Uses the reference stored in Start, since the hidden controller could no longer be
            // found.
            ActiveCrossPromotion(true);

        Destroy(gameObject);
    }

    /// <summary>
    /// "#,#" inserts the current culture's group separator, and for es, ru and pt any commas are
    /// then turned into dots. For example, with a comma culture 1500 becomes "1,500" for en and
    /// "1.500" for es. Zero formats as an empty string.
    /// </summary>
    string GetPointLanguage(int value)
    {
        string result = value.ToString();

        if (BxAds.GetInstance().GetApplicationLanguaje() == "es")
        {
            result = value.ToString("#,#").Replace(",", ".");
        }
        else
            if (BxAds.GetInstance().GetApplicationLanguaje() == "en")
            {
                result = value.ToString("#,#");
            }
            else
                if (BxAds.GetInstance().GetApplicationLanguaje() == "ru")
                {
                    result = value.ToString("#,#").Replace(",", ".");
                }
                else
                    if (BxAds.GetInstance().GetApplicationLanguaje() == "pt")
                    {
                        result = value.ToString("#,#").Replace(",", ".");
                    }
                    else
                    {
                        result = value.ToString("#,#"); ;
                    }


        return result;
    }


    void ActiveCrossPromotion(bool active)
    {

        if (!active)
        {
            // Only the hiding call looks the controller up; the showing call reuses the stored
            // reference.
            _CrossPromotionController = FindObjectOfType<CrossPromotionController>();
        }

        if (_CrossPromotionController != null)
        {
            _CrossPromotionController.gameObject.SetActive(active);
        }
        
    }
}
