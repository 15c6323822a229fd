/*
 * Stands in for Unity IAP (UnityEngine.Purchasing). The store initializes with the products it is
 * given and, a second of game time after its purchase dialog opens, answers every purchase unpaid
 * (OnPurchaseFailed, UserCancelled); no money changes hands and no receipt is made. Only tests may
 * switch it to paid, through StandardPurchasingModule.AnswerPaid.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        UserCancelled
    }

    // The stand-in store never fails to initialize.
    public enum InitializationFailureReason
    {
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule
    {
        /// <summary>
        /// False: every purchase is answered unpaid. Only tests set this, to check the paid path;
        /// Engine.Reset sets it back to false.
        /// </summary>
        public static bool AnswerPaid { get; set; }

        static StandardPurchasingModule()
        {
            Engine.Resetting += () => AnswerPaid = false;
        }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; }

        public string storeSpecificId { get; }

        internal ProductDefinition(string id)
        {
            this.id = id;
            storeSpecificId = id;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }

        public bool availableToPurchase => true;

        // No receipt is ever made.
        public string receipt => null;

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> m_Products = new List<Product>();

        internal ProductCollection(List<ProductDefinition> definitions)
        {
            foreach (var definition in definitions)
            {
                m_Products.Add(new Product(definition));
            }
        }

        public Product WithID(string id)
        {
            return m_Products.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, new ProductCollection(builder.products));
            listener.OnInitialized(store, store);
        }

        private class Store : IStoreController, IExtensionProvider
        {
            private const float PurchaseDialogSeconds = 1f;

            private readonly IStoreListener m_Listener;

            public ProductCollection products { get; }

            public Store(IStoreListener listener, ProductCollection products)
            {
                m_Listener = listener;
                this.products = products;
            }

            // The store answers after its purchase dialog, never within the call.
            public void InitiatePurchase(Product product)
            {
                Engine.After(PurchaseDialogSeconds, () =>
                {
                    if (StandardPurchasingModule.AnswerPaid)
                    {
                        m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
                    }
                    else
                    {
                        m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                    }
                });
            }

            // This store has no platform extensions.
            public T GetExtension<T>()
            {
                return default;
            }
        }
    }
}
