/*
 * Runs an on-screen debug overlay that stays as one persistent instance across scene loads, copies
 * the log from DebugWrapper.Debug2 into a text mesh every frame, and turns finished touches into
 * raycasts against its own buttons. Start places the log text, the FPS object, the menu and the
 * menu button near the edges of the orthographic camera. It also restores the text size and
 * visibility from PlayerPrefs. Buttons are matched by GameObject name and can toggle the UI, pause
 * time while the menu is open, rescale the text, add coins or flip test flags on
 * Configuration.Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugGui : MonoBehaviour
{
    #region Atributos

    [SerializeField]
    private Camera _camera;

    [SerializeField]
    private TextMesh _text;

    [SerializeField]
    private GameObject _textFPS;

    [SerializeField]
    private GameObject _menu;

    [SerializeField]
    private GameObject _btnMemu;

    /// <summary>
    /// Holds Time.timeScale from the moment the menu opened, so closing the menu can restore it
    /// instead of forcing 1.
    /// </summary>
    private float _lastTimeScale;

    /// <summary>
    /// Half-width of the camera view in world units: orthographicSize is the half-height,
    /// multiplied by aspect.
    /// </summary>
    private float _cameraWidth;
    /// <summary>
    /// Starts false, so the first setGeneric press selects the 60 far clip plane and the next one
    /// goes back to 150.
    /// </summary>
    private bool _cameraShort;

    private static Dictionary<string, int> dp;

    #endregion

    /// <summary>
    /// Singleton pattern: http://wiki.unity3d.com/index.php/Singleton
    /// </summary>
    private static DebugGui s_instance = null;
    public static DebugGui Instance
    {
        get { return s_instance; }
    }

    // -------------------------------------------

    #region Unity

    void Awake()
    {
        // The first instance claims the singleton and survives scene loads, and any later copy
        // destroys itself.
        if(s_instance == null)
        {
            s_instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // Only the registered instance clears the reference, so destroying a duplicate in Awake
        // leaves the live one in place.
        if(s_instance == this)
        {
            s_instance = null;
        }
    }

    // Use this for initialization
    void Start()
    {
        DebugWrapper.Debug2.ActivateLog();

        _cameraWidth = _camera.orthographicSize * _camera.aspect;
        _menu.SetActive(false);
        // The stored size is a cumulative factor, so two SizeUp presses saved as 1.21 come back as
        // 1.21 times the prefab scale.
        _text.transform.localScale *= PlayerPrefs.GetFloat("DebugText_Size", 1);
        _textFPS.SetActive(PlayerPrefs.GetInt("DebugText_Active", 0) == 1 ? true : false);
        _text.gameObject.SetActive(PlayerPrefs.GetInt("DebugText_Active", 0) == 1 ? true : false);

        // Posicionar TextDebugger
        Vector3 temp = _text.transform.localPosition;
        // Uses 0.975 of the half-width to keep the text just inside the left edge; for example,
        // size 5 with aspect 1.6 gives a half-width of 8 and x = -7.8.
        temp.x = -_cameraWidth * 0.975f;
        _text.transform.localPosition = temp;

        temp = _textFPS.transform.localPosition;
        temp.x = _cameraWidth * 0.975f;
        _textFPS.transform.localPosition = temp;

        // Posicionar menu
        temp = _menu.transform.localPosition;
        temp.x = -_cameraWidth * 0.975f;
        _menu.transform.localPosition = temp;

        // Poisicionar btnMenu
        temp = _btnMemu.transform.localPosition;
        temp.x = -_cameraWidth * 0.95f;
        _btnMemu.transform.localPosition = temp;

    }

    // Update is called once per frame
    void Update()
    {
        _text.text = DebugWrapper.Debug2.getLog();

        //Control de Eventos
        leerTouch();
       
    }

    /// <summary>
    /// Leer la posicion touch
    /// </summary> 
    private void leerTouch()
    {
        //Bluetsack
        if (Input.GetKeyDown(KeyCode.Escape))
        {
        }

        //Movil
        foreach (Touch touc in Input.touches)
        {
            Vector3 position = new Vector3();
            position.x = touc.position.x;
            position.y = touc.position.y;
            // Only the Ended phase acts, so a held finger triggers once, on release.
            if (touc.phase == TouchPhase.Ended)
            {
                OnPointerDown(position);
            }
        }
    }

    /// <summary>
    /// Comprobar si la posicion del click esta en un objeto visible y accesible desde la camara
    /// </summary>
    /// <param name="position"></param>
    private void OnPointerDown(Vector3 position)
    {
        //Devuelve un rayo que va desde la camra a la posicion actual donde se produce el evento
        Ray ray = _camera.ScreenPointToRay(position);
        RaycastHit hit;
        hit = new RaycastHit();

        bool isHit;
        //Comprueba si el raycast colisiona con algun gameObject a al distancia de 1
        isHit = Physics.Raycast(ray, out hit, 1f);
        if (isHit)
        {
            //Devuelve el gameObject ha  colisonado
            GameObject goHit;
            goHit = hit.transform.gameObject;

            // Names not listed here are ignored.
            switch (goHit.name)
            {
                case "btnMenu":
                    ActivateMenu();
                    break;
                case "btnShow":
                    ShowText();
                    break;
                    case "btnClear":
                    Clear();
                    break;
                case "btnSize+":
                    SizeUp();
                    break;
                case "btnSize-":
                    SizeDown(); 
                    break;
                case "btnCoins":
                    setCoins(); 
                    break;
                case "btnGeneric":
                    setGeneric();
                    break;
                case "btnGeneric2":
                    setGeneric2();
                    break;
                case "btnGeneric3":
                    setGeneric3();
                    break;
                case "btnGeneric4":
                    setGeneric4();
                    break;                    
            }

        }
    }

    private void setCoins()
    {
        Market.Store.Current.FindCurrency("coin").Stock += 500000;
    }

    private void SizeUp()
    {
        _text.transform.localScale *= 1.1f;
        // Multiplies the saved factor by the same 1.1 as the transform so a restart reproduces the
        // current size; SizeDown divides, so up then down returns to the start apart from float
        // rounding.
        PlayerPrefs.SetFloat("DebugText_Size", PlayerPrefs.GetFloat("DebugText_Size", 1) * 1.1f);
    }

    private void SizeDown()
    {
        _text.transform.localScale /= 1.1f;
        PlayerPrefs.SetFloat("DebugText_Size", PlayerPrefs.GetFloat("DebugText_Size", 1) / 1.1f);
    }

    private void Clear()
    {
        DebugWrapper.Debug2.Clear();
    }

    private void ActivateMenu()
    {
        // Obtener el valor de activacion
        bool isActive = _menu.activeSelf;

        // The menu state is read before toggling: opening saves the time scale and freezes time at
        // 0, and closing restores the saved value.
        if (isActive)
        {
            Time.timeScale = _lastTimeScale;
        }
        else
        {
            _lastTimeScale = Time.timeScale;
            Time.timeScale = 0;
        }

        _menu.SetActive(!isActive);
    }

    private void ShowText()
    {
        // The FPS object is set from the text's state before the text flips, so both end up
        // matching; the saved flag is read after the flip and records the new state.
        _textFPS.SetActive(!_text.gameObject.activeSelf);
        _text.gameObject.SetActive(!_text.gameObject.activeSelf);
        PlayerPrefs.SetInt("DebugText_Active", _text.gameObject.activeSelf ? 1 : 0);
    }

    private void setGeneric()
    {
        _cameraShort = !_cameraShort;
        if (_cameraShort)
        {
            // Looks up "Main Camera" by name on every press rather than using the serialized
            // _camera.
            GameObject.Find("Main Camera").GetComponent<Camera>().farClipPlane = 60;
        }
        else
        {
            GameObject.Find("Main Camera").GetComponent<Camera>().farClipPlane = 150;
        }
    }

    private void setGeneric2()
    {
        Configuration.Instance.UseCoinsTest = !Configuration.Instance.UseCoinsTest;
    }

    private void setGeneric3()
    {
        Configuration.Instance.UseStreetTest = !Configuration.Instance.UseStreetTest;
    }

    private void setGeneric4()
    {
        Configuration.Instance.NoUsarResetGame();
    }

    #endregion
}
