using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityGameFramework.Runtime;

namespace Restaurant
{
    public class PurchaserComponent : GameFrameworkComponent, IStoreListener
    {
        private static IStoreController m_StoreController;
        private static IExtensionProvider m_StoreExtensionProvider;
        private PurchaserRequest m_PurchaserRequest;
       public void Init()
        {
            if (m_StoreController==null)
            {
                InitializePurchasing();
            }
        }
        public  GameFramework.DataTable.IDataTable<DRPurchaser> PurchasersTable
        {
            get { return GameEntry.DataTable.GetDataTable<DRPurchaser>(); }
        }

        public DRPurchaser GetPurchaser(int id)
        {
            foreach (var data in PurchasersTable)
            {
                if (data.Id==id)
                {
                    return data;
                }
            }

            return null;
        }
        public void InitializePurchasing()
        {
            if (IsInitialized())
            {
                return;
            }
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var record in PurchasersTable.GetAllDataRows())
            {
                builder.AddProduct(record.appleProductId, ProductType.Consumable);
            }
            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        private string getProductId(DRPurchaser purchaser)
        {
            return purchaser.appleProductId;
        }
        public void BuyProduct(int purchaserId, Action<PurchaserResult> callback)
        {
            var purchaser = PurchasersTable.GetDataRow(purchaserId);
            var goodsEntry = getProductId(purchaser);
            m_PurchaserRequest = new PurchaserRequest { productId = purchaserId, callback = callback };
            StartCoroutine(BuyProductID(goodsEntry));
        }

        IEnumerator BuyProductID(string productId)
        {
            // Wait until Purchasing has been initialized ...
            int waitInitTimes = 0;
            while (!IsInitialized())
            {
                yield return new WaitForSeconds(1);
                if (waitInitTimes++ > 10)
                {
                    Debug.Log("BuyProductID FAIL. Not initialized.");
                    PurchaserResult result = new PurchaserResult().SetError("Not initialized");
                    DoCallback(result);
                    yield break;
                }
            }

            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                var errMsg = "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase";
                Debug.Log(errMsg);
                PurchaserResult result = new PurchaserResult().SetError(errMsg);
                DoCallback(result);
            }
        }

        private void DoCallback(PurchaserResult rst)
        {
            if (m_PurchaserRequest != null)
            {
                rst.SetProductId(m_PurchaserRequest.productId);
                m_PurchaserRequest.callback?.Invoke(rst);
            }
            m_PurchaserRequest = null;
        }

        // ///  恢复历史购买:  非消耗性项目、自动续订订阅
        // Restore purchases previously made by this customer. Some platforms automatically restore purchases. Apple currently requires explicit purchase restoration for IAP.
        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // ... begin restoring purchases
                Debug.Log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) =>
                {
                    // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                    // no purchases are available to be restored.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

                });
            }
            else
            {
                // We are not running on an Apple device. No work is necessary to restore purchases.
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }




        // --- IStoreListener

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            Debug.Log("OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }


        IEnumerator ValidReceipt(string receiptData)
        {
            string url = "https://sandbox.itunes.apple.com/verifyReceipt";
            JObject iapPostData = new JObject(
                new JProperty("receipt-data", receiptData)
            );
            var buf = System.Text.Encoding.UTF8.GetBytes(iapPostData.ToString());
            WebRequest webReq = WebRequest.Create(url);
            webReq.Method = "POST";
            webReq.ContentType = "application/json";
            webReq.ContentLength = buf.Length;
            using (Stream myReqStream = webReq.GetRequestStream())
            {
                myReqStream.Write(buf, 0, buf.Length);
                myReqStream.Flush();
            }

            Task<WebResponse> resp = webReq.GetResponseAsync();

            while (!resp.IsCompleted)
            {
                yield return null;
            }
        }

        IEnumerator ValidReceipt1(string receiptData)
        {
            string url = "https://sandbox.itunes.apple.com/verifyReceipt";
            JObject jsonObject = new JObject(
                new JProperty("receipt-data", receiptData)
            );
            var postData = System.Text.Encoding.UTF8.GetBytes(jsonObject.ToString());
            var header = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "content-type", "application/json" }
                };
            WWW www = new WWW(url, postData, header);
            yield return www;
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            Debug.Log("ProcessPurchase:" + args.purchasedProduct.definition.id + " " + args.purchasedProduct.receipt);
            DoCallback(new PurchaserResult(args));
            return PurchaseProcessingResult.Complete;
        }
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
            PurchaserResult result = new PurchaserResult();
            DoCallback(result.SetError(failureReason.ToString()));
        }

        private class PurchaserRequest
        {
            public int productId;
            public System.Action<PurchaserResult> callback;
        }

        public struct PurchaserResult
        {
            public int productId { get; private set; }
            public bool success { get; private set; }

            public string errMsg { get; private set; }

            internal PurchaserResult(PurchaseEventArgs args)
            {
                success = true;
                errMsg = "";
                productId = -1;
            }

            internal PurchaserResult SetProductId(int id)
            {
                this.productId = id;
                return this;
            }
            internal PurchaserResult SetError(string msg)
            {
                this.success = false;
                this.errMsg = msg;
                return this;
            }
        }
    }
}
