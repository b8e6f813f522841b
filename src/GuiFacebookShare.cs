/*
 * Shows a yes/no prompt that asks the player to share on Facebook, either after a character unlock
 * or after a score screen, as chosen by Configuration.Instance.LastGui. Start sets the fonts,
 * finds the camera named "Gui Camera", puts the panel in front of it and fills in the texts.
 * Update reads the Escape key and touches; a button fires only when a touch begins and ends on the
 * same collider in _layer. Yes logs in if needed and then publishes through FacebookManager, and
 * its callbacks open a GuiFacebookSharedSuccess panel configured through its flags. No clears
 * LastGui and goes back to character selection or to the game-over state.
 */
using UnityEngine;

public class GuiFacebookShare : MonoBehaviour 
{

    //#################################################
    //#################################################

    [SerializeField]
    private LayerMask _layer;
    [SerializeField]
	private GameObject _BtnYes;
    [SerializeField]
    private GameObject _BtnNo;
    [SerializeField]
    private TextMesh _TextLine1;
    [SerializeField]
    private TextMesh _TextLine2;
    [SerializeField]
    private TextMesh _TextYes;
    [SerializeField]
    private TextMesh _TextNo;

    //#####################################################
    
    private Camera _camera;
    /// <summary>
    /// While true, Update reads no input. Yes sets it, and in this class only activateTouch clears
    /// it.
    /// </summary>
    private bool _waitingFacebookLogin;
    /// <summary>
    /// Holds the object hit when the latest touch began, or null if that ray hit nothing.
    /// OnPointerEnded compares against it, so dragging from one button onto another does nothing.
    /// </summary>
    private GameObject _buttonBeganPressed;
    private bool _showGameover;

	// Use this for initialization
	void Start () 
    {
        SetFontToTexts();

        // If several cameras are named "Gui Camera", the last one in Camera.allCameras is kept.
        foreach (Camera childCamera in Camera.allCameras)
        {
            if (childCamera.name == "Gui Camera")
                _camera = childCamera;
        }

        // Keeps the camera's x and y and moves 2 units further along world z, so the panel sits in
        // front of the GUI camera.
        transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z + 2);
        
        SetTexts();
	}

    void SetTexts()
    {
        // If LastGui is neither case, the two message lines keep their prefab text, while the
        // yes/no labels are always set.
        if (Configuration.Instance.LastGui == eScene.characterunlocked)
        {
            _TextLine1.text = BxAds.GetInstance().GetLanguageValue("share1character_text");
            _TextLine2.text = BxAds.GetInstance().GetLanguageValue("share2character_text");
        }else if (Configuration.Instance.LastGui == eScene.showscore)
        {
            _TextLine1.text = BxAds.GetInstance().GetLanguageValue("share1score_text");
            _TextLine2.text = BxAds.GetInstance().GetLanguageValue("share2score_text");
        }

        _TextYes.text = BxAds.GetInstance().GetLanguageValue("yesnocoins_text");
        _TextNo.text = BxAds.GetInstance().GetLanguageValue("nonocoins_text");
    }

	void Update () 
    {

        if (!_waitingFacebookLogin)
            leerTouch();
	}

    private void leerTouch()
    {

        // Escape acts as No, and touches are still read later in the same frame.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            No();
        }

        foreach (Touch touch in Input.touches)
        {

            // Only x and y of the touch are copied, so the screen point has z = 0.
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
        // Only colliders in _layer within 20 units of the camera count.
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

            // Press and release must hit the same object. If Began hit nothing,
            // _buttonBeganPressed is null and never equals a real hit.
            if (goHit == _buttonBeganPressed)
            {
                if (goHit == _BtnNo)
                    No();


                if (goHit == _BtnYes)
                    Yes();

            }
        }

        
    }

    void Yes()
    {
        // Set first so that touches are ignored while the asynchronous login and publish run.
        _waitingFacebookLogin = true;
        

        if (Configuration.Instance.LastGui == eScene.characterunlocked)
        {

            // When already logged in, the callback is called directly with true, so both paths
            // meet in the same callback.
            if (Game.Instance.FacebookManager.IsLoggedIn)
            {
                PublishCharacterUnlockedLoginCallback(true);            
            }
            else
            {
                Game.Instance.FacebookManager.Login(PublishCharacterUnlockedLoginCallback);
            }

        }else
            if (Configuration.Instance.LastGui == eScene.showscore)
            {
                if (Game.Instance.FacebookManager.IsLoggedIn)
                {
                    PublishScoreLoginCallback(true);
                }
                else
                {
                    Game.Instance.FacebookManager.Login(PublishScoreLoginCallback);               
                }
            
            }
    }

    void No()
    {
        // LastGui is read before it is reset to none, because the branch below depends on the old
        // value.
        eScene lastgui = Configuration.Instance.LastGui;
        Configuration.Instance.LastGui = eScene.none;

        if (lastgui == eScene.characterunlocked)
            Game.Instance.changeGui("GuiCharacterSelection");
        else
            if (lastgui == eScene.showscore)
                Game.Instance.GameState = eGameState.showgameover ;
    }



    //#############################################
    //#############################################
    //#############################################
    //#############################################
    //FACEBOOK METHODS
    void PublishScoreLoginCallback(bool logged)
    {
        if (logged)
        {
            // The result arrives later in publishScoreCallback.
            Game.Instance.FacebookManager.PublishScore(Game.Instance.getScore(), Configuration.Instance.getCharacterType(), Configuration.Instance.getSkinType(), publishScoreCallback);
        }
        else
        {
            // Destroy takes effect at the end of the frame, so the lines below still run. The
            // result panel gets Failed, Login and ShowGameOver, so its OK button leads to game
            // over.
            Destroy(gameObject);
            GuiFacebookSharedSuccess guifacebooksharedsuccess = Game.Instance.addGui("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>();
            guifacebooksharedsuccess.Failed = true;
            guifacebooksharedsuccess.Login = true;
            guifacebooksharedsuccess.ShowGameOver = true;
        }
    }   

	void publishScoreCallback(bool shared)
	{
        Destroy(gameObject);

        
                // The unlock is tried whether or not sharing succeeded. If it grants the
                // character, GuiFacebookCharacter opens and the result panel is left without
                // ShowGameOver; otherwise ShowGameOver is set.
                if (unlockFacebookCharacter())
                { 
                    Game.Instance.changeGui("GuiFacebookCharacter");

                    GuiFacebookSharedSuccess guifacebooksharedsuccess = Game.Instance.addGui("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>();

                    if (shared)
                    { 
                        guifacebooksharedsuccess.Failed = false;
                    }
                    else
                    {
                        guifacebooksharedsuccess.Failed = true;
                    }
                }else
                {
                    GuiFacebookSharedSuccess guifacebooksharedsuccess = Game.Instance.addGui("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>();
                    guifacebooksharedsuccess.ShowGameOver = true;

                    // Failed is simply the opposite of shared.
                    if (shared)
                        guifacebooksharedsuccess.Failed = false;
                    else
                        guifacebooksharedsuccess.Failed = true;
                }

	}

    void PublishCharacterUnlockedLoginCallback(bool logged)
    {
        if (logged)
        {
            // The character is unlocked before publishing. If it was already owned, No() resets
            // LastGui and opens GuiCharacterSelection, and publishing is still attempted
            // afterwards.
            if (unlockFacebookCharacter())
            {
                Game.Instance.changeGui("GuiFacebookCharacter");
            }else
            {
                No();
            }

            // The outcome arrives in publishCharacterCallback.
            Game.Instance.FacebookManager.PublishCharacter(Configuration.Instance.getCharacterType(), Configuration.Instance.getSkinType(), publishCharacterCallback);
        }else
        {
            // On a failed login, No() returns to character selection first, and then the result
            // panel is added with Failed and Login. ShowGameOver stays false.
            No();
            GuiFacebookSharedSuccess guifacebooksharedsuccess = Game.Instance.addGui("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>();
            guifacebooksharedsuccess.Failed = true;
            guifacebooksharedsuccess.Login = true;
        }
    }

	void publishCharacterCallback(bool shared)
	{
        // The two branches differ only in Failed, which ends up as the opposite of shared.
        if (shared)
        { 
            GuiFacebookSharedSuccess guifacebooksharedsuccess = Game.Instance.addGui("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>();            
            guifacebooksharedsuccess.Failed = false;
        }
        else
        {
            GuiFacebookSharedSuccess guifacebooksharedsuccess = Game.Instance.addGui("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>();            
            guifacebooksharedsuccess.Failed = true;
        }
	}
    //###############################################



    private void activateTouch()
    {
        _waitingFacebookLogin = false;
    }

    private bool unlockFacebookCharacter()
    {

        // character5 is treated as the Facebook reward character.
        ProductCharacter facebookProduct = MyStore.Instance.FindProductCharacter(eCharacterType.character5);

        // The character is granted only when its Quantity is 0, and the method returns true
        // exactly when it granted it. For example, Quantity 1 gives false and grants nothing.
        if (facebookProduct.Quantity == 0)
        {
            MyStore.Instance.GiveFacebookCharacter();
            return true;
        }
        return false;
    }

    
    void SetFontToTexts()
    {
        // Russian uses RussianFont and every other language code uses NormalFont. Each renderer's
        // material is switched together with the font, because a TextMesh draws with its
        // renderer's material.
        if (BxAds.GetInstance().GetApplicationLanguaje() == "ru")
        {
            _TextLine1.font = Game.Instance.getPrefabsList().RussianFont;
            _TextLine2.font = Game.Instance.getPrefabsList().RussianFont;
            _TextYes.font = Game.Instance.getPrefabsList().RussianFont;
            _TextNo.font = Game.Instance.getPrefabsList().RussianFont;
            _TextLine1.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
            _TextLine2.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
            _TextYes.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
            _TextNo.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;


        }
        else
        {
            _TextLine1.font = Game.Instance.getPrefabsList().NormalFont;
            _TextLine2.font = Game.Instance.getPrefabsList().NormalFont;
            _TextYes.font = Game.Instance.getPrefabsList().NormalFont;
            _TextNo.font = Game.Instance.getPrefabsList().NormalFont;
            _TextLine1.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
            _TextLine2.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
            _TextYes.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
            _TextNo.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
        }
    }
}
