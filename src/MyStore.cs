/*
 * Runs the game's store as a single persistent instance. At start it registers the editor-assigned
 * products, characters, skins, boards, power-up upgrades and the coin currency, and loads their
 * saved values from local storage. Purchases go through coin-paid virtual transactions or OpenIAB
 * in-app purchases, and each change is written back with Save. SyncParse and SyncPPtoFB exchange
 * data with a Parse storage; when reading, the larger of the local and remote values wins.
 * Restoring in-app purchases subscribes to OpenIAB events for one restore and maps each restored
 * SKU back to a product.
 */
using Market;
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using OnePF;
using UnityEngine;

public class MyStore : Store
{
	[SerializeField]
	private Market.StoragePlayerPrefs storage;
	[SerializeField]
	private Market.StorageParse _storageParse;

	[SerializeField]
	private Market.Product[] _products;
	[SerializeField]
	private ProductCharacter[] _characters;
	[SerializeField]
	private ProductCharacterSkin[] _characterSkins;
	[SerializeField]
	private ProductBoard[] _boards;
	[SerializeField]
	private ProductPowerUpUpgrade[] _powerUpUpgrades;
	
	
	[SerializeField]
	private Market.Currency _coin;

	/// <summary>
	/// Set false when a Parse sync starts and true inside the read callback. SyncParseCoroutine
	/// polls it to know when to fire the caller's callback.
	/// </summary>
	private bool _syncParsefinished = false;
	public delegate void SyncParsedelegate();
	public delegate void TransactionsRestoredDelegate();
	/// <summary>
	/// Held only between restoreTransactions and a successful restore, then cleared so it runs at
	/// most once.
	/// </summary>
	private TransactionsRestoredDelegate _transactionsRestoredCallback;


	private static MyStore s_instance = null;   
	public static MyStore Instance{ get { return s_instance;} }

    /// <summary>
    /// The first instance becomes both the static instance and Store.Current, and it survives scene
    /// loads. Any later instance destroys its own GameObject, although base.Awake has already run
    /// for it.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        if(s_instance != null)
        {
            if(s_instance != this)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            Market.Store.Current = this;

            s_instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
	
	/// <summary>
	/// When a FacebookManager exists in the scene, its storage object is handed to the Parse
	/// storage before products are loaded.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		FacebookManager fb = FindObjectOfType<FacebookManager>();
		if(fb != null)
		{
			_storageParse.parse = fb.storage;
		}
		LoadProducts();	
	}
	
	/// <summary>
	/// Zeroes every registered product and currency, then persists the zeros.
	/// </summary>
	public void ResetStore()
	{
		foreach(Product prod in this.m_products)
		{
			prod.Quantity = 0;	
		}
		
		foreach(Currency curr in this.m_currencies)
		{
			curr.Stock = 0;	
		}
		
		Save();
	}

	/// <summary>
	/// Writes every registered product but only the _coin currency, then flushes the storage.
	/// </summary>
	public void Save()
	{
		string error = "";
		foreach(Product prod in this.m_products)
		{
			storage.SetProduct (prod.Id, prod.Serialize ());
		}
		storage.SetCurrency(_coin.Id, _coin.Serialize ());
		storage.Save (out error);
	}

	/// <summary>
	/// Pushes only owned products (quantity above zero), plus the coin, to the Parse storage.
	/// Nothing is read or saved locally here.
	/// </summary>
	public void SyncPPtoFB()
	{
		foreach(Product prod in this.m_products)
		{
			if(prod.Quantity > 0)
			{
				_storageParse.SetProduct (prod.Id, prod.Serialize ());
			}
		}
		
		_storageParse.SetCurrency(_coin.Id, _coin.Serialize ());
	}
	
	
	/// <summary>
	/// The coroutine starts before the read, so it is already polling when the asynchronous
	/// callback sets the finished flag.
	/// </summary>
	public void SyncParse(SyncParsedelegate callback)
	{
		_syncParsefinished = false;
		StartCoroutine(SyncParseCoroutine(callback));
		
		_storageParse.Read (delegate(Market.StorageParse sp, bool result) 
          {		
			Debug.Log("SyncParse()");
			foreach(Product prod in this.Products)
			{	
				Dictionary<string,string> keys = _storageParse.GetProduct(prod.Id, prod.Serialize());
				if (keys != null)
				{
					// Each remote value is first applied to a copy, so the live product changes
					// only when the remote quantity is larger. For example, local 3 with remote 5
					// adopts 5, while local 3 with remote 2 keeps 3.
					Product tmp = new Product(prod.Id, prod.IdIAP, prod.Name, prod.Description, prod.Quantity);
					tmp.Deserialize(keys);
					if(tmp.Quantity > prod.Quantity)
						prod.Deserialize(keys);
				}
			}
			foreach(Currency curr in this.Currencies)
			{	
				Dictionary<string,string> keys = _storageParse.GetCurrency(curr.Id, curr.Serialize());
				if (keys != null)
				{
					// Currencies follow the same rule: the remote stock replaces the local stock
					// only if it is higher.
					Currency tmp = new Currency(curr.Id, curr.Stock, curr.Name);
					tmp.Deserialize(keys);
					if(tmp.Stock > curr.Stock)
						curr.Deserialize(keys);
				}
			}
			
        	_syncParsefinished = true;
          });
		
	}
	
	
	/// <summary>
	/// Checks the flag every half second, so the callback fires up to about 0.5 s after the sync
	/// finishes. If the read never completes, it keeps waiting.
	/// </summary>
	private IEnumerator SyncParseCoroutine(SyncParsedelegate callback)
	{
		
		
		while(!_syncParsefinished)
		{
			yield return new WaitForSeconds(0.5f);	
		}
		
		if(callback != null)
			callback();
		
	}

	/// <summary>
	/// Storage is read once up front so every lookup sees loaded data. Each product's id is set
	/// from its enum value before registration and lookup, so saved data and the Buy methods key on
	/// enum names. A skin's id is the character type name and the skin type name joined with no
	/// separator.
	/// </summary>
	public void LoadProducts()
	{
		string error;
		storage.Read (out error);
		
		for(int i=0; i< _products.Length;i++)
		{
			AddProduct(_products[i]);
			_products[i].Deserialize(storage.GetProduct (_products[i].Id, _products[i].Serialize ()));
		}
		
		for(int i=0; i<_characters.Length; i++)
		{
			_characters[i].Id = _characters[i].CharacterType.ToString();
			AddProduct(_characters[i]);
			_characters[i].Deserialize(storage.GetProduct (_characters[i].Id, _characters[i].Serialize ()));
		}
		
		for(int i=0; i<_characterSkins.Length; i++)
		{
			_characterSkins[i].Id = _characterSkins[i].CharacterType.ToString() + _characterSkins[i].SkinType.ToString();
			AddProduct(_characterSkins[i]);
			_characterSkins[i].Deserialize(storage.GetProduct (_characterSkins[i].Id, _characterSkins[i].Serialize ()));
		}
		
		for(int i=0; i<_boards.Length; i++)
		{
			_boards[i].Id = _boards[i].BoardType.ToString();
			AddProduct(_boards[i]);
			_boards[i].Deserialize(storage.GetProduct (_boards[i].Id, _boards[i].Serialize ()));
		}
		
		for(int i=0; i<_powerUpUpgrades.Length; i++)
		{
			_powerUpUpgrades[i].Id = _powerUpUpgrades[i].PowerUpType.ToString();
			AddProduct(_powerUpUpgrades[i]);
			_powerUpUpgrades[i].Deserialize(storage.GetProduct (_powerUpUpgrades[i].Id, _powerUpUpgrades[i].Serialize ()));
		}
		
		AddCurrency(_coin);
		_coin.Deserialize(storage.GetCurrency (_coin.Id, _coin.Serialize ()));
		
	}
	
	/// <summary>
	/// Only the registered instance saves, so a duplicate destroyed in Awake never overwrites
	/// stored data.
	/// </summary>
	protected override void OnDestroy()
	{
		if (s_instance == this)
		{
			Save();	
		}
	}
	
	/// <summary>
	/// Looks the coin up by the id "coin" through Store.Current rather than using the _coin field,
	/// so it relies on the coin's id being "coin".
	/// </summary>
	public Currency FindCoin()
	{
		return Store.Current.FindCurrency ("coin");
	}
	
	
	public void BuyProduct(string pId, float pPrice, Market.TransactionHandler success ,  Market.TransactionHandler fail)
	{
		BuyProduct(pId, pPrice, 1, success, fail);
	}
	
	/// <summary>
	/// Builds a coin-paid TransactionVirtual for the given price and quantity, attaches the
	/// caller's handlers, calls Buy, then saves immediately; the Buy methods below follow the same
	/// pattern.
	/// </summary>
	public void BuyProduct(string pId, float pPrice, int pQuantity, Market.TransactionHandler success ,  Market.TransactionHandler fail)
	{
		TransactionVirtual transaction = new TransactionVirtual(pPrice, pQuantity, FindProduct(pId), FindCoin(), false);
		transaction.Success += success;
		transaction.Fail += fail;
		Buy (transaction);
		Save();
	}
	
	
	// characters
	
	public ProductCharacter FindProductCharacter(eCharacterType pType)
	{
		
		foreach(ProductCharacter item in _characters)
		{
			if(item.CharacterType == pType)
			{
				return item;	
			}
		}
		
		return null;	
		
		
		
	}
	
	public void BuyCharacter(eCharacterType pType, Market.TransactionHandler success ,  Market.TransactionHandler fail)
	{
		Product product = FindProduct(pType.ToString());
		// The product is found by the enum name, matching the id LoadProducts assigned, and the
		// character's own Price is charged.
		TransactionVirtual transaction = new TransactionVirtual(((ProductCharacter)product).Price, 1, product, FindCoin(), false);
		transaction.Success += success;
		transaction.Fail += fail;
		Buy (transaction);
		Save();
	}
	
	// skins
	
	public ProductCharacterSkin FindProductCharacterSkin(eCharacterType pType, eSkinType pSkinType)
	{
		foreach(ProductCharacterSkin item in _characterSkins)
		{
			if(item.CharacterType == pType && item.SkinType== pSkinType)
			{
				return item;	
			}
		}
		
		return null;	
		
		
		
	}
	
	public void BuyCharacterSkin(eCharacterType pType, eSkinType pSkinType, Market.TransactionHandler success ,  Market.TransactionHandler fail)
	{
		// The id is the character type name followed by the skin type name, the same concatenation
		// LoadProducts uses.
		Product product = FindProduct(pType.ToString()+ pSkinType.ToString());
		TransactionVirtual transaction = new TransactionVirtual(((ProductCharacterSkin)product).Price, 1, product, FindCoin(), false);
		transaction.Success += success;
		transaction.Fail += fail;
		Buy (transaction);
		Save();
	}
	
	
	// boards
	
	public ProductBoard FindProductBoard(eBoardType pType)
	{
		foreach(ProductBoard item in _boards)
		{
			if(item.BoardType == pType)
			{
				return item;	
			}
		}
		
		return null;	
		
	}
	
	public void BuyBoard(eBoardType pType, Market.TransactionHandler success ,  Market.TransactionHandler fail)
	{

		Product product = FindProduct(pType.ToString());
		TransactionVirtual transaction = new TransactionVirtual(((ProductBoard)product).Price, 1, product, FindCoin(), false);
		transaction.Success += success;
		transaction.Fail += fail;
		Buy (transaction);
		Save();
	}
	
	// power ups
	
	public ProductPowerUpUpgrade FindProductPowerUpUpgrade(ePowerUpType pType)
	{
		foreach(ProductPowerUpUpgrade item in _powerUpUpgrades)
		{
			if(item.PowerUpType == pType)
			{
				return item;	
			}
		}
		
		return null;	
		
	}
	
	public void BuyPowerUpUpgrade(ePowerUpType powerUp, Market.TransactionHandler success ,  Market.TransactionHandler fail)
	{
		Product product = FindProduct(powerUp.ToString());

		bool canBuy =true;
		if(product.Quantity >=5)
		{
			canBuy = false;
		}	

		if(canBuy)
		{

			// Price is indexed by the quantity already owned, so each level costs the next entry;
			// for example, owning 2 charges Price[2]. At a quantity of 5 or more, nothing happens
			// and neither handler is called.
			TransactionVirtual transaction = new TransactionVirtual(((ProductPowerUpUpgrade)product).Price[(int)product.Quantity], 1, product, FindCoin(), false);
			transaction.Success += success;
			transaction.Fail += fail;
			Buy (transaction);
			Save();

		}
	}
	
	
	public int getProductCount(string pId)
	{
		// Truncates the stored float quantity to an int.
		return (int)this.FindProduct(pId).Quantity;
		
	}
	
	public bool useProduct(string pId)
	{
		// Delegates to the base Take with an amount of one and returns Take's result.
		return this.Take(this.FindProduct(pId), 1);
	}
	
	public bool useProduct(string pId, int pCant)
	{
		return this.Take(this.FindProduct(pId), pCant);
	}
	
	public void buyUnlockAll(Market.TransactionHandler buySuccess)
	{
		Product product = FindProduct("unlockall");
		TransactionOpenIAB transaction = new TransactionOpenIAB(product, 1, true);
        // unlockAllSuccess is subscribed before the caller's handler, so the unlocks are applied
        // before the caller is notified.
        transaction.Success += unlockAllSuccess;
		transaction.Success += buySuccess;
        Buy(transaction);
		Save();
	}
	
	/// <summary>
	/// Grants remove-ads, one of each character, skin and board, and power-up level 5, which is the
	/// BuyPowerUpUpgrade cap. The transaction argument is not used, so the restore path can pass
	/// null.
	/// </summary>
	private void unlockAllSuccess(ITransaction transaction)
	{
		FindProduct("removeads").Quantity = 1;
		
		BxAds.GetInstance().OnPurchaseCompleted();
		
		foreach(ProductCharacter item in _characters)
		{
			item.Quantity = 1;
		}
		
		foreach(ProductCharacterSkin item in _characterSkins)
		{
			item.Quantity = 1;
		}
		
		foreach(ProductBoard item in _boards)
		{
			item.Quantity = 1;
		}
		
		foreach(ProductPowerUpUpgrade item in _powerUpUpgrades)
		{
			item.Quantity = 5;
		}
		
		Save();
	}
	
	public void BuyRemoveAds(Market.TransactionHandler success)
	{
		TransactionOpenIAB transaction = new TransactionOpenIAB(FindProduct("removeads"), 1, true);
        transaction.Success += RemoveAdsSuccess;
		transaction.Success += success;
        // No Save follows Buy here; saving happens in RemoveAdsSuccess.
        Buy(transaction);
	}
	
	/// <summary>
	/// Detaches itself after running, so a repeated Success on the same transaction does not run it
	/// again.
	/// </summary>
	private void RemoveAdsSuccess(ITransaction transaction)
	{
		if(BxAds.GetInstance()!=null)
		{
			BxAds.GetInstance().OnPurchaseCompleted();
		}
		Save();
		transaction.Success -= RemoveAdsSuccess;

	}
	
	public void BuyCoinsPack(int pPackNumber, Market.TransactionHandler success)
	{
		// The product id is "coinspack" followed by the number; for example, 3 gives "coinspack3",
		// which BuyCoinsPackSuccess maps to 250000 coins.
		Product p= FindProduct("coinspack"+pPackNumber);
		TransactionOpenIAB transaction = new TransactionOpenIAB(p, 1, false);
        transaction.Success += BuyCoinsPackSuccess;
		transaction.Success += success;
        Buy(transaction);
	}
	
	/// <summary>
	/// Any coin pack purchase also grants remove-ads. Ids outside coinspack1 to coinspack4 add no
	/// coins but still save.
	/// </summary>
	private void BuyCoinsPackSuccess(ITransaction transaction)
	{
		FindProduct("removeads").Quantity = 1;
		
		if(transaction.Product.Id == "coinspack1")
		{
			FindCoin().Stock += 50000;
		}
		else if(transaction.Product.Id == "coinspack2")
		{
			FindCoin().Stock += 125000;
		}
		else if(transaction.Product.Id == "coinspack3")
		{
			FindCoin().Stock += 250000;
		}
		else if(transaction.Product.Id == "coinspack4")
		{
			FindCoin().Stock += 500000;
		}
		
		if(BxAds.GetInstance()!=null)
		{
			BxAds.GetInstance().OnPurchaseCompleted();
		}
		Save();
		transaction.Success -= BuyCoinsPackSuccess;
	}
	
    /// <summary>
    /// Returns the first registered product whose store SKU equals id, or null if none matches.
    /// </summary>
    public virtual Product FindProductIAP(string id)
    {
        foreach (Product product in m_products)
        {
            if (product.IdIAP == id)
            {
                return product;
            }
        }

        return null;
    }
	//--------------------------//
    //-------Restore-Logic------//
    //--------------------------//
	public void restoreTransactions(TransactionsRestoredDelegate callback)
	{
		// The three handlers stay subscribed until a success or failure event removes them.
		// Calling this again before then subscribes them a second time.
		_transactionsRestoredCallback = callback;
		OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
        OpenIABEventManager.restoreSucceededEvent += OnRestoreSucceeded;
        OpenIABEventManager.restoreFailedEvent += OnRestoreFailed;
        OpenIAB.restoreTransactions();
	}
	
	 /// <summary>
	 /// A restored SKU marks its product owned, and "unlockall" first runs the full unlock. Nothing
	 /// is saved here, so the restored state persists at the next Save or on destroy.
	 /// </summary>
	 private void OnTransactionRestored(string sku)
	{
		Product p = FindProductIAP(sku);
		
		if(p != null)
		{
			if(p.Id == "unlockall")
			{
				unlockAllSuccess(null);
			}
			
			p.Quantity = 1;
			
			BxAds.GetInstance().OnPurchaseCompleted();
		}
		
		
        Debug.Log("Transaction restored: " + sku);
	}
	
	/// <summary>
	/// Runs the stored callback once, clears it, then unsubscribes all three handlers.
	/// </summary>
	private void OnRestoreSucceeded()
	{
		Debug.Log("Transactions restored successfully");
        if (_transactionsRestoredCallback != null)
        {
            _transactionsRestoredCallback();
            _transactionsRestoredCallback = null;
        }
        OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
        OpenIABEventManager.restoreFailedEvent -= OnRestoreFailed;
        OpenIABEventManager.restoreSucceededEvent-= OnRestoreSucceeded;
	}
	
		/// <summary>
		/// Only logs and unsubscribes; the callback is not invoked and stays stored until the next
		/// restore replaces it.
		/// </summary>
		private void OnRestoreFailed(string error)
	{
		Debug.Log("Transaction restore failed: " + error);
		
		OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
        OpenIABEventManager.restoreFailedEvent -= OnRestoreFailed;
        OpenIABEventManager.restoreSucceededEvent-= OnRestoreSucceeded;
	}
	
	/// <summary>
	/// Marks character5 owned without any coin transaction, then saves.
	/// </summary>
	public void GiveFacebookCharacter()
	{
		FindProductCharacter(eCharacterType.character5).Quantity = 1;
		Save();
	}
}
