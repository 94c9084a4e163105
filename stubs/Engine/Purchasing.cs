// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service: every purchase fails as
// unpaid (PaymentDeclined) unless a test's own call sets UnityPurchasing.TestSetPaid(true). The
// store's callbacks arrive at the start of the next frame, as a store's do.
using System.Collections.Generic;

namespace UnityEngine.Purchasing;

public enum ProductType
{
    Consumable,
    NonConsumable,
    Subscription
}

public enum PurchaseFailureReason
{
    PurchasingUnavailable,
    ExistingPurchasePending,
    ProductUnavailable,
    SignatureInvalid,
    UserCancelled,
    PaymentDeclined,
    DuplicateTransaction,
    Unknown
}

public enum PurchaseProcessingResult
{
    Complete,
    Pending
}

public enum InitializationFailureReason
{
    PurchasingUnavailable,
    NoProductsAvailable,
    AppNotKnown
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
    Product[] products { get; }
    void InitiatePurchase(string productId);
    void ConfirmPendingPurchase(Product product);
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
    public ProductDefinition(string id, ProductType type)
    {
        this.id = id;
        this.type = type;
    }

    public string id { get; }
    public ProductType type { get; }
}

public class Product
{
    internal Product(ProductDefinition definition)
    {
        this.definition = definition;
    }

    public ProductDefinition definition { get; }
    public string transactionID { get; internal set; }
    public string receipt { get; internal set; }
    public bool hasReceipt => receipt is not null;
}

public class PurchaseEventArgs
{
    internal PurchaseEventArgs(Product product)
    {
        purchasedProduct = product;
    }

    public Product purchasedProduct { get; }
}

public class ConfigurationBuilder
{
    internal readonly List<Product> products = new();

    public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

    public ConfigurationBuilder AddProduct(string id, ProductType type)
    {
        products.Add(new Product(new ProductDefinition(id, type)));
        return this;
    }
}

public static class UnityPurchasing
{
    private static bool paid;
    private static int transactions;

    /// <summary>The test switch: true makes purchases go through as paid; false (the default, and after EngineHost.Reset) declines them.</summary>
    public static void TestSetPaid(bool isPaid) => paid = isPaid;

    public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
    {
        var store = new Store(listener, builder.products.ToArray());
        Engine.Post(() =>
        {
            if (store.products.Length == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); else listener.OnInitialized(store, store);
        });
    }

    private sealed class Store : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener listener;

        public Store(IStoreListener listener, Product[] products)
        {
            this.listener = listener;
            this.products = products;
        }

        public Product[] products { get; }

        public void InitiatePurchase(string productId)
        {
            // Unpaid comes first: every purchase fails as unpaid, whatever the product.
            Product p = System.Array.Find(products, x => x.definition.id == productId) ?? new Product(new ProductDefinition(productId, ProductType.Consumable));
            if (!paid)
            {
                Engine.Post(() => listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined));
            }
            else if (!System.Array.Exists(products, x => x.definition.id == productId))
            {
                Engine.Post(() => listener.OnPurchaseFailed(p, PurchaseFailureReason.ProductUnavailable));
            }
            else
            {
                p.transactionID = "standin-" + ++transactions;
                p.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + p.transactionID + "\",\"Payload\":\"" + productId + "\"}";
                Engine.Post(() => listener.ProcessPurchase(new PurchaseEventArgs(p)));
            }
        }

        public void ConfirmPendingPurchase(Product product)
        {
        }
    }
}
