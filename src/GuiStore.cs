/*
 * Drives the in-game store screen: it shows coin, board and key balances, coin packs, one-off
 * purchases and five power-up upgrade levels, and turns screen touches into purchases or
 * navigation. Start finds the GUI camera, gathers the progress-bar children, chooses the opening
 * tab and fills every text. Each frame, leerTouch turns touch phases into raycasts against the
 * button layer, and OnPointerEnded dispatches a tap to the matching action. Purchase requests go
 * to MyStore with callbacks, and on success these callbacks rerun SetBtnsToHide,
 * UpdateUpgradeLevels and SetTexts so the screen matches the store's quantities. Most displayed
 * numbers go through Configuration's language formatting.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuiStore : MonoBehaviour
{
	#region inspector var

	/// <summary>
	/// Physics layers that the touch raycasts in OnPointerBegan and OnPointerEnded can hit; a
	/// button collider outside this mask never reacts.
	/// </summary>
	[SerializeField]
	LayerMask _layer;

	[SerializeField, Header("Menu")] // menu
	GameObject btn_home;
	[SerializeField]
	GameObject btn_boards;
	[SerializeField]
	GameObject btn_character;

	[SerializeField, Header("Tabs")] // tabs
	GameObject btn_tabStore;
	[SerializeField]
	GameObject btn_tabUpgrades;
	[SerializeField]
	GameObject tabStore;
	[SerializeField]
	GameObject tabUpgrades;

	[SerializeField, Header("Buys")] // buy buttons
	GameObject btn_buyBoards; // purchase boards
	[SerializeField]
	GameObject btn_buyRubies; // purchase ruby
	[SerializeField]
	GameObject btn_buycoins;
	[SerializeField]
	GameObject btn_buypack1;
	[SerializeField]
	GameObject btn_buypack2;
	[SerializeField]
	GameObject btn_buypack3;
	[SerializeField]
	GameObject btn_buypack4;
	[SerializeField]
	GameObject btn_buyupgradeMagnet; // purchase upgrade powerup magnet
	[SerializeField]
	GameObject btn_buyupgradeJetPack; // purchase upgrade powerup jetpack
	[SerializeField]
	GameObject btn_buyupgradeMultiplier; // purchase upgrade powerup multiplier		
	[SerializeField]
	GameObject btn_buyupgradeShoes; // purchase upgrade powerup shoes		
	[SerializeField]
	GameObject btn_buyupgradeBoard; // purchase upgrade powerup board		
	[SerializeField]
	GameObject btn_buyunlockall;
	[SerializeField]
	GameObject btn_buyremoveads;

	/// <summary>
	/// Each upgrade-bar parent's children are gathered in Start, in hierarchy order, as the level
	/// segments for that power-up.
	/// </summary>
	[SerializeField, Header("UpgradeBars")]
	GameObject spr_progressJetpack;

	/// <summary>
	/// Filled in Start from the children of spr_progressJetpack, and indexed by upgrade level in
	/// UpdateUpgradeLevels, so the child order sets which segment lights first.
	/// </summary>
	List<GameObject> spr_progressJetpackBars;

	[SerializeField]
	GameObject spr_progressMagnet;

	List<GameObject> spr_progressMagnetBars;

	[SerializeField]
	GameObject spr_progressMultiplier;

	List<GameObject> spr_progressMultiplierBars;
	[SerializeField]
	GameObject spr_progressShoes;

	List<GameObject> spr_progressShoesBars;
	[SerializeField]
	GameObject spr_progressBoard;

	List<GameObject> spr_progressBoardBars;

	[SerializeField, Header("Texts")]
	TextMesh text_coins;
	[SerializeField]
	TextMesh text_cant_boards;
	[SerializeField]
	TextMesh text_cant_rubies;
	[SerializeField]
	TextMesh text_price_boards;
	[SerializeField]
	TextMesh text_price_rubies;
	[SerializeField]
	TextMesh text_price_jetpack;
	[SerializeField]
	TextMesh text_price_magnet;
	[SerializeField]
	TextMesh text_price_shoes;
	[SerializeField]
	TextMesh text_price_multiplier;
	[SerializeField]
	TextMesh text_price_upgrade_board;
	[SerializeField]
	TextMesh text_name_jetpack;
	[SerializeField]
	TextMesh text_name_magnet;
	[SerializeField]
	TextMesh text_name_shoes;
	[SerializeField]
	TextMesh text_name_multiplier;
	[SerializeField]
	TextMesh text_name_board;
	[SerializeField]
	TextMesh text_any_purchase;
	[SerializeField]
	TextMesh text_pack1quantity;
	[SerializeField]
	TextMesh text_pack2quantity;
	[SerializeField]
	TextMesh text_pack3quantity;
	[SerializeField]
	TextMesh text_pack4quantity;
	[SerializeField]
	TextMesh text_pack1price;
	[SerializeField]
	TextMesh text_pack2price;
	[SerializeField]
	TextMesh text_pack3price;
	[SerializeField]
	TextMesh text_pack4price;
	[SerializeField]
	TextMesh text_unlockall;
	[SerializeField]
	TextMesh text_removeads;

	/// <summary>
	/// Tab colours set in the inspector; ChangeTab switches tab panels only and does not apply
	/// these colours.
	/// </summary>
	[SerializeField]
	Color _ColorTabON;

	[SerializeField]
	Color _ColorTabOFF;

	[SerializeField]
	GameObject btn_restoreTransactions;

	/// <summary>
	/// Start always hides IapObjects and shows NoIapObjects, and nothing else here changes them.
	/// </summary>
	[SerializeField]
	GameObject IapObjects;

	[SerializeField]
	GameObject NoIapObjects;

	/// <summary>
	/// Confirmation panel, hidden in Start, shown after a successful coin pack, unlock-all or
	/// remove-ads purchase, and closed by btnPurchaseClose.
	/// </summary>
	[SerializeField]
	GameObject frmPurchase;

	[SerializeField]
	GameObject btnPurchaseClose;

	[SerializeField]
	GameObject btn_freecoins;

	[SerializeField]
	GameObject btn_freecoinsVideo;

	#endregion

	#region private var

	/// <summary>
	/// The camera used for the scene
	/// </summary>
	Camera _camera;

	/// <summary>
	/// Pack sizes read once in Start from the inspector-set quantity texts, before SetTexts
	/// replaces those texts with formatted versions that may no longer parse as integers.
	/// </summary>
	float pack1Quantity;
	float pack2Quantity;
	float pack3Quantity;
	float pack4Quantity;

	/// <summary>
	/// Object hit when the touch began; a tap counts only if the same object is hit again when the
	/// touch ends, so dragging off a button cancels it.
	/// </summary>
	GameObject _buttonBeganPressed;

	#endregion

	#region MonoBehaviour Methods

	// Use this for initialization
	void Start()
	{

		// Runs first so the remove-ads and unlock-all buttons are already hidden before any tab is
		// shown.
		SetBtnsToHide();

		SetFontToTexts();
		frmPurchase.SetActive(false);
		// The last camera named exactly "Gui Camera" wins; touch raycasts later use it to convert
		// screen points into rays.
		foreach (Camera c in Camera.allCameras)
		{
			if ( c.name == "Gui Camera" )
			{
				this._camera = c;
			}
		}

		// Places the store 15 units further along world z than the camera, inside the 20-unit
		// raycast range used for taps.
		this.transform.position = new Vector3( _camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z + 15);
		spr_progressJetpackBars = new List<GameObject>();
		spr_progressMagnetBars = new List<GameObject>();
		spr_progressMultiplierBars = new List<GameObject>();
		spr_progressShoesBars = new List<GameObject>();
		spr_progressBoardBars = new List<GameObject>();

		// Every bar segment starts hidden; UpdateUpgradeLevels later turns on only the segments
		// earned so far.
		foreach ( Transform child in spr_progressJetpack.transform )
		{
			spr_progressJetpackBars.Add( child.gameObject );
			child.gameObject.SetActive( false );
		}
		foreach ( Transform child in spr_progressMagnet.transform )
		{
			spr_progressMagnetBars.Add( child.gameObject );
			child.gameObject.SetActive( false );
		}
		foreach ( Transform child in spr_progressMultiplier.transform )
		{
			spr_progressMultiplierBars.Add( child.gameObject );
			child.gameObject.SetActive( false );
		}
		foreach ( Transform child in spr_progressShoes.transform )
		{
			spr_progressShoesBars.Add( child.gameObject );
			child.gameObject.SetActive( false );
		}
		foreach ( Transform child in spr_progressBoard.transform )
		{
			spr_progressBoardBars.Add( child.gameObject );
			child.gameObject.SetActive( false );
		}

		IapObjects.SetActive( false );
		NoIapObjects.SetActive( true );

		// In the test version the real-money coin packs, unlock-all and remove-ads are hidden and
		// only the upgrades tab opens; OnPointerEnded also ignores tab and pack taps in that mode.
		if ( Configuration.Instance.TestVersion )
		{
			btn_buyunlockall.SetActive( false );
			btn_buyremoveads.SetActive( false );
			btn_buypack1.SetActive( false );
			btn_buypack2.SetActive( false );
			btn_buypack3.SetActive( false );
			btn_buypack4.SetActive( false );
			text_pack1quantity.gameObject.SetActive( false );
			text_pack2quantity.gameObject.SetActive( false );
			text_pack3quantity.gameObject.SetActive( false );
			text_pack4quantity.gameObject.SetActive( false );

			ChangeTab( btn_tabUpgrades );
		}
		else
		{
			// These reads must come before ChangeTab, because ChangeTab calls SetTexts, which
			// overwrites the quantity texts with language-formatted numbers.
			pack1Quantity = Convert.ToInt32( text_pack1quantity.text );
			pack2Quantity = Convert.ToInt32( text_pack2quantity.text );
			pack3Quantity = Convert.ToInt32( text_pack3quantity.text );
			pack4Quantity = Convert.ToInt32( text_pack4quantity.text );
			// The coins-tab request is one-shot: it is cleared after use, so the next visit opens
			// on upgrades unless something sets it again.
			if ( Configuration.Instance.OpenStoreCoinsTab == true )
			{
				ChangeTab( btn_tabStore );
				Configuration.Instance.OpenStoreCoinsTab = false;
			}
			else
			{
				ChangeTab( btn_tabUpgrades );
			}
			
		}

		// Final refresh after the tab is chosen: free-coin button visibility, earned bar segments,
		// then all texts.
		checkFreecoinsButtons( );
		UpdateUpgradeLevels();
		SetTexts();
	}

	/// <summary>
	/// Hides the purchase buttons already owned: a remove-ads purchase hides only its own button,
	/// while unlock-all also hides remove-ads, since unlock-all is a superset. The
	/// restore-transactions button is always hidden here, including after a restore callback.
	/// </summary>
	void SetBtnsToHide()
	{
		if ( MyStore.Instance.FindProduct( "removeads" ).Quantity > 0 )
		{
			btn_buyremoveads.SetActive( false );
			text_any_purchase.gameObject.SetActive( false );
		}

		if ( MyStore.Instance.FindProduct( "unlockall" ).Quantity > 0 )
		{
			btn_buyunlockall.SetActive( false );
			btn_buyremoveads.SetActive( false );
			text_any_purchase.gameObject.SetActive( false );
		}

		btn_restoreTransactions.SetActive( false );
	}

	// Update is called once per frame
	void Update()
	{
		leerTouch();

	}

	/// <summary>
	/// Fills texts in layers: localized labels only for the active tab (not in the test version),
	/// then coin, board and key balances, then tab-specific numbers. Text for the inactive tab is
	/// not updated, so ChangeTab calls this again after switching.
	/// </summary>
	void SetTexts()
	{
		if ( !Configuration.Instance.TestVersion )
		{
			if ( tabStore.activeSelf )
			{
				text_any_purchase.text = BxAds.GetInstance().GetLanguageValue("any_purchase_text");
				text_unlockall.text = BxAds.GetInstance().GetLanguageValue("unlockall_text");
				text_removeads.text = BxAds.GetInstance().GetLanguageValue("removeads_text");

			}
			else if ( tabUpgrades.activeSelf )
			{
				text_name_jetpack.text = BxAds.GetInstance().GetLanguageValue("jetpack_text");
				text_name_shoes.text = BxAds.GetInstance().GetLanguageValue("shoes_text");
				text_name_multiplier.text = BxAds.GetInstance().GetLanguageValue("multiplier_text");
				text_name_magnet.text = BxAds.GetInstance().GetLanguageValue("magnet_text");
				text_name_board.text = BxAds.GetInstance().GetLanguageValue("board_text");
			}

		}

		UpdateCoins();

		// A positive stock is formatted through GetPointLanguage; zero or less is shown raw, so 0
		// boards appears as "0".
		if ( MyStore.Instance.FindProduct( "boards" ).Quantity > 0 )
		{
			text_cant_boards.text = Configuration.Instance.GetPointLanguage((int) MyStore.Instance.FindProduct( "boards" ).Quantity );
		}
		else
		{
			text_cant_boards.text = MyStore.Instance.FindProduct( "boards" ).Quantity.ToString();
		}

		if ( MyStore.Instance.FindProduct( "keys" ).Quantity > 0 )
		{
			text_cant_rubies.text = Configuration.Instance.GetPointLanguage((int) MyStore.Instance.FindProduct( "keys" ).Quantity );
		}
		else
		{
			text_cant_rubies.text = MyStore.Instance.FindProduct( "keys" ).Quantity.ToString();
		}
		
		if ( tabStore.activeSelf )
		{
			if ( !Configuration.Instance.TestVersion )
			{
				text_pack1quantity.text = Configuration.Instance.GetPointLanguage((int) pack1Quantity );
				text_pack2quantity.text = Configuration.Instance.GetPointLanguage((int) pack2Quantity );
				text_pack3quantity.text = Configuration.Instance.GetPointLanguage((int) pack3Quantity );
				text_pack4quantity.text = Configuration.Instance.GetPointLanguage((int) pack4Quantity );

				// Converts the decimal separator of the price already in the text instead of
				// building a new string, so the inspector value, such as "1.99", is the source.
				text_pack1price.text = GetPointLanguageDecimal( text_pack1price.text );
				text_pack2price.text = GetPointLanguageDecimal( text_pack2price.text );
				text_pack3price.text = GetPointLanguageDecimal( text_pack3price.text );
				text_pack4price.text = GetPointLanguageDecimal( text_pack4price.text );
			}
		}
		else if ( tabUpgrades.activeSelf )
		{
			showPowerUpPrices( );
		}
	}

	/// <summary>
	/// Shows the next upgrade price for each power-up, indexed by the current level: at level 2 it
	/// shows Price[2]. From level 5 the text is blank, so each Price array needs at least five
	/// entries.
	/// </summary>
	void showPowerUpPrices( )
	{
		ProductPowerUpUpgrade _pProduct = MyStore.Instance.FindProductPowerUpUpgrade( ePowerUpType.jetpack );
		
		if ( _pProduct.Quantity < 5 )
		{
			text_price_jetpack.text = Configuration.Instance.GetPointLanguage((int) _pProduct.Price[ ( int ) _pProduct.Quantity ] );
		}
		else
		{
			text_price_jetpack.text = string.Empty;
		}

		_pProduct = MyStore.Instance.FindProductPowerUpUpgrade( ePowerUpType.shoes );
		
		if ( _pProduct.Quantity < 5 )
		{
			text_price_shoes.text = Configuration.Instance.GetPointLanguage((int) _pProduct.Price[ ( int ) _pProduct.Quantity ] );
		}
		else
		{
			text_price_shoes.text = string.Empty;
		}

		_pProduct = MyStore.Instance.FindProductPowerUpUpgrade( ePowerUpType.scoremultiplier );
		
		if ( _pProduct.Quantity < 5 )
		{
			text_price_multiplier.text = Configuration.Instance.GetPointLanguage((int) _pProduct.Price[ ( int ) _pProduct.Quantity ] );
		}
		else
		{
			text_price_multiplier.text = string.Empty;
		}

		_pProduct = MyStore.Instance.FindProductPowerUpUpgrade( ePowerUpType.magnet );
		
		if ( _pProduct.Quantity < 5 )
		{
			text_price_magnet.text = Configuration.Instance.GetPointLanguage((int) _pProduct.Price[ ( int ) _pProduct.Quantity ] );
		}
		else
		{
			text_price_magnet.text = string.Empty;
		}

		_pProduct = MyStore.Instance.FindProductPowerUpUpgrade( ePowerUpType.board );
		
		if ( _pProduct.Quantity < 5 )
		{
			text_price_upgrade_board.text = Configuration.Instance.GetPointLanguage((int) _pProduct.Price[ ( int ) _pProduct.Quantity ] );
		}
		else
		{
			text_price_upgrade_board.text = string.Empty;
		}

		// Fixed board and key prices; these must match the 300 and 500 passed to BuyProduct in
		// BuyBoards and BuyRubies.
		text_price_boards.text = Configuration.Instance.GetPointLanguage(300);
		text_price_rubies.text = Configuration.Instance.GetPointLanguage(500);
	}

	/// <summary>
	/// Switches the decimal separator by app language: for "es", "ru" and "pt", "1.99" becomes
	/// "1,99"; for "en" and any other code, "1,99" becomes "1.99". Only the separator character
	/// changes; digits and other characters stay as they are.
	/// </summary>
	string GetPointLanguageDecimal( string value )
	{
		string result = value.ToString();
		if ( BxAds.GetInstance().GetApplicationLanguaje() == "es" )
		{
			result = value.Replace( ".", "," );
		}
		else if ( BxAds.GetInstance().GetApplicationLanguaje() == "en" )
		{
			result = value.Replace( ",", "." );
		}
		else if ( BxAds.GetInstance().GetApplicationLanguaje() == "ru" )
		{
			result = value.Replace( ".", "," );
		}
		else if ( BxAds.GetInstance().GetApplicationLanguaje() == "pt" )
		{
			result = value.Replace( ".", "," );
		}
		else
		{
			result = value.Replace( ",", "." );
		}

		return result;
	}

	/// <summary>
	/// Reads the Escape key and touches once per frame. Escape acts as Back only when no
	/// purchase-boards or no-coins popup clone, purchase panel or other GUI is open, so it closes
	/// the popup instead of leaving the store.
	/// </summary>
	void leerTouch()
	{
		if ( Input.GetKeyDown( KeyCode.Escape ) && GameObject.Find( "GuiPurchaseBoards(Clone)" ) == null && GameObject.Find( "GuiNoCoins(Clone)" ) == null && !frmPurchase.activeSelf && !Configuration.Instance.getExistOtherGuis() )
		{
			Back();
		}
		// Touch positions are copied into a Vector3 with z left at 0, which is what
		// ScreenPointToRay needs for a screen point.
		foreach ( Touch touch in Input.touches )
		{
			var point = Vector3.zero;

			point.x = touch.position.x;
			point.y = touch.position.y;

			// A touch has one phase per frame, so each touch triggers at most one of these
			// handlers on a given frame.
			if ( touch.phase == TouchPhase.Ended )
			{
				OnPointerEnded( point );
			}
			if ( touch.phase == TouchPhase.Began )
			{
				OnPointerBegan( point );
			}
		}
	}

	/// <summary>
	/// Records the button under the finger when the touch starts, or null if the ray within 20
	/// units hits nothing on _layer.
	/// </summary>
	void OnPointerBegan( Vector3 position )
	{
		var hit = new RaycastHit();
		this._buttonBeganPressed = null;
		// The ray reaches only 20 units, which covers the store placed 15 units ahead in Start.
		if ( Physics.Raycast( _camera.ScreenPointToRay( position ), out hit, 20, _layer ) )
		{
			this._buttonBeganPressed = hit.transform.gameObject;
		}
	}

	void OnPointerEnded( Vector3 position )
	{
		var hit = new RaycastHit();
		// Taps are ignored while a purchase-boards, purchase-key, no-coins or daily-gift popup
		// exists; the "(Clone)" suffix is Unity's name for an instantiated prefab.
		if ( GameObject.Find( "GuiPurchaseBoards(Clone)" ) == null && GameObject.Find( "GuiPurchaseRuby(Clone)" ) == null && GameObject.Find( "GuiNoCoins(Clone)" ) == null && GameObject.Find( "GuiDailyGift(Clone)" ) == null && Physics.Raycast( _camera.ScreenPointToRay( position ), out hit, 20, _layer ) )
		{
			GameObject btn = hit.transform.gameObject;

			// The checks below are separate ifs, not else-ifs, but each compares against a
			// different object, so at most one action runs per tap.
			if ( btn == this._buttonBeganPressed )
			{
				// button Home
				if ( btn == btn_home )
				{
					Back();
				}

				if ( btn == btn_character )
				{
					GoCharacter();
				}

				if ( btn == btn_boards )
				{
					GoBoards();
				}

				// Tab switches and coin-pack purchases are only accepted outside the test version,
				// matching the buttons hidden in Start.
				if ( !Configuration.Instance.TestVersion )
				{
					if ( btn == btn_tabStore || btn == btn_tabUpgrades )
					{

						ChangeTab( btn );
					}

					if ( btn == btn_buypack1 )
					{
						BuyCoinPack1();
					}

					if ( btn == btn_buypack2 )
					{
						BuyCoinPack2();
					}

					if ( btn == btn_buypack3 )
					{
						BuyCoinPack3();
					}

					if ( btn == btn_buypack4 )
					{
						BuyCoinPack4();
					}
				}

				if ( btn == btn_buyBoards )
				{
					BuyBoards();
				}

				if ( btn == btn_buyRubies )
				{
					BuyRubies();
				}

				if ( btn == btn_buyupgradeMagnet )
				{
					BuyPowerUpUpgrade( ePowerUpType.magnet );
				}

				if ( btn == btn_buyupgradeShoes )
				{
					BuyPowerUpUpgrade( ePowerUpType.shoes );
				}

				if ( btn == btn_buyupgradeJetPack )
				{
					BuyPowerUpUpgrade( ePowerUpType.jetpack );
				}

				if ( btn == btn_buyupgradeMultiplier )
				{
					BuyPowerUpUpgrade( ePowerUpType.scoremultiplier );
				}

				if ( btn == btn_buyupgradeBoard )
				{
					BuyPowerUpUpgrade( ePowerUpType.board );
				}

				if ( btn == btn_buyunlockall )
				{
					UnlockAll();
				}

				if ( btn == btn_buyremoveads )
				{
					RemoveAds();
				}

				if ( btn == btnPurchaseClose )
				{
					CloseFrmPurchase();
				}

				if ( btn == btn_restoreTransactions )
				{
					restoreTransactions();
				}

				if ( btn == btn_freecoins )
				{
					FreeCoins();
				}

				if ( btn == btn_freecoinsVideo )
				{
					FreeCoinsVideo();
				}
			}
		}
	}

	/// <summary>
	/// Sets the main menu as the starting GUI before asking Game to swap to it.
	/// </summary>
	void Back()
	{
		// go gui main menu
		Configuration.Instance.InitialGui = eScene.mainmenu;
		Game.Instance.changeGui( "GuiMainMenu" );
	}

	/// <summary>
	/// Records the store as the screen to return to before opening character selection; GoBoards
	/// does the same for board selection.
	/// </summary>
	void GoCharacter()
	{
		Configuration.Instance.LastGui = eScene.store;
		Game.Instance.setCharacterSelection();
	}

	void GoBoards()
	{
		Configuration.Instance.LastGui = eScene.store;
		Game.Instance.setBoardSelection();
	}

	/// <summary>
	/// Hands control to BxAds and waits for CoinsPressedCallback; no coins are granted here.
	/// </summary>
	void FreeCoins()
	{
		BxAds.GetInstance ().GetCoinsPressed(CoinsPressedCallback);
	}

	/// <summary>
	/// On success, opens the free-coins GUI with the reward amount from Common.cFreeCoins. The
	/// button's visibility is refreshed in both cases, since availability may have changed.
	/// </summary>
	void CoinsPressedCallback(bool pValue)
	{
		if (pValue) 
		{
			GuiFreeCoins guiFreeCoins = Game.Instance.addGui("GuiFreeCoins").GetComponent<GuiFreeCoins>();
			guiFreeCoins.RewardCoinsQuantity = Common.cFreeCoins;
		}
		
		btn_freecoins.SetActive(BxAds.GetInstance().IsGetCoinsAvailable());
	}

	/// <summary>
	/// Does nothing when no rewarded ad is ready; otherwise Game shows the ad, with "GuiFreeCoins"
	/// passed as the GUI name.
	/// </summary>
	void FreeCoinsVideo()
	{
		if (BxAds.GetInstance ().IsRewardedAdAvailableToShow()) 
		{
			Game.Instance.ShowRewardedAd("GuiFreeCoins");
		}
	}

	void CloseFrmPurchase()
	{
		frmPurchase.SetActive( false );
	}


	/// <summary>
	/// After MyStore finishes restoring, the callback only re-hides owned purchase buttons;
	/// balances and bars are not refreshed.
	/// </summary>
	void restoreTransactions()
	{
		MyStore.Instance.restoreTransactions( new MyStore.TransactionsRestoredDelegate( this.restoreTransactionsCallback ) );
	}

	void restoreTransactionsCallback()
	{
		SetBtnsToHide();
	}

	void UnlockAll()
	{
		MyStore.Instance.buyUnlockAll( new Market.TransactionHandler( this.UnlockAllSuccess ) );
	}

	/// <summary>
	/// After unlock-all, the owned buttons are hidden, bars and texts are refreshed because levels
	/// may have changed, and the confirmation panel is shown.
	/// </summary>
	void UnlockAllSuccess( Market.ITransaction transaction )
	{
		Debug.Log( "buy unlock all success" );

		SetBtnsToHide();

		UpdateUpgradeLevels();
		SetTexts();

		frmPurchase.SetActive( true );
	}

	void RemoveAds()
	{
		MyStore.Instance.BuyRemoveAds( new Market.TransactionHandler( this.RemoveAdsSuccess ) );
	}

	/// <summary>
	/// Remove-ads changes no levels, so only the buttons and texts are refreshed before the
	/// confirmation panel appears.
	/// </summary>
	void RemoveAdsSuccess( Market.ITransaction transaction )
	{
		SetBtnsToHide();

		SetTexts();

		frmPurchase.SetActive( true );
		Debug.Log( "buy remove ads success" );
	}

	void BuyBoards()
	{
		// Buys boards for 300 and reuses the power-up success and failure handlers, so a shortage
		// of coins opens the same free-coins or no-coins popup.
		MyStore.Instance.BuyProduct( "boards", 300f, new Market.TransactionHandler( this.BuyPowerUpSuccess ), new Market.TransactionHandler( this.BuyPowerUpFail ) );
	}

	void BuyRubies()
	{
		MyStore.Instance.BuyProduct( "keys", 500f, new Market.TransactionHandler( this.BuyPowerUpSuccess ), new Market.TransactionHandler( this.BuyPowerUpFail ) );
	}

	/// <summary>
	/// The four pack methods differ only in the pack number passed to MyStore; all of them share
	/// one success handler.
	/// </summary>
	void BuyCoinPack1()
	{
		MyStore.Instance.BuyCoinsPack( 1, new Market.TransactionHandler( this.BuyCoinPackSuccess ) );
	}

	void BuyCoinPack2()
	{
		MyStore.Instance.BuyCoinsPack( 2, new Market.TransactionHandler( this.BuyCoinPackSuccess ) );
	}

	void BuyCoinPack3()
	{
		MyStore.Instance.BuyCoinsPack( 3, new Market.TransactionHandler( this.BuyCoinPackSuccess ) );
	}

	void BuyCoinPack4()
	{
		MyStore.Instance.BuyCoinsPack( 4, new Market.TransactionHandler( this.BuyCoinPackSuccess ) );
	}


	/// <summary>
	/// Refreshes buttons and texts, so the coin balance updates, then plays the purchase sound and
	/// shows the confirmation panel. No failure handler is passed for packs.
	/// </summary>
	void BuyCoinPackSuccess( Market.ITransaction transaction )
	{
		SetBtnsToHide();
		SetTexts();
		Game.Instance.Sounds.PlayBuySuccess();
		frmPurchase.SetActive( true );
	}

	void BuyPowerUpUpgrade( ePowerUpType powerUp )
	{
		MyStore.Instance.BuyPowerUpUpgrade( powerUp, new Market.TransactionHandler( this.BuyPowerUpSuccess ), new Market.TransactionHandler( this.BuyPowerUpFail ) );
	}

	/// <summary>
	/// Refreshes bars before texts so the price shown matches the new level; no confirmation panel
	/// is shown for in-game purchases.
	/// </summary>
	void BuyPowerUpSuccess( Market.ITransaction transaction )
	{
		Game.Instance.Sounds.PlayBuySuccess();
		UpdateUpgradeLevels();
		SetTexts();
	}

	/// <summary>
	/// On failure, offers a free-coins GUI when a rewarded ad can be shown, and otherwise the plain
	/// no-coins GUI.
	/// </summary>
	void BuyPowerUpFail( Market.ITransaction transaction )
	{
		if ( BxAds.GetInstance().IsRewardedAdAvailableToShow( ) )
		{
			Game.Instance.addGui( "GuiGetFreeCoins" );
		}
		else
		{
			Game.Instance.addGui( "GuiNoCoins" );
		}
	}

	/// <summary>
	/// Lights bar segments 0 to level-1 for each power-up; level 3 lights segments 0, 1 and 2.
	/// Segments are never turned off here, and a level above the number of children would index
	/// past the list.
	/// </summary>
	void UpdateUpgradeLevels()
	{
		for ( int i = 0; i < MyStore.Instance.FindProductPowerUpUpgrade( ePowerUpType.jetpack ).Quantity; i++ )
		{
			spr_progressJetpackBars[ i ].SetActive( true );
		}
		for ( int i = 0; i < MyStore.Instance.FindProductPowerUpUpgrade( ePowerUpType.magnet ).Quantity; i++ )
		{
			spr_progressMagnetBars[ i ].SetActive( true );
		}
		for ( int i = 0; i < MyStore.Instance.FindProductPowerUpUpgrade( ePowerUpType.shoes ).Quantity; i++ )
		{
			spr_progressShoesBars[ i ].SetActive( true );
		}
		for ( int i = 0; i < MyStore.Instance.FindProductPowerUpUpgrade( ePowerUpType.scoremultiplier ).Quantity; i++ )
		{
			spr_progressMultiplierBars[ i ].SetActive( true );
		}

		for ( int i = 0; i < MyStore.Instance.FindProductPowerUpUpgrade( ePowerUpType.board ).Quantity; i++ )
		{
			spr_progressBoardBars[ i ].SetActive( true );
		}

		// These price texts are set from the Price array object itself; while the upgrades tab is
		// active, the SetTexts call that follows each call of this method rewrites them through
		// showPowerUpPrices.
		text_price_jetpack.text = MyStore.Instance.FindProductPowerUpUpgrade( ePowerUpType.jetpack ).Price.ToString();
		text_price_magnet.text = MyStore.Instance.FindProductPowerUpUpgrade( ePowerUpType.magnet ).Price.ToString();
		text_price_shoes.text = MyStore.Instance.FindProductPowerUpUpgrade( ePowerUpType.shoes ).Price.ToString();
		text_price_multiplier.text = MyStore.Instance.FindProductPowerUpUpgrade( ePowerUpType.scoremultiplier ).Price.ToString();
		text_price_upgrade_board.text = MyStore.Instance.FindProductPowerUpUpgrade( ePowerUpType.board ).Price.ToString();
	}

	/// <summary>
	/// Only switches when the target tab is not already active, so tapping the current tab does
	/// nothing. Texts are refreshed after activation because SetTexts picks what to fill from
	/// activeSelf.
	/// </summary>
	void ChangeTab( GameObject button )
	{
		if ( button.Equals( btn_tabStore ) )
		{
			if ( !tabStore.activeSelf )
			{
				// Resets the upgrades panel's local position to the origin before hiding it; the
				// store tab does not get this reset.
				tabUpgrades.transform.localPosition = Vector3.zero;
				tabUpgrades.SetActive( false );

				tabStore.SetActive( true );
				SetTexts();
				SetBtnsToHide();
			}
		}
		else if ( button.Equals( btn_tabUpgrades ) )
		{
			if ( !tabUpgrades.activeSelf )
			{
				tabStore.SetActive( false );
				tabUpgrades.SetActive( true );
				SetTexts();
				SetBtnsToHide();
			}
		}
	}

	/// <summary>
	/// Picks the Russian font for "ru" and the normal font for every other language. Each TextMesh
	/// gets both the font and that font's material, because the renderer draws with its own
	/// material and would show the wrong glyph texture if only the font changed.
	/// </summary>
	void SetFontToTexts()
	{
			if (BxAds.GetInstance().GetApplicationLanguaje() == "ru")
			{
				//Fuentes
				text_coins.font = Game.Instance.getPrefabsList().RussianFont;
				text_price_jetpack.font = Game.Instance.getPrefabsList().RussianFont;
				text_price_magnet.font = Game.Instance.getPrefabsList().RussianFont;
				text_price_shoes.font = Game.Instance.getPrefabsList().RussianFont;
				text_price_multiplier.font = Game.Instance.getPrefabsList().RussianFont;
				text_price_upgrade_board.font = Game.Instance.getPrefabsList().RussianFont;

				text_name_jetpack.font = Game.Instance.getPrefabsList().RussianFont;
				text_name_magnet.font = Game.Instance.getPrefabsList().RussianFont;
				text_name_shoes.font = Game.Instance.getPrefabsList().RussianFont;
				text_name_multiplier.font = Game.Instance.getPrefabsList().RussianFont;
				text_name_board.font = Game.Instance.getPrefabsList().RussianFont;
				text_any_purchase.font = Game.Instance.getPrefabsList().RussianFont;
				text_pack1quantity.font = Game.Instance.getPrefabsList().RussianFont;
				text_pack2quantity.font = Game.Instance.getPrefabsList().RussianFont;
				text_pack3quantity.font = Game.Instance.getPrefabsList().RussianFont;
				text_pack4quantity.font = Game.Instance.getPrefabsList().RussianFont;
				text_pack1price.font = Game.Instance.getPrefabsList().RussianFont;
				text_pack2price.font = Game.Instance.getPrefabsList().RussianFont;
				text_pack3price.font = Game.Instance.getPrefabsList().RussianFont;
				text_pack4price.font = Game.Instance.getPrefabsList().RussianFont;
				text_unlockall.font = Game.Instance.getPrefabsList().RussianFont;
				text_removeads.font = Game.Instance.getPrefabsList().RussianFont;
				
				// Material assignment mirrors the font list above; a text added to one list needs
				// the same entry in the other.
				text_coins.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_price_jetpack.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_price_magnet.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_price_shoes.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_price_multiplier.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_price_upgrade_board.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;

				text_name_jetpack.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_name_magnet.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_name_shoes.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_name_multiplier.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_name_board.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_any_purchase.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_pack1quantity.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_pack2quantity.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_pack3quantity.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_pack4quantity.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_pack1price.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_pack2price.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_pack3price.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_pack4price.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_unlockall.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				text_removeads.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
				
			}
			else
			{
				//Fuentes
				text_coins.font = Game.Instance.getPrefabsList().NormalFont;
				text_price_jetpack.font = Game.Instance.getPrefabsList().NormalFont;
				text_price_magnet.font = Game.Instance.getPrefabsList().NormalFont;
				text_price_shoes.font = Game.Instance.getPrefabsList().NormalFont;
				text_price_multiplier.font = Game.Instance.getPrefabsList().NormalFont;
				text_price_upgrade_board.font = Game.Instance.getPrefabsList().NormalFont;

				text_name_jetpack.font = Game.Instance.getPrefabsList().NormalFont;
				text_name_magnet.font = Game.Instance.getPrefabsList().NormalFont;
				text_name_shoes.font = Game.Instance.getPrefabsList().NormalFont;
				text_name_multiplier.font = Game.Instance.getPrefabsList().NormalFont;
				text_name_board.font = Game.Instance.getPrefabsList().NormalFont;
				text_any_purchase.font = Game.Instance.getPrefabsList().NormalFont;
				text_pack1quantity.font = Game.Instance.getPrefabsList().NormalFont;
				text_pack2quantity.font = Game.Instance.getPrefabsList().NormalFont;
				text_pack3quantity.font = Game.Instance.getPrefabsList().NormalFont;
				text_pack4quantity.font = Game.Instance.getPrefabsList().NormalFont;
				text_pack1price.font = Game.Instance.getPrefabsList().NormalFont;
				text_pack2price.font = Game.Instance.getPrefabsList().NormalFont;
				text_pack3price.font = Game.Instance.getPrefabsList().NormalFont;
				text_pack4price.font = Game.Instance.getPrefabsList().NormalFont;
				text_unlockall.font = Game.Instance.getPrefabsList().NormalFont;
				text_removeads.font = Game.Instance.getPrefabsList().NormalFont;
				
				text_coins.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_price_jetpack.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_price_magnet.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_price_shoes.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_price_multiplier.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_price_upgrade_board.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;

				text_name_jetpack.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_name_magnet.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_name_shoes.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_name_multiplier.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_name_board.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_any_purchase.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_pack1quantity.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_pack2quantity.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_pack3quantity.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_pack4quantity.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_pack1price.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_pack2price.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_pack3price.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_pack4price.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_unlockall.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				text_removeads.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
				
			}
	}

	/// <summary>
	/// Public refresh of the coin balance, formatted for the current language, which also rechecks
	/// the free-coin buttons, since their availability is read at the same time.
	/// </summary>
	public void UpdateCoins()
	{
		text_coins.text = Configuration.Instance.GetPointLanguage((int) MyStore.Instance.FindCoin().Stock );
		checkFreecoinsButtons();
	}

	/// <summary>
	/// Shows each free-coin button only while BxAds reports that its offer is available.
	/// </summary>
	void checkFreecoinsButtons( )
	{
		btn_freecoins.SetActive( BxAds.GetInstance().IsGetCoinsAvailable() );
		btn_freecoinsVideo.SetActive( BxAds.GetInstance().IsRewardedAdAvailableToShow() );
	}

	#endregion
}
