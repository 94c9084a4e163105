// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service: every purchase fails as
// unpaid (PaymentDeclined). The store's callbacks arrive at the start of the next frame, as a
// store's do.
using System.Collections.Generic;

namespace UnityEngine.Purchasing;

public enum ProductType
{
    Consumable
}

public enum PurchaseFailureReason
{
    PaymentDeclined = 5
}

public enum PurchaseProcessingResult
{
    Complete
}

public enum InitializationFailureReason
{
    NoProductsAvailable = 1
}

public interface IStoreListener
{
    void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    void OnInitializeFailed(InitializationFailureReason error);
    PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
}

public interface IStoreController
{
    void InitiatePurchase(string productId);
}

public interface IExtensionProvider
{
}

public interface IPurchasingModule
{
}

public sealed class StandardPurchasingModule : IPurchasingModule
{
    public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
}

public class ProductDefinition
{
    internal ProductDefinition(string id) => this.id = id;

    public string id { get; }
}

public class Product
{
    internal Product(string id) => definition = new ProductDefinition(id);

    public ProductDefinition definition { get; }
    public string receipt { get; }
}

public class PurchaseEventArgs
{
    public Product purchasedProduct { get; }
}

public class ConfigurationBuilder
{
    internal readonly List<Product> products = new();

    /// <summary>
    /// Both module arguments are ignored and every call gives a new, empty builder; in Unity IAP
    /// the module decides which store the configuration is built for.
    /// </summary>
    public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

    /// <summary>
    /// The product type is dropped here, while Unity IAP keeps it in the product's definition.
    /// </summary>
    public ConfigurationBuilder AddProduct(string id, ProductType type)
    {
        products.Add(new Product(id));
        return this;
    }
}

public static class UnityPurchasing
{
    public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
    {
        var store = new Store(listener, builder.products.ToArray());
        Engine.posted.Add(() =>
        {
            if (store.products.Length == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); else listener.OnInitialized(store, store);
        });
    }

    private sealed class Store : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener listener;
        internal readonly Product[] products;

        public Store(IStoreListener listener, Product[] products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(string productId)
        {
            Product p = System.Array.Find(products, x => x.definition.id == productId) ?? new Product(productId);
            Engine.posted.Add(() => listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined));
        }
    }
}
