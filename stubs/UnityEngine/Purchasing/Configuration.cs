// Stand-in for Unity IAP's configuration (UnityEngine.Purchasing): StandardPurchasingModule,
// ConfigurationBuilder with its products, the store ids (IDs, AppleAppStore, GooglePlay) and
// the store configuration interfaces InappController sets.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule
    {
    }

    public interface IStoreConfiguration
    {
    }

    public interface IMicrosoftConfiguration : IStoreConfiguration
    {
        bool useMockBillingSystem { get; set; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule _instance;

        private StandardPurchasingModule()
        {
        }

        public FakeStoreUIMode useFakeStoreUIMode { get; set; }

        public AndroidStore androidStore { get { return AndroidStore.GooglePlay; } }

        public static StandardPurchasingModule Instance()
        {
            if (_instance == null)
            {
                _instance = new StandardPurchasingModule();
            }
            return _instance;
        }
    }

    public class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    // A product's id in each store.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> _storeIds = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                _storeIds[store] = id;
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return _storeIds.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> _products = new List<ProductDefinition>();
        private readonly MicrosoftConfiguration _microsoft = new MicrosoftConfiguration();

        private ConfigurationBuilder()
        {
        }

        internal IEnumerable<ProductDefinition> productList { get { return _products; } }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            if (_microsoft is T configuration)
            {
                return configuration;
            }
            return default(T);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            _products.RemoveAll(p => p.id == id);
            _products.Add(new ProductDefinition(id));
            return this;
        }

        private sealed class MicrosoftConfiguration : IMicrosoftConfiguration
        {
            public bool useMockBillingSystem { get; set; }
        }
    }
}
