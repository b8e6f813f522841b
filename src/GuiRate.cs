/*
 * Rating popup in front of the GUI camera that shows a localized prompt. Yes logs an acceptance
 * event, marks the player as having rated and opens the rating page. No, or Escape, logs a
 * decline. Both close the popup and reload the scene when the last screen was game over.
 */
using UnityEngine;

public class GuiRate : MonoBehaviour
{
    [SerializeField]
    LayerMask _layer;

    [SerializeField]
    private GameObject _BtnYes;

    [SerializeField]
    private GameObject _BtnNo;

    [SerializeField]
    private TextMesh _text1;

    private Camera _camera;

    private GameObject _buttonBeganPressed;

    void Start()
    {
        foreach (Camera c in Camera.allCameras)
        {
            if (c.name == "Gui Camera")
            {
                _camera = c;
            }
        }
        this.transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z + 10);
        // Fills the prompt from the "rategame" language key.
        _text1.text = BxAds.GetInstance().GetLanguageValue("rategame");
    }

    void Update()
    {
        leerTouch();
    }

    void leerTouch()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape counts as answering No, including its logged event.
            No();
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
            // Only a tap that begins and ends on the same button counts.
            if (buttonEnded == _buttonBeganPressed)
            {
                if (buttonEnded == _BtnNo)
                {
                    No();
                }
                if (buttonEnded == _BtnYes)
                {
                    Yes();
                }
            }
        }
    }

    void Yes()
    {
        //****User_Event********************************************
        BxAds.GetInstance().SaveEvent("ratePopup", "rate", "true", "true");
        //******************************************User_Event****

        Rate();
        // Closes after Rate, so the rated state is saved before any reload.
        Close();
    }

    void No()
    {
        //****User_Event********************************************
        BxAds.GetInstance().SaveEvent("ratePopup", "rate", "false", "false");
        //******************************************User_Event****

        Close();
    }

    void Close()
    {
        // Destroy takes effect at the end of the frame, so the check below still runs.
        Destroy(this.gameObject);
        if (Configuration.Instance.LastGui == eScene.gameover)
        {
            Game.Instance.LoadSceneIngame();
        }
    }

    void Rate()
    {
        // The rated state is stored before the rating page is opened through OnRate.
        Configuration.Instance.setPlayerLikeGame(ePlayerLikeState.rated);
        BxAds.GetInstance().OnRate("https://play.google.com/store/apps/details?id=com.torretra.busrush");
    }
}
