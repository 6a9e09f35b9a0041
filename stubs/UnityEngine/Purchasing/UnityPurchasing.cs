// Stand-in for Unity IAP's store (UnityEngine.Purchasing): UnityPurchasing.Initialize, the
// listener and controller interfaces, and the extensions InappController asks for. There is no
// store: Initialize answers the listener's OnInitialized at once with the builder's products;
// every purchase is declined (OnPurchaseFailed with PaymentDeclined, nothing paid) and no
// product has a receipt. Only a test's call to UnityPurchasing.ApprovePurchase delivers a
// purchase (ProcessPurchase). A test may set another answer to a purchase with SetPurchaseAnswer
// (another failure reason, or the purchase left open for its ApprovePurchase). Host.onReset
// forgets the store and puts the answer back to PaymentDeclined.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);

        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    public static class UnityPurchasing
    {
        private static StoreController _controller;
        private static PurchaseFailureReason? _purchaseAnswer = PurchaseFailureReason.PaymentDeclined;

        static UnityPurchasing()
        {
            Host.onReset += () =>
            {
                _controller = null;
                _purchaseAnswer = PurchaseFailureReason.PaymentDeclined;
            };
        }

        // Test hook: how the store answers every purchase from now on: a failure with this reason,
        // or (null) nothing, the purchase left open until the test's ApprovePurchase.
        public static void SetPurchaseAnswer(PurchaseFailureReason? answer)
        {
            _purchaseAnswer = answer;
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new List<Product>();
            foreach (ProductDefinition definition in builder.productList)
            {
                products.Add(new Product(definition, new ProductMetadata("$0.01", "USD", 0.01m)));
            }
            _controller = new StoreController(listener, new ProductCollection(products));
            Debug.Log("Purchasing: initialized with " + products.Count + " products (no store: purchases are declined)");
            listener.OnInitialized(_controller, new ExtensionProvider());
        }

        // Test hook: the store approves a purchase of this product (its full id): it gets a receipt
        // and the listener's ProcessPurchase is called. False if billing is not initialised or the
        // product is unknown.
        public static bool ApprovePurchase(string productId)
        {
            if (_controller == null)
            {
                return false;
            }
            Product product = _controller.products.WithID(productId);
            if (product == null)
            {
                return false;
            }
            product.transactionID = "test-" + Guid.NewGuid().ToString("N");
            product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"approved by a test\"}";
            _controller.listener.ProcessPurchase(new PurchaseEventArgs(product));
            return true;
        }

        private sealed class StoreController : IStoreController
        {
            internal readonly IStoreListener listener;

            internal StoreController(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                if (_purchaseAnswer == null)
                {
                    Debug.Log("Purchasing: purchase of " + product.definition.id + " waits for the test's approval");
                    return;
                }
                Debug.Log("Purchasing: purchase of " + (product != null ? product.definition.id : "null") + " declined (no store)");
                listener.OnPurchaseFailed(product, _purchaseAnswer.Value);
            }
        }

        private sealed class ExtensionProvider : IExtensionProvider
        {
            private readonly AppleExtensions _apple = new AppleExtensions();

            public T GetExtension<T>() where T : IStoreExtension
            {
                if (_apple is T extension)
                {
                    return extension;
                }
                return default(T);
            }
        }

        private sealed class AppleExtensions : IAppleExtensions
        {
            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("Purchasing: RestoreTransactions failed (no store)");
                if (callback != null)
                {
                    callback(false);
                }
            }

            public void RegisterPurchaseDeferredListener(Action<Product> callback)
            {
            }
        }
    }
}
