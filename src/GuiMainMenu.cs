/*
 * Runs the main menu. On wake it picks fonts and may open the daily-gift popup or jump straight to
 * the store. On start it places itself relative to the GUI camera, fills the score, board and key
 * counters, and shows the chosen character's picture. Taps are matched between touch begin and end
 * by raycast and sent to one action per button, while Escape quits unless a bubble overlay or
 * another GUI is open. Input stops while a login is pending, and four named popups block button
 * handling. Ad, share, rate and reward calls go through BxAds; screen changes go through
 * Game.Instance.
 */
using UnityEngine;

public class GuiMainMenu : MonoBehaviour
{
   /// <summary>
   /// Physics layers the touch raycasts test; only colliders on these layers can be pressed.
   /// </summary>
   [SerializeField]
   private LayerMask _layer;

   [Header("BTNS")]
   [SerializeField]
   private GameObject btn_play;
   [SerializeField]
   private GameObject btn_character;
   [SerializeField]
   private GameObject btn_store;
   [SerializeField]
   private GameObject btn_rate;
   [SerializeField]
   private GameObject btn_share;
   [SerializeField]
   private GameObject btn_leaderboards;
   [SerializeField]
   private GameObject btn_settings;
   [SerializeField]
   private GameObject btn_moreBoards;
   [SerializeField]
   private GameObject btn_moreRuby;
   [SerializeField]
   private GameObject btn_achievements;
   [SerializeField]
   private GameObject btn_facebook;
   [SerializeField]
   private GameObject btn_missions;
   [SerializeField]
   private GameObject btn_freecoins;
   [Header("Texts")]
   [SerializeField]
   private TextMesh text_bestScore;
   [SerializeField]
   private TextMesh text_boards;
   [SerializeField]
   private TextMesh text_ruby;
   [SerializeField]
   private TextMesh text_play;
   [SerializeField]
   private TextMesh text_avatar;
   [SerializeField]
   private SpriteRenderer spr_picturebox;
   /// <summary>
   /// Indexed by the character type value minus one, so element 0 belongs to the type whose value
   /// is 1.
   /// </summary>
   [SerializeField]
   private Sprite[] spritesCharacters;
   [SerializeField] private bool isDay;
   [SerializeField] private GameObject AndroidObjects;
   private Camera _camera;
   /// <summary>
   /// While true, Update skips both Escape and touch handling.
   /// </summary>
   private bool _waitingFacebookLogin = false;
   private GameObject _buttonBeginPressed;
   /// <summary>
   /// Object under the most recent touch at its begin phase; OnPointerEnded compares the end hit
   /// against it.
   /// </summary>
   private GameObject _buttonBeganPressed;

   void Awake()
   {
      // Fonts are chosen in Awake, so they are in place before Start writes the texts.
      SetFontToTexts();

      //Activar gui diario
      if(!Configuration.Instance.OpenStoreCoinsTab && Configuration.Instance.getBestScore() > 0 && BxAds.GetInstance().IsDailyRewardAvailable()) 
      {
         // The daily gift opens only when the store is not about to open on its coins tab, the
         // best score is above zero, and BxAds reports the reward as available.
         Game.Instance.addGui("GuiDailyGift");
      }

      if(Configuration.Instance.OpenStoreCoinsTab)
      {
         // With the coins-tab flag set, the menu hands over to the store at once.
         Game.Instance.setStore();
      }
   }

   // Use this for initialization
   void Start()
   {
      foreach(Camera cam in Camera.allCameras)
      {
         if(cam.name == "Gui Camera")
         {
            this._camera = cam;
         }
      }

      // Raising the menu by orthographicSize minus 5 keeps its distance from the camera's top edge
      // the same as at size 5. Example: at size 6.2 it moves up 1.2 units.
      transform.position = new Vector3(_camera.transform.position.x,
                                       _camera.transform.position.y + (_camera.orthographicSize - 5f),
                                       _camera.transform.position.z + 10f);

      if(Configuration.Instance.LastGui == eScene.gameover || Configuration.Instance.LastGui == eScene.pause)
      {
         // Returning from game over or pause resets LastGui to none.
         Configuration.Instance.LastGui = eScene.none;
      }
      // Paired with HideGooglePlus in OnDestroy.
      BxAds.GetInstance().ShowGooglePlus();

      if(Configuration.Instance.TestVersion)
      {
         // The test branch of OnPointerEnded also ignores these three buttons.
         btn_leaderboards.SetActive(false);
         btn_rate.SetActive(false);
         btn_share.SetActive(false);
      }

      // Shown only while free coins are available; CoinsPressedCallback refreshes this after each
      // use.
      btn_freecoins.SetActive(BxAds.GetInstance().IsGetCoinsAvailable());

      SetTexts();
      SetAvatar();
   }

   /// <summary>
   /// Funciones de unity, Se realiza frame por frame.
   /// </summary>
   void Update()
   {
      if(!_waitingFacebookLogin)
      {
         leerTouch();
      }
   }

   private void SetTexts()
   {
      // The test version keeps the play and avatar labels as set in the scene.
      if(!Configuration.Instance.TestVersion)
      {
         text_play.text = BxAds.GetInstance().GetLanguageValue("button_play");
         text_avatar.text = BxAds.GetInstance().GetLanguageValue("avatar_text");
      }

      // Counts above zero go through GetPointLanguage; zero is printed with plain ToString,
      // because the "#,#" format turns 0 into an empty string.
      if(MyStore.Instance.FindProduct("boards").Quantity > 0)
      {
         text_boards.text = GetPointLanguage((int)MyStore.Instance.FindProduct("boards").Quantity);
      }
      else
      {
         text_boards.text = MyStore.Instance.FindProduct("boards").Quantity.ToString();
      }
      if(MyStore.Instance.FindProduct("keys").Quantity > 0)
      {
         text_ruby.text = GetPointLanguage((int)MyStore.Instance.FindProduct("keys").Quantity);
      }
      else
      {
         text_ruby.text = MyStore.Instance.FindProduct("keys").Quantity.ToString();
      }

      if(Configuration.Instance.getBestScore() > 0)
      {
         text_bestScore.text = GetPointLanguage(Configuration.Instance.getBestScore());
      }
      else
      {
         text_bestScore.text = Configuration.Instance.getBestScore().ToString();
      }
   }

   private void SetAvatar()
   {
      // Requires a character type value from 1 up to the array length.
      spr_picturebox.sprite = spritesCharacters[(int)Configuration.Instance.getCharacterType() - 1];
   }

   private string GetPointLanguage(int value)
   {
      // "#,#" inserts the current culture's group separator, and for es, ru and pt any commas are
      // then replaced with dots. Example under a comma-separator culture: 1234567 becomes
      // "1,234,567" for en and other languages, and "1.234.567" for es, ru and pt.
      string value_language = value.ToString();
      if(BxAds.GetInstance().GetApplicationLanguaje() == "es")
      {
         value_language = value.ToString("#,#").Replace(",", ".");
      }
      else if(BxAds.GetInstance().GetApplicationLanguaje() == "en")
      {
         value_language = value.ToString("#,#");
      }
      else if(BxAds.GetInstance().GetApplicationLanguaje() == "ru")
      {
         value_language = value.ToString("#,#").Replace(",", ".");
      }
      else if(BxAds.GetInstance().GetApplicationLanguaje() == "pt")
      {
         value_language = value.ToString("#,#").Replace(",", ".");
      }
      else
      {
         value_language = value.ToString("#,#");
      }
      return value_language;
   }

   private bool getExistOtherGuis()
   {
      bool result = false;
      // Not a pure query: an open cross-promotion bubble is closed here and counts as another GUI,
      // so that Escape press closes the bubble instead of quitting.
      if(AlbeTix.BxAds.CrossPromotion.CrossPromotionManager.GetInstance().isInBubbleMode)
      {
         AlbeTix.BxAds.CrossPromotion.CrossPromotionManager.GetInstance().ExitBubbleMode();
         result = true;
      }
      else if(GameObject.FindGameObjectsWithTag("Gui").Length > 1)
      {
         result = true;
      }
      return result;
   }

   private void leerTouch()
   {
      //Android back pressed
      if(Input.GetKeyDown(KeyCode.Escape) && !getExistOtherGuis())
      {
         // Because of the short-circuit, getExistOtherGuis and its bubble closing run only on
         // frames where Escape was pressed.
         Game.Instance.QuitGame();
      }
      // recorro los toques de la pantalla
      foreach(Touch touch in Input.touches)
      {
         //guardo la posición del toque
         Vector3 position = Vector3.zero;
         position.x = touch.position.x;
         position.y = touch.position.y;

         //si el toque finaliza aqui
         if(touch.phase == TouchPhase.Ended)
         {
            OnPointerEnded(position);
         }

         //si el toque empieza en esta posición llamo al método realizar toque
         if(touch.phase == TouchPhase.Began)
         {
            OnPointerBegan(position);
         }
      }

   }

   private void OnPointerBegan(Vector3 position)
   {
      RaycastHit hit = new RaycastHit();
      // Cleared first, so a touch that begins on nothing drops an earlier hit; rays reach 20 units
      // on _layer.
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
      // Buttons are ignored while any of these popups exists; "(Clone)" is the name suffix Unity
      // gives instantiated copies.
      if(GameObject.Find("GuiPurchaseBoards(Clone)") == null && GameObject.Find("GuiPurchaseRuby(Clone)") == null && GameObject.Find("GuiNoCoins(Clone)") == null && GameObject.Find("GuiDailyGift(Clone)") == null)
      {
         // Enviamos rayo y si choca con un gameObject que tenga collider lo comprobamos
         if(Physics.Raycast(_camera.ScreenPointToRay(position), out hit, 20, _layer))
         {
            GameObject pressedButton = hit.transform.gameObject;
            if(pressedButton == _buttonBeganPressed)
            {
               // In the test version only the character, store, settings and more-boards buttons
               // respond; play and the rest do nothing.
               if(Configuration.Instance.TestVersion)
               {
                  if(pressedButton == btn_character)
                  {
                     SelectCharacter();
                  }
                  if(pressedButton == btn_store)
                  {
                     Store();
                  }
                  if(pressedButton == btn_settings)
                  {
                     Settings();
                  }
                  if(pressedButton == btn_moreBoards)
                  {
                     MoreBoards();
                  }
               }
               else
               {
                  if(pressedButton == btn_character)
                  {
                     SelectCharacter();
                  }
                  if(pressedButton == btn_store)
                  {
                     Store();
                  }
                  if(pressedButton == btn_rate)
                  {
                     Rate();
                  }
                  if(pressedButton == btn_share)
                  {
                     Share();
                  }
                  if(pressedButton == btn_leaderboards)
                  {
                     Leaderboard();
                  }            
                  if(pressedButton == btn_achievements)
                  {
                     Achievements();
                  }
                  if(pressedButton == btn_settings)
                  {
                     Settings();
                  }
                  if(pressedButton == btn_moreBoards)
                  {
                     MoreBoards();
                  }
                  if(pressedButton == btn_moreRuby)
                  {
                     MoreRuby();
                  }
                  if(pressedButton == btn_facebook)
                  {
                     Facebook();
                  }
                  if(pressedButton == btn_play)
                  {
                     Play();
                  }
                  if(pressedButton == btn_missions)
                  {
                     ShowMissions();
                  }
                  if(pressedButton == btn_freecoins)
                  {
                     FreeCoins();
                  }
               }
            }
         }
      }
   }


   /// <summary>
   /// SelectCharacter saves MainMenu as the last gui and activates the character selection.
   /// </summary>
   private void SelectCharacter()
   {
      
      //guardamos el estado anterior.
      Configuration.Instance.LastGui = eScene.mainmenu;
      Game.Instance.setCharacterSelection();
      
   }

   /// <summary>
   /// MoreBoards (buy skateboards).
   /// </summary>
   private void MoreBoards()
   {
      // Spawns the board purchase popup at the GUI camera's position; while an object named
      // GuiPurchaseBoards(Clone) exists, OnPointerEnded ignores menu buttons.
      GameObject.Instantiate(Game.Instance.getPrefabsList().getGui("GuiPurchaseBoards"),
                             _camera.transform.position, Quaternion.identity);
   }

   private void MoreRuby()
   {
      // Same as MoreBoards for the key purchase popup, which OnPointerEnded checks under the name
      // GuiPurchaseRuby(Clone).
      GameObject.Instantiate(Game.Instance.getPrefabsList().getGui("GuiPurchaseRuby"),
                             _camera.transform.position, Quaternion.identity);
   }
   private void Play()
   {
      Game.Instance.setInitGame();
   }
   /// <summary>
   /// Opens the store.
   /// </summary>
   private void Store()
   {
      Game.Instance.setStore();
   }

   private void Share()
   {
      // The shared text is the language value share_message followed by a store link.
      BxAds.GetInstance().OnShare(BxAds.GetInstance().GetLanguageValue("share_message") + " https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME");
   }

   private void Rate()
   {
      BxAds.GetInstance().OnRate("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME");
   }

   private void Leaderboard()
   {
      BxAds.GetInstance().GPGShowLeaderboard("YOUR_LEADERBOARD_ID");
   }

   private void Achievements()
   {
      BxAds.GetInstance().GPShowAchievements();
   }

   private void Settings()
   {
      Game.Instance.changeGui("GuiSettings");
   }
   private void ShowMissions()
   {
      Game.Instance.changeGui("GuiMissions");
   }

   private void Facebook()
   {
      // Set before any login call, so taps are ignored during the whole attempt. In this class
      // only the failed-login path clears it, one second later; the logged-in and success paths
      // leave it set.
      _waitingFacebookLogin = true;

      if(Game.Instance.FacebookManager.IsLoggedIn)
      {
         Game.Instance.changeGui("GuiFacebook");
      }
      else
      {
         // The login result arrives in LoginFacebook.
         Game.Instance.FacebookManager.Login(new FacebookManager.LoginDelegate(LoginFacebook));
      }
   }

   private void LoginFacebook(bool logged)
   {
      if(logged)
      {
         // On a successful login the character5 product is granted only if its quantity is 0;
         // LastGui is then set to facebook and the character popup opens. Otherwise the regular
         // GuiFacebook screen opens.
         ProductCharacter myProduct = MyStore.Instance.FindProductCharacter(eCharacterType.character5);
         if(myProduct.Quantity == 0)
         {
            MyStore.Instance.GiveFacebookCharacter();
            Configuration.Instance.LastGui = eScene.facebook;
            Game.Instance.changeGui("GuiFacebookCharacter");
         }
         else
         {
            Game.Instance.changeGui("GuiFacebook");
         }
      }
      else
      {
         // A failed login shows the shared-success popup with both Failed and Login set.
         var login = Game.Instance.addGui("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>();
         login.Failed = true;
         login.Login = true;
         // Invoke finds activateTouch by its name string, so renaming that method would silently
         // leave touch disabled.
         Invoke("activateTouch", 1f);
      }
   }

   private void activateTouch()
   {
      _waitingFacebookLogin = false;
   }
   private void SetFontToTexts()
   {
      // TextMesh draws glyphs from the font texture through the renderer's material, so the font
      // and the material are switched together. The Russian font is used only for "ru"; every
      // other language gets the normal font.
      if(BxAds.GetInstance().GetApplicationLanguaje() == "ru")
      {
         text_bestScore.font = Game.Instance.getPrefabsList().RussianFont;
         text_boards.font = Game.Instance.getPrefabsList().RussianFont;
         text_ruby.font = Game.Instance.getPrefabsList().RussianFont;
         text_play.font = Game.Instance.getPrefabsList().RussianFont;
         text_avatar.font = Game.Instance.getPrefabsList().RussianFont;

         text_play.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
         text_bestScore.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
         text_boards.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
         text_ruby.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
         text_avatar.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
      }
      else
      {
         text_bestScore.font = Game.Instance.getPrefabsList().NormalFont;
         text_boards.font = Game.Instance.getPrefabsList().NormalFont;
         text_ruby.font = Game.Instance.getPrefabsList().NormalFont;
         text_play.font = Game.Instance.getPrefabsList().NormalFont;
         text_avatar.font = Game.Instance.getPrefabsList().NormalFont;

         text_play.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
         text_bestScore.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
         text_boards.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
         text_ruby.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
         text_avatar.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
      }
   }

   void OnDestroy()
   {
      // Counterpart of ShowGooglePlus in Start.
      BxAds.GetInstance().HideGooglePlus();
   }

   private void FreeCoins()
   {
      // BxAds reports the outcome through CoinsPressedCallback.
      BxAds.GetInstance().GetCoinsPressed(CoinsPressedCallback);
   }

   private void CoinsPressedCallback(bool pValue)
   {
      if(pValue)
      {
         // On success, opens the reward popup with Common.cFreeCoins as its amount.
         GuiFreeCoins guiFreeCoins = Game.Instance.addGui("GuiFreeCoins").GetComponent<GuiFreeCoins>();
         guiFreeCoins.RewardCoinsQuantity = Common.cFreeCoins;
      }
      // Runs on success and on failure alike, so the button hides as soon as free coins are no
      // longer available.
      btn_freecoins.SetActive(BxAds.GetInstance().IsGetCoinsAvailable());
   }
}
