/*
 * Wraps Unity IAP: the singleton registers each id in nonConsumablesIDs as a non-consumable
 * product and starts asynchronous store initialization, after which OnInitialized supplies the
 * controller used for purchases, prices and receipt checks. Each processed purchase is recorded in
 * WeldaNoIAPInventory and announced through onPurchaseSuccess, and failures go through
 * onPurchaseFailed. Restores go through the Apple extension and report owned products by their
 * receipts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace VALROREL
{
    public class WeldaNoUIAP_Layer : IStoreListener
    {

        public delegate void StringEvent(string itemId);
        public event StringEvent onPurchaseSuccess;
        public event StringEvent onPurchaseFailed;

        public static WeldaNoUIAP_Layer Instance {
            get
            {
                if (instance == null)
                {
                    instance = new WeldaNoUIAP_Layer();
                    instance.Setup();
                }
                return instance;
            }
        }


        private static WeldaNoUIAP_Layer instance;
        private IStoreController controller;
        private IExtensionProvider extensions;
        bool waitingPurchaseResult;

        /// <summary>
        /// Every id here is registered with the store, and only these ids are scanned for receipts;
        /// a product not listed is neither registered nor restored.
        /// </summary>
        private string[] nonConsumablesIDs = { "no_ads", "pack_starter", "airp_miragef1", "airp_f22_crimson", "airp_a10", "airp_f35", "airp_eurofighter", "airp_f16", "airp_sukhoi_t50", "airp_gripen_sweden", "airp_f16_indonesia", "airp_f16_iaf",
            "camp_advanced_edition"};


        private void Setup()
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            AddNonConsumables(builder);

            UnityPurchasing.Initialize(this, builder);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.controller = controller;
            this.extensions = extensions;
            CL.L("Store OnInitialized OK");
        }



        /// <summary>
        /// The controller is set only in OnInitialized, so this stays false until initialization
        /// succeeds and after OnInitializeFailed.
        /// </summary>
        public bool IsInitialized()
        {
            return controller != null;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            CL.E("Store OnInitializedFailed: " + error.ToString());
        }


        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            string itemID = i.definition.id;
            CL.E(String.Format("Store OnPurchaseFailed for item: {0} with error: {1} ", itemID, p.ToString()));

            if (onPurchaseFailed != null)
            {
                this.onPurchaseFailed(itemID);
            }
        }



        /// <summary>
        /// The restore result is ignored and receipts are scanned at once, without waiting for it;
        /// matches go into the inventory in memory but are not saved here.
        /// </summary>
        public void RecheckItems()
        {
            extensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
            {
            });
            RecheckByProductsReceipts();
        }

        public void RecheckItemsApple(System.Action<List<string>> onSucces, System.Action onFailed, System.Action onNothingToRestore)
        {
            extensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
            {
                if (result)
                {
                    this.OnRestoreTrans(onSucces, onNothingToRestore);
                }
                else
                {
                    if (onFailed != null)
                    {
                        onFailed();
                    }
                }
            });
        }

        /// <summary>
        /// Runs only after a successful restore; an empty list goes to onNothingToRestore and a
        /// non-empty one to onSucces, never both.
        /// </summary>
        void OnRestoreTrans(System.Action<List<string>> onSucces, System.Action onNothingToRestore)
        {
            List<string> itemList = new List<string>();
            this.RecheckByProductsReceipts(ref itemList);
            if (itemList.Count == 0)
            {
                if (onNothingToRestore != null)
                {
                    onNothingToRestore();
                }
                return;
            }
            
            if (onSucces != null)
            {
                onSucces(itemList);
            }
        }

        void RecheckByProductsReceipts()
        {
            
            for (int i = 0; i < nonConsumablesIDs.Length; i++)
            {
                Product product = controller.products.WithID(nonConsumablesIDs[i]);
                if ((product != null) && (product.hasReceipt))
                {
                    WeldaNoIAPInventory.Instance.ValidateItem(nonConsumablesIDs[i]);
                }
            }
        }
        /// <summary>
        /// Collects the localized titles, not the ids, of products that have a receipt, and adds
        /// nothing to the inventory; a null list returns with nothing collected.
        /// </summary>
        void RecheckByProductsReceipts(ref List<string> outItemList)
        {
            if (outItemList == null)
            {
                return;
            }

            for (int i = 0; i < nonConsumablesIDs.Length; i++)
            {
                Product product = controller.products.WithID(nonConsumablesIDs[i]);
                if ((product != null) && (product.hasReceipt))
                {
                    outItemList.Add(product.metadata.localizedTitle);
                }
            }
        }

        /// <summary>
        /// Without an initialized controller the purchase is not started and neither event fires.
        /// </summary>
        public void StartPurchase(string productId)
        {
            if (!IsInitialized())
            {
                CL.E("Store Not Initialized.");
                return;
            }
            waitingPurchaseResult = true;
            controller.InitiatePurchase(productId);
        }

        /// <summary>
        /// Records the item and fires onPurchaseSuccess, then saves only if StartPurchase set the
        /// waiting flag, so purchases processed without it stay in memory until a later Save.
        /// Returning Complete tells Unity IAP the transaction is finished.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            string itemID = args.purchasedProduct.definition.id;
            WeldaNoIAPInventory.Instance.ValidateItem(itemID);

            if (this.onPurchaseSuccess != null)
            {
                this.onPurchaseSuccess(itemID);
            }


            if (waitingPurchaseResult)
            {
                waitingPurchaseResult = false;
                WeldaNoIAPInventory.Instance.Save();
            }

            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Returns "Not Available" for an unknown id and "-----" on any exception, such as a null
        /// controller before initialization.
        /// </summary>
        public string GetProductPriceAsString(string productId)
        {
            try
            {
                Product product = controller.products.WithID(productId);
                if (product == null)
                {
                    CL.E("Product Not Available: " + productId);
                    return "Not Available";
                }
                return product.metadata.localizedPriceString;
            }
            catch (Exception e)
            {
                CL.E("Ge Product price as string Error: " + e);
                return "-----";
            }
        }

        /// <summary>
        /// Converts the decimal localized price to float; an unknown id or an exception gives 0.
        /// </summary>
        public float GetProductPrice(string productId)
        {
            try
            {
                Product product = controller.products.WithID(productId);
                if (product == null)
                {
                    CL.E("Product Not Available: " + productId);
                    return 0f;
                }
                else
                {
                    return (float)product.metadata.localizedPrice;
                }
            }
            catch (Exception e)
            {
                CL.E("Get Product Price Error: " + e);
                return 0;
            }
        }



        private void AddNonConsumables(ConfigurationBuilder builder)
        {
            for (int i = 0; i < nonConsumablesIDs.Length; i++)
            {
                builder.AddProduct(nonConsumablesIDs[i], ProductType.NonConsumable);
            }

        }
    }



}
