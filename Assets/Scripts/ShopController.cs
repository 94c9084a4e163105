/*
 * Sells the packs from the static data through Unity IAP. InitStore keeps the packs, registers
 * each one's packageName as a consumable and starts initialization with this object as listener.
 * Only after OnInitialized hands over the controller can BuyItem start a purchase; until then
 * BuyItem shows a message instead. A bought product's id and receipt go to
 * ServerController.BuyPack, and the lookups filter the kept list by type or stockId.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

/// <summary>
/// The store's packs from the static data, bought through the billing service; a paid purchase is
/// credited by the server.
/// </summary>
public class ShopController : IStoreListener
{
    public static ShopController Instance = new ShopController();

    public const int GoldPack = 1;
    public const int CrystalPack = 2;

    private List<ProductVO> products = new List<ProductVO>();
    private IStoreController store;

    public void InitStore(ProductVO[] packs)
    {
        // Replaces the kept packs rather than adding to them; lookups made before this find
        // nothing and return null.
        products = new List<ProductVO>(packs);
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (ProductVO product in products)
        {
            builder.AddProduct(product.packageName, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public ProductVO GetGoldPackByIndex(int index)
    {
        return GetByIndex(GoldPack, index);
    }

    public ProductVO GetCrystalPackByIndex(int index)
    {
        return GetByIndex(CrystalPack, index);
    }

    // Null past the last pack of the type, as a row with one pack asks for a second.
    private ProductVO GetByIndex(int type, int index)
    {
        List<ProductVO> packs = products.FindAll(p => p.type == type);
        // The index counts packs of one type only: with packs gold, crystal, gold, gold index 1 is
        // the third pack and index 2 gives null.
        return index < packs.Count ? packs[index] : null;
    }

    public ProductVO GetActionItem(int stockId)
    {
        return products.Find(p => p.stockId == stockId);
    }

    public void BuyItem(string packageName)
    {
        if (store == null)
        {
            Interface.Instance.ShowMessageWindow(1, TextController.Instance.getText("Label_StoreUnavailable"));
            return;
        }
        store.InitiatePurchase(packageName);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        store = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        LogController.Log("Store init failed: " + error, LogController.LogType.Error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        ServerController.Instance.BuyPack(e.purchasedProduct.definition.id, e.purchasedProduct.receipt);
        // Complete is returned without waiting for the server's answer, so Unity IAP finishes the
        // transaction right away.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Interface.Instance.ShowMessageWindow(1, TextController.Instance.getText("Label_PurchaseFailed") + " (" + reason + ")");
    }
}
