/*
 * Supplies coins. Init picks the regular or the test coin prefab from configuration and destroys
 * every existing object tagged as a coin. getCoin instantiates a new active coin under this object
 * on each call, and returning a coin destroys it.
 */
using UnityEngine;

public class CoinPool : MonoBehaviour 
{
		[SerializeField]
		private int 	_quantity;
		private GameObject coinPrefab;

		private Transform 	_coinsParent;
		
		void Start () 
		{
				this.Init ();
		}
		
		void Update () 
		{
				
		}
		
		public void Init()
		{
				// Needs an ObjectSpawner on the same GameObject.
				this._coinsParent = this.GetComponent<ObjectSpawner>().Coins.transform;

				if(Configuration.Instance.UseCoinsTest)
					this.coinPrefab 	= Game.Instance.getPrefabsList().getCoinTest();
				else
					this.coinPrefab 	= Game.Instance.getPrefabsList().getCoin();

				GameObject[] coinsOld = GameObject.FindGameObjectsWithTag("PowerUpCoin");
				for(int i = 0; i < coinsOld.Length; i++)
				{
						Destroy(coinsOld[i]);
				}
		}
		
		private CoinController createCoin()
		{
				// The coin is spawned 100 units up and switched off, so it does nothing until
				// getCoin turns it on.
				CoinController newCC = ((GameObject)GameObject.Instantiate(this.coinPrefab, Vector3.zero + Vector3.up * 100.0f, Quaternion.identity)).GetComponent<CoinController>();
				newCC.Active = false;
				newCC.transform.parent = transform;
				return newCC;
		}
		
		public GameObject getCoin()
		{
				bool availableCoin = true;
				GameObject coin = null;

				if(availableCoin)
				{
						// Each call creates a new coin; no earlier coin is reused.
						CoinController cc = this.createCoin ();
						cc.Active = true;
						cc.gameObject.SetActive(true);
						
						coin = cc.gameObject;
				}

				return coin;
		}

		public void deActivateCoin(GameObject coin)
		{
				Destroy(coin);
		}
}
