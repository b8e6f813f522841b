/*
 * Shows the result of a Facebook action (share, invite or gift) with a success or failure
 * background and two localized lines. Callers set the public flags right after addGui; Start reads
 * them once, so they must be set before it runs. For failures, SendGift takes precedence over
 * Invite, which takes precedence over the share/login texts. OK or Escape destroys the panel, may
 * switch the game to game over, and for invites or gifts calls ActivateDepthCamera on GuiFacebook.
 */
using UnityEngine;

public class GuiFacebookSharedSuccess : MonoBehaviour 
{


    [SerializeField]
    private LayerMask _layer;
    [SerializeField]
    private GameObject _BtnOk;
    [SerializeField]
    private TextMesh _text1;
    [SerializeField]
    private TextMesh _text2;
    [SerializeField]
    private GameObject _backFailed;
    [SerializeField]
    private GameObject _backSuccess;

    //#################################################

    private bool _failed;
    /// <summary>
    /// Only matters for a failed share, where it selects facebookshare_failed3 instead of
    /// facebookshare_failed1 for the first line.
    /// </summary>
    private bool _login;
    /// <summary>
    /// When true, ok() sets Game.Instance.GameState to showgameover.
    /// </summary>
    private bool _showGameOver;
    /// <summary>
    /// When neither Invite nor SendGift is set, the panel reports a share result.
    /// </summary>
    private bool _invite;
    public bool Invite{get{return _invite;}set{_invite = value;}}
    private bool _sendGift;
    public bool SendGift { get { return _sendGift; } set { _sendGift = value; } }

    //#################################################
    private Camera _camera;
    private GameObject _buttonBeganPressed;

    //#################################################
    //#################################################

    public bool Failed
    {
        get { return _failed; }
        set { _failed = value; }
    }

    public bool Login
    {
        get { return _login; }
        set { _login = value; }
    }

    public bool ShowGameOver
    {
        get { return _showGameOver; }
        set { _showGameOver = value; }
    }
	// Use this for initialization
	void Start () 
    {
        foreach (Camera childCamera in Camera.allCameras)
        {
            if (childCamera.name == "Gui Camera")
                _camera = childCamera;
        }

        transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z + 2);


        // Exactly one of the two backgrounds is active, chosen by _failed.
        _backFailed.SetActive(_failed);
        _backSuccess.SetActive(!_failed);

        
        if (_failed)
        {

            if (_sendGift)
            {
                _text1.text = BxAds.GetInstance().GetLanguageValue("facebook_sendgift_failed1");
                _text2.text = BxAds.GetInstance().GetLanguageValue("facebook_sendgift_failed2");

            }else
                if (_invite)
                {
                    _text1.text = BxAds.GetInstance().GetLanguageValue("facebook_invite_failed1");
                    _text2.text = BxAds.GetInstance().GetLanguageValue("facebook_invite_failed2");
                }
                else
                {
                    if (_login)
                    {
                        _text1.text = BxAds.GetInstance().GetLanguageValue("facebookshare_failed3");
                    }
                    else
                    {
                        _text1.text = BxAds.GetInstance().GetLanguageValue("facebookshare_failed1");
                    }
                    // For share failures the second line is the same with or without the login
                    // flag.
                    _text2.text = BxAds.GetInstance().GetLanguageValue("facebookshare_failed2");
                }
        }
        else
        {
            // A successful share with neither flag set matches no branch here, so both lines keep
            // their prefab text.
            if (_sendGift)
            {
                _text1.text = BxAds.GetInstance().GetLanguageValue("facebook_sendgift_success1");
                _text2.text = BxAds.GetInstance().GetLanguageValue("facebook_sendgift_success2");
            }
            else
                if (_invite)
                {
                    _text1.text = BxAds.GetInstance().GetLanguageValue("facebook_invite_success1");
                    _text2.text = BxAds.GetInstance().GetLanguageValue("facebook_invite_success2");
                }
        }
	}

	// Update is called once per frame
	void Update () 
    {
        // Unlike GuiFacebookShare, input is read every frame with no waiting flag.
        leerTouch();
	}

    private void leerTouch()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ok();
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

            // OK fires only when the touch began and ended on the same collider.
            if (goHit == _buttonBeganPressed)
            {
                if (goHit == _BtnOk)
                    ok();
            }
        }


    }


    void ok()
    {
        // Destroy is deferred to the end of the frame, so the steps below still run.
        Destroy(gameObject);

        if (_showGameOver)
        {
            Game.Instance.GameState = eGameState.showgameover;
            
        }

        // Invite and gift results hand control back to the GuiFacebook object found in the scene.
        if (_invite || _sendGift)
        {
            FindObjectOfType<GuiFacebook>().ActivateDepthCamera();
        }
    }

	

}
