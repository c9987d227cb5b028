// Stand-in for Unity IAP (UnityEngine.Purchasing), a plain billing stand-in written for this project.
// The store initialises at once with the products added. Every purchase is answered unpaid
// (OnPurchaseFailed with PaymentDeclined), unless a test has set StoreStandIn.approvePurchases.
// Each purchase attempt prints one line with the prefix "[store] ".
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
  /// <summary>The stand-in's settings, set by the host program and by tests, never by the game.</summary>
  public static class StoreStandIn
  {
    /// <summary>Price text per product id, set by the host program; a product without one shows "".</summary>
    public static Dictionary<string, string> prices = new Dictionary<string, string>();

    /// <summary>Tests only: when true, purchases are paid. Nothing in src/ or example/ sets it.</summary>
    public static bool approvePurchases;
  }

  public enum ProductType { Consumable, NonConsumable }

  public enum PurchaseProcessingResult { Complete }

  public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

  public enum InitializationFailureReason { PurchasingUnavailable }

  public interface IPurchasingModule { }

  public interface IExtensionProvider { }

  public interface IStoreController
  {
    ProductCollection products { get; }
    void InitiatePurchase(Product product);
  }

  public interface IStoreListener
  {
    void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    void OnInitializeFailed(InitializationFailureReason error);
    PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
  }

  public class ProductDefinition
  {
    public string id { get; }
    public string storeSpecificId { get; }
    public ProductType type { get; }

    public ProductDefinition(string id, ProductType type)
    {
      this.id = id;
      storeSpecificId = id;
      this.type = type;
    }
  }

  public class ProductMetadata
  {
    private readonly string productId;

    internal ProductMetadata(string productId) { this.productId = productId; }

    /// <summary>Read at the time of asking from StoreStandIn.prices.</summary>
    public string localizedPriceString =>
      StoreStandIn.prices.TryGetValue(productId, out string price) && price != null ? price : "";
  }

  public class Product
  {
    public ProductDefinition definition { get; }
    public ProductMetadata metadata { get; }
    public string receipt { get; internal set; }
    public bool hasReceipt => receipt != null;
    public bool availableToPurchase => true;

    internal Product(string id, ProductType type)
    {
      definition = new ProductDefinition(id, type);
      metadata = new ProductMetadata(id);
    }
  }

  public class ProductCollection
  {
    private readonly List<Product> list = new List<Product>();

    internal ProductCollection(IEnumerable<Product> products) { list.AddRange(products); }

    public Product WithID(string id) => list.Find(p => p.definition.id == id);
  }

  public class PurchaseEventArgs
  {
    public Product purchasedProduct { get; }

    public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
  }

  public class StandardPurchasingModule : IPurchasingModule
  {
    private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

    public static StandardPurchasingModule Instance() => instance;
  }

  public class ConfigurationBuilder
  {
    internal readonly List<Product> products = new List<Product>();

    public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

    public ConfigurationBuilder AddProduct(string id, ProductType type)
    {
      products.RemoveAll(p => p.definition.id == id);
      products.Add(new Product(id, type));
      return this;
    }
  }

  public static class UnityPurchasing
  {
    /// <summary>Initialises at once: the listener gets a controller holding the products added.</summary>
    public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
    {
      var store = new StandInStore(listener, builder.products);
      listener.OnInitialized(store, store);
    }

    private class StandInStore : IStoreController, IExtensionProvider
    {
      private readonly IStoreListener listener;

      public ProductCollection products { get; }

      public StandInStore(IStoreListener listener, List<Product> list)
      {
        this.listener = listener;
        products = new ProductCollection(list);
      }

      public void InitiatePurchase(Product product)
      {
        if (product == null || products.WithID(product.definition.id) != product) {
          Console.WriteLine("[store] purchase " + (product == null ? "(none)" : product.definition.id) + " unavailable");
          listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
          return;
        }

        if (!StoreStandIn.approvePurchases) {
          Console.WriteLine("[store] purchase " + product.definition.id + " unpaid");
          listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
          return;
        }

        Console.WriteLine("[store] purchase " + product.definition.id + " paid");
        product.receipt = "stand-in receipt " + Guid.NewGuid().ToString("N");
        listener.ProcessPurchase(new PurchaseEventArgs(product));
        // A consumable is used up; a non-consumable keeps its receipt.
        if (product.definition.type == ProductType.Consumable) {
          product.receipt = null;
        }
      }
    }
  }
}
