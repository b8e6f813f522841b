/*
 * Runs the in-game heads-up display. It fades HUD sprites and texts in from transparent and shows
 * the pause button once the tutorial ends. It turns a tap on the pause button, or the Escape key,
 * into a pause request. Each frame, Update runs the fade, input handling, indicator removal,
 * indicator placement and badge colouring, in that order. Indicators for magnet, shoes, multiplier
 * and board share four screen slots tracked through PWPSActive and PWPPositions: an indicator
 * takes the first free slot when its timer on Game.Instance turns positive, and gives the slot
 * back when that timer reaches zero.
 */
using UnityEngine;

public class GuiHud : MonoBehaviour
{

   /// <summary>
   /// Physics layers the touch raycasts test, so only colliders on these layers can act as buttons.
   /// </summary>
   [SerializeField]
   private LayerMask _layer;
   [SerializeField]
   private GameObject btn_pause;
   [SerializeField]
   private GameObject btn_reset;

   /// <summary>
   /// Four slot anchors for power-up indicators; Start copies them in this order into PWPPositions,
   /// so the first anchor is filled first.
   /// </summary>
   [SerializeField]
   private GameObject _positionPWPActive1;
   [SerializeField]
   private GameObject _positionPWPActive2;
   [SerializeField]
   private GameObject _positionPWPActive3;
   [SerializeField]
   private GameObject _positionPWPActive4;
   [SerializeField]
   private GameObject _PWPMagnet;
   [SerializeField]
   private GameObject _PWPMultiplier;
   [SerializeField]
   private GameObject _PWPBoard;
   [SerializeField]
   private GameObject _PWPShoes;
   /// <summary>
   /// Badge renderers whose sprite CheckColorCocarda switches between the green, orange and red
   /// sprites below.
   /// </summary>
   [SerializeField]
   private SpriteRenderer _RenderCocardaPWPMagnet;
   [SerializeField]
   private SpriteRenderer _RenderCocardaPWPMultiplier;
   [SerializeField]
   private SpriteRenderer _RenderCocardaPWPBoard;
   [SerializeField]
   private SpriteRenderer _RenderCocardaPWPShoes;
   [SerializeField]
   private Sprite _SpriteCocardaGreen;
   [SerializeField]
   private Sprite _SpriteCocardaOrange;
   [SerializeField]
   private Sprite _SpriteCocardaRed;
   /// <summary>
   /// Elements that Start makes fully transparent and FadeHUDAtStartGame brings back in.
   /// </summary>
   [SerializeField]
   private SpriteRenderer[] sprToFade;
   [SerializeField]
   private TextMesh[] txtToFade;
   [SerializeField]
   private Transform _panelPowerUps;

   /// <summary>
   /// GUI camera found by name in Start; used both to place the HUD and to cast touch rays.
   /// </summary>
   private Camera _camera;
   /// <summary>
   /// True while the pause button is hidden for the tutorial; Update clears it when it shows the
   /// button again.
   /// </summary>
   private bool onTutorial = false;
   /// <summary>
   /// Fade progress, grown by deltaTime/5 per frame, so the fade stops after about five seconds
   /// once it passes 1.
   /// </summary>
   private float accumTime = 0f;
   private SpriteRenderer sprpausa;
   /// <summary>
   /// Object hit when the latest touch began; a button acts only if the touch also ends on this
   /// same object.
   /// </summary>
   private GameObject _buttonBeganPressed;

   /// <summary>
   /// One occupancy flag per slot, matched by index with PWPPositions; true means an indicator sits
   /// at that anchor's position.
   /// </summary>
   private bool[] PWPSActive = new bool[4];
   private GameObject[] PWPPositions = new GameObject[4];


   /// <summary>
   /// Función de unity, empieza el script, se llama una sola vez, antes del update.
   /// </summary>
   void Start()
   {
      // The power-up panel moves up 0.75 local units only if a banner is showing at start; nothing
      // in this class moves it back later.
      if(BxAds.GetInstance().IsBannerShowing())
      {
         _panelPowerUps.localPosition += Vector3.up * 0.75f;
      }

      if(!Configuration.Instance.getTutorialFinished())
      {
         onTutorial = true;
         // Pause stays hidden during the tutorial; Update shows it again once the tutorial
         // switches the game to play.
         btn_pause.SetActive(false);
      }

      // Alpha is zeroed before the first frame so FadeHUDAtStartGame starts from invisible.
      SetTransparent_SpriteRenderers_Textmeshs();

      // If several cameras carry this name, the last one in allCameras wins; one must exist,
      // because the next statement reads its transform.
      foreach(Camera cam in Camera.allCameras)
      {
         if(cam.name == "Gui Camera")
         {
            this._camera = cam;
         }
      }
      // Places the HUD at the camera's x and y and 10 units further along z.
      transform.position = new Vector3(_camera.transform.position.x,
                                       _camera.transform.position.y,
                                       _camera.transform.position.z + 10f);

      
      // This order sets fill priority, because ActivatePWPIndicator scans from index 0. Start runs
      // before the first Update, so the array is filled before any indicator check reads it.
      PWPPositions[0] = _positionPWPActive1;
      PWPPositions[1] = _positionPWPActive2;
      PWPPositions[2] = _positionPWPActive3;
      PWPPositions[3] = _positionPWPActive4;
   }

   
   /// <summary>
   /// Calls ExitGame on the BxAds instance whenever this HUD is destroyed, including when its scene
   /// unloads.
   /// </summary>
   void OnDestroy()
   {
      BxAds.GetInstance().ExitGame();
   }

   /// <summary>
   /// Keeps each element's RGB values and sets only the alpha to 0.
   /// </summary>
   private void SetTransparent_SpriteRenderers_Textmeshs()
   {
      for(int i = 0; i < sprToFade.Length; i++)
      {
         sprToFade[i].color = new Color(sprToFade[i].color.r, sprToFade[i].color.g, sprToFade[i].color.b, 0);
      }
      for(int i = 0; i < txtToFade.Length; i++)
      {
         txtToFade[i].color = new Color(txtToFade[i].color.r, txtToFade[i].color.g, txtToFade[i].color.b, 0);
      }
   }


   /// <summary>
   /// Each frame blends the current colour toward the target, using the running accumTime as the
   /// factor rather than a fixed step, so the factor starts at 0 and the fade speeds up. Example:
   /// at 60 fps the factor grows by about 0.0033 per frame and passes 1 after about 300 frames,
   /// after which colours are left alone.
   /// </summary>
   private void FadeHUDAtStartGame()
   {
      if(accumTime < 1f)
      {
         for(int i = 0; i < sprToFade.Length; i++)
         {
            // Sprites blend toward opaque white, so any tint is replaced; texts below keep their
            // own RGB and only regain alpha 1.
            sprToFade[i].color = Color.Lerp(sprToFade[i].color, Color.white, accumTime);
         }
         for(int i = 0; i < txtToFade.Length; i++)
         {
            txtToFade[i].color = Color.Lerp(txtToFade[i].color, new Color(txtToFade[i].color.r, txtToFade[i].color.g, txtToFade[i].color.b, 1), accumTime);
         }
         accumTime += Time.deltaTime / 5f;
      }
   }

   /// <summary>
   /// Funciones de unity, Se realiza frame por frame.
   /// </summary>
   void Update()
   {
      // On the first frame the game state becomes play while the tutorial flag is set, the hidden
      // pause button is shown and the flag is cleared, so this test stops running.
      if(onTutorial && !btn_pause.activeSelf && Game.Instance.GameState == eGameState.play)
      {
         onTutorial = false;
         btn_pause.SetActive(true);
      }

      // Removal runs before placement, so a slot freed this frame can be taken by a power-up that
      // starts in the same frame.
      FadeHUDAtStartGame();
      leerTouch();
      CheckDeactivePWPIndicators();
      CheckActivePWPIndicators();
      CheckColorCocarda();
   }
   private void leerTouch()
   {
      //Android back pressed
      if(Input.GetKeyDown(KeyCode.Escape) && Game.Instance.GameState != eGameState.tutorial)
      {
         // Escape pauses in every game state except tutorial.
         setPause();
      }
      // recorro los toques de la pantalla
      foreach(Touch touch in Input.touches)
      {

         //guardo la posición del toque
         Vector3 position = Vector3.zero;
         // Only the screen x and y are copied; z stays 0 for ScreenPointToRay.
         position.x = touch.position.x;
         position.y = touch.position.y;

         //si el toque finaliza aqui
         if(touch.phase == TouchPhase.Ended)
         {
            // A tap counts only if it begins and ends on the same object, so sliding a finger off
            // the pause button cancels the press.
            OnPointerEnded(position);
         }

         //si el toque empieza en esta posición llamo al método realizar toque
         if(touch.phase == TouchPhase.Began)
         {
            OnPointerBegan(position);
         }
      }
   }
   /// <summary>
   /// Se lanza cuando se presiona sobre un botón, si tiene collider se guarda como botón pulsado.
   /// </summary>
   /// <param name="position">Posición del toque.</param>
   private void OnPointerBegan(Vector3 position)
   {
      RaycastHit hit = new RaycastHit();
      // Cleared first, so a touch that begins on empty space or on another layer drops any earlier
      // hit; rays reach 20 units.
      _buttonBeganPressed = null;
      // Enviamos rayo y si choca con un gameObject que tenga collider lo guardamos
      if(Physics.Raycast(_camera.ScreenPointToRay(position), out hit, 20, _layer))
      {
         _buttonBeganPressed = hit.transform.gameObject;       
      }
   }
   private void OnPointerEnded(Vector3 position)
   {
      RaycastHit hit = new RaycastHit();
      // Enviamos rayo y si choca con un gameObject que tenga collider lo comprobamos
      if(Physics.Raycast(_camera.ScreenPointToRay(position), out hit, 20, _layer))
      {
         GameObject pressedButton = hit.transform.gameObject;
         // Pauses only when the end hit equals the recorded begin hit and that object is the pause
         // button. Because a single field stores the begin hit, with several fingers down the most
         // recent touch to begin decides.
         if(pressedButton == _buttonBeganPressed && pressedButton == btn_pause)
         {
            setPause();
         }
      }
   }


   /// <summary>
   /// Presiona boton de volver atras(android).
   /// </summary>
   private void back()
   {
      setPause();
   }
   /// <summary>
   /// Cambia el estado a pausa en el juego.
   /// </summary>
   private void setPause()
   {
      Game.Instance.setPause();
   }


   /// <summary>
   /// Checks the deactive PW Pis.
   /// </summary>
   private void CheckDeactivePWPIndicators()
   {
      //Board
      CheckBoard();

      //Magnet
      CheckMagnet();

      //ScoreMultiplier
      CheckMultiplier();

      //Shoes
      CheckShoes();
   }

   private void CheckMultiplier()
   {
      // When the multiplier timer is zero or below, hides the indicator, frees the slot whose
      // anchor position equals the indicator's, and parks the indicator at the origin. If no
      // anchor matches, the indicator is still hidden but no flag changes.
      if(_PWPMultiplier.activeSelf && Game.Instance.getScoreMultiplierTimer() <= 0)
      {
         _PWPMultiplier.SetActive(false);
         for(int i = 0; i < PWPPositions.Length; i++)
         {        
            // The slot is found by position alone, so moving an indicator or an anchor after
            // placement would leave its slot flagged as taken.
            if(_PWPMultiplier.transform.position == PWPPositions[i].transform.position)
            {
               _PWPMultiplier.transform.position = new Vector3(0, 0, 0);
               PWPSActive[i] = false;
               break;
            }
         }
      }
   }

   private void CheckShoes()
   {
      // Same release steps as CheckMultiplier, driven by the shoes timer.
      if(_PWPShoes.activeSelf && Game.Instance.getShoesTimer() <= 0)
      {
         _PWPShoes.SetActive(false);
         for(int i = 0; i < PWPPositions.Length; i++)
         {        
            if(_PWPShoes.transform.position == PWPPositions[i].transform.position)
            {
               _PWPShoes.transform.position = new Vector3(0, 0, 0);
               PWPSActive[i] = false;
               break;
            }
         }
      }
   }

   private void CheckMagnet()
   {
      // Same release steps, driven by the magnet timer.
      if(_PWPMagnet.activeSelf && Game.Instance.getMagnetTimer() <= 0)
      {
         _PWPMagnet.SetActive(false);
         for(int i = 0; i < PWPPositions.Length; i++)
         {        
            if(_PWPMagnet.transform.position == PWPPositions[i].transform.position)
            {
               _PWPMagnet.transform.position = new Vector3(0, 0, 0);
               PWPSActive[i] = false;
               break;
            }
         }
      }
   }

   private void CheckBoard()
   {
      // Same release steps, driven by the board timer.
      if(_PWPBoard.activeSelf && Game.Instance.getBoardTimer() <= 0)
      {
         _PWPBoard.SetActive(false);
         for(int i = 0; i < PWPPositions.Length; i++)
         {        
            if(_PWPBoard.transform.position == PWPPositions[i].transform.position)
            {
               _PWPBoard.transform.position = new Vector3(0, 0, 0);
               PWPSActive[i] = false;
               break;
            }
         }
      }
   }


   /// <summary>
   /// Checks the active PW Pis.
   /// </summary>
   private void CheckActivePWPIndicators()
   {
      //Magnet
      if(Game.Instance.getMagnetTimer() > 0f && !_PWPMagnet.activeSelf)
      {
         // The order of these checks sets slot priority when several power-ups start in one frame:
         // magnet, then shoes, multiplier and board.
         ActivatePWPIndicator(ePowerUpType.magnet);
      }
      //Shoes
      if(Game.Instance.getShoesTimer() > 0f && !_PWPShoes.activeSelf)
      {
         ActivatePWPIndicator(ePowerUpType.shoes);
      }
      //ScoreMultiplayer
      if(Game.Instance.getScoreMultiplierTimer() > 0f && !_PWPMultiplier.activeSelf)
      {
         ActivatePWPIndicator(ePowerUpType.scoremultiplier);
      }
      //Board
      if(Game.Instance.getBoardTimer() > 0f && !_PWPBoard.activeSelf)
      {
         ActivatePWPIndicator(ePowerUpType.board);
      }
   }

   private void ActivatePWPIndicator(ePowerUpType type)
   {
      // Each branch repeats the same steps for one indicator. It takes the first slot whose flag
      // is false, moves the indicator to that anchor, resets its badge to green, shows it and
      // marks the slot taken. If all four flags are true nothing changes, and the still-inactive
      // indicator is retried the next frame. Example: with slot 0 held by the magnet, a board
      // activation lands on slot 1.
      if(type == ePowerUpType.board)
      {
         if(!_PWPBoard.activeSelf)
         {
            for(int i = 0; i < PWPSActive.Length; i++)
            {
               if(!PWPSActive[i])
               {
                  _PWPBoard.transform.position = PWPPositions[i].transform.position;
                  // Starting green means a red sprite left over from a previous activation does
                  // not carry over.
                  _RenderCocardaPWPBoard.sprite = _SpriteCocardaGreen;
                  _PWPBoard.SetActive(true);
                  PWPSActive[i] = true;
                  break;
               }
            }
         }              
      }
      else if(type == ePowerUpType.magnet)
      {
         if(!_PWPMagnet.activeSelf)
         {
            for(int i = 0; i < PWPSActive.Length; i++)
            {
               if(!PWPSActive[i])
               {
                  _PWPMagnet.transform.position = PWPPositions[i].transform.position;
                  _RenderCocardaPWPMagnet.sprite = _SpriteCocardaGreen;
                  _PWPMagnet.SetActive(true);
                  PWPSActive[i] = true;
                  break;
               }
            }
         }
      }
      else if(type == ePowerUpType.scoremultiplier)
      {
         if(!_PWPMultiplier.activeSelf)
         {
            for(int i = 0; i < PWPSActive.Length; i++)
            {
               if(!PWPSActive[i])
               {
                  _PWPMultiplier.transform.position = PWPPositions[i].transform.position;
                  _RenderCocardaPWPMultiplier.sprite = _SpriteCocardaGreen;
                  _PWPMultiplier.SetActive(true);
                  PWPSActive[i] = true;
                  break;
               }
            }
         }
      }
      else if(type == ePowerUpType.shoes)
      {
         if(!_PWPShoes.activeSelf)
         {
            for(int i = 0; i < PWPSActive.Length; i++)
            {
               if(!PWPSActive[i])
               {
                  _PWPShoes.transform.position = PWPPositions[i].transform.position;
                  _RenderCocardaPWPShoes.sprite = _SpriteCocardaGreen;
                  _PWPShoes.SetActive(true);
                  PWPSActive[i] = true;
                  break;
               }
            }
         }
      }
   }
 
   private void CheckColorCocarda()
   {
      //Magnet
      if(Game.Instance.getMagnetTimer() > 0f)
      {
         // The int cast applies to the maximum before the division, so this is integer division.
         // Example: a maximum of 15 gives 5, so the badge is green above 10, orange at or below
         // 10, and red at or below 5. A maximum of 10.5 gives 10/3 = 3, so orange at 6 and red at
         // 3.
         int tiempoPWP = (int)Game.Instance.UpgradedMaxMagnetTimer / 3;
         if(Game.Instance.getMagnetTimer() <= tiempoPWP + tiempoPWP)
         {
            // From green the badge always becomes orange first. Because of the else-if, red can be
            // set only on a later frame, once the sprite is already orange, so a timer already
            // under the red line still shows orange for one frame.
            if(_RenderCocardaPWPMagnet.sprite != _SpriteCocardaOrange && _RenderCocardaPWPMagnet.sprite != _SpriteCocardaRed)
            {
               _RenderCocardaPWPMagnet.sprite = _SpriteCocardaOrange;
            }
            else if(Game.Instance.getMagnetTimer() <= tiempoPWP && _RenderCocardaPWPMagnet.sprite != _SpriteCocardaRed)
            {
               _RenderCocardaPWPMagnet.sprite = _SpriteCocardaRed;
            }
         }
         else
         {
            // Above two thirds the badge is forced back to green, which also resets it when the
            // timer is refilled.
            _RenderCocardaPWPMagnet.sprite = _SpriteCocardaGreen;
         }
      }

      //Shoes
      if(Game.Instance.getShoesTimer() > 0f)
      {
         // Same thresholds as the magnet block, using the upgraded maximum shoes timer.
         int tiempoPWP = (int)Game.Instance.UpgradedMaxShoesTimer / 3;
         if(Game.Instance.getShoesTimer() <= tiempoPWP + tiempoPWP)
         {
            if(_RenderCocardaPWPShoes.sprite != _SpriteCocardaOrange && _RenderCocardaPWPShoes.sprite != _SpriteCocardaRed)
            {
               _RenderCocardaPWPShoes.sprite = _SpriteCocardaOrange;
            }
            else if(Game.Instance.getShoesTimer() <= tiempoPWP && _RenderCocardaPWPShoes.sprite != _SpriteCocardaRed)
            {
               _RenderCocardaPWPShoes.sprite = _SpriteCocardaRed;
            }
         }
         else
         {
            _RenderCocardaPWPShoes.sprite = _SpriteCocardaGreen;
         }
      }

      //ScoreMultiplayer
      if(Game.Instance.getScoreMultiplierTimer() > 0f)
      {
         // Same thresholds, using the upgraded maximum multiplier timer.
         int tiempoPWP = (int)Game.Instance.UpgradedMaxScoreMultiplierTimer / 3;
         if(Game.Instance.getScoreMultiplierTimer() <= tiempoPWP + tiempoPWP)
         {
            if(_RenderCocardaPWPMultiplier.sprite != _SpriteCocardaOrange && _RenderCocardaPWPMultiplier.sprite != _SpriteCocardaRed)
            {
               _RenderCocardaPWPMultiplier.sprite = _SpriteCocardaOrange;
            }
            else if(Game.Instance.getScoreMultiplierTimer() <= tiempoPWP && _RenderCocardaPWPMultiplier.sprite != _SpriteCocardaRed)
            {
               _RenderCocardaPWPMultiplier.sprite = _SpriteCocardaRed;
            }
         }
         else
         {
            _RenderCocardaPWPMultiplier.sprite = _SpriteCocardaGreen;
         }
      }

      //Board
      if(Game.Instance.getBoardTimer() > 0f)
      {
         // Same thresholds, using the upgraded maximum board timer.
         int tiempoPWP = (int)Game.Instance.UpgradedMaxBoardTimer / 3;
         if(Game.Instance.getBoardTimer() <= tiempoPWP + tiempoPWP)
         {
            if(_RenderCocardaPWPBoard.sprite != _SpriteCocardaOrange && _RenderCocardaPWPBoard.sprite != _SpriteCocardaRed)
            {
               _RenderCocardaPWPBoard.sprite = _SpriteCocardaOrange;
            }
            else if(Game.Instance.getBoardTimer() <= tiempoPWP && _RenderCocardaPWPBoard.sprite != _SpriteCocardaRed)
            {
               _RenderCocardaPWPBoard.sprite = _SpriteCocardaRed;
            }
         }
         else
         {
            _RenderCocardaPWPBoard.sprite = _SpriteCocardaGreen;
         }
      }
   }
}
