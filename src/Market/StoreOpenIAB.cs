/*
 * Connects the game's store to the OpenIAB plugin. On Start it subscribes the purchase callbacks,
 * maps each IAP product for the Google store, and initializes OpenIAB with full verification and
 * the Android key. A successful purchase is consumed at once. OnDestroy removes the same handlers
 * and unbinds the service, so Start and OnDestroy must stay paired or handlers would pile up.
 */
using OnePF;
using System.Collections.Generic;
using UnityEngine;

namespace Market
{
    public class StoreOpenIAB : MonoBehaviour
    {
        //-------------Inspector properties-------------
        [SerializeField] private string m_marketKeyAndroid;
        [SerializeField] private string m_marketKeyIOS;

        //-------------Public Properties----------
        public virtual string marketKeyAndroid { get { return this.m_marketKeyAndroid; } set { this.m_marketKeyAndroid = value; } }
        public virtual string marketKeyIOS { get { return this.m_marketKeyIOS; } set { this.m_marketKeyIOS = value; } }

        //------------Monobehaviour functions-----------
        void Start()
        {
            OpenIABEventManager.purchaseSucceededEvent += IAP_PurchaseSucceded;
            OpenIABEventManager.purchaseFailedEvent += IAP_PurchaseFailed;

            // Only products whose IsIAP() is true are mapped, and the same IdIAP serves as both
            // the generic and the Google SKU.
            foreach (Product p in Store.Current.Products)
            {
                if (p.IsIAP())
                    OpenIAB.mapSku(p.IdIAP, OpenIAB_Android.STORE_GOOGLE, p.IdIAP);
            }

            Options options = new Options();
            options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
            options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
            options.checkInventory = false;
            options.storeKeys = new Dictionary<string, string>();
            // Only the Google store key is registered, and it is read through the virtual
            // property, so a subclass can override it.
            options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, marketKeyAndroid);

            OpenIAB.init(options);
        }

        protected virtual void OnDestroy()
        {
            OpenIABEventManager.purchaseSucceededEvent -= IAP_PurchaseSucceded;
            OpenIABEventManager.purchaseFailedEvent -= IAP_PurchaseFailed;

            OpenIAB.unbindService();
        }

        //------------IAP internal functions-------------
        public delegate void ProductRestored(Product product);

        protected virtual void IAP_PurchaseSucceded(Purchase obj)
        {
            // Consuming right after success treats every purchase as consumable, so the same
            // product can be bought again.
            OpenIAB.consumeProduct(obj);
        }

        protected virtual void IAP_PurchaseFailed(int codError, string error)
        {

        }

        protected virtual void QueryInventorySucceded(Inventory obj)
        {
            List<Purchase> purchases = obj.GetAllPurchases();

            // Consumes every purchase in the inventory in one pass, and an empty list does
            // nothing.
            foreach (Purchase p in purchases)
            {
                OpenIAB.consumeProduct(p);
            }
        }
    }
}
