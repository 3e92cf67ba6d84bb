// Stand-in for Stan's Assets IOS Native StoreKit (SA.IOSNative.StoreKit) and IOSNativePopUpManager, written from the game's callers (not the vendor's code).
using System;
using System.Collections.Generic;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

namespace SA.IOSNative.StoreKit
{
    /// <summary>There is no App Store here: LoadStore fails (no products) and every purchase fails, unless a test
    /// has called SucceedNextPurchase() just before; an id never added with AddProductId fails as not for sale.
    /// Events are raised one frame after the call.</summary>
    public class PaymentManager : Singleton<PaymentManager>
    {
        public static event Action<Result> OnStoreKitInitComplete;
        public static event Action<PurchaseResult> OnTransactionComplete;

        static bool succeedNextPurchase;

        /// <summary>Test hook: the next BuyProduct (only that one) completes as Purchased.</summary>
        public static void SucceedNextPurchase() { succeedNextPurchase = true; }

        internal static void ResetStandIn()
        {
            OnStoreKitInitComplete = null;
            OnTransactionComplete = null;
            succeedNextPurchase = false;
            IOSNativePopUpManager.lastMessage = null;
        }

        public readonly List<string> ProductIds = new List<string>();
        public List<Product> Products { get; } = new List<Product>();

        public void AddProductId(string productId)
        {
            if (!ProductIds.Contains(productId)) ProductIds.Add(productId);
        }

        public void LoadStore(bool forceLoad = false)
        {
            // Always reports failure and ignores forceLoad; the real plugin requests product
            // details from the App Store.
            Later(() => OnStoreKitInitComplete?.Invoke(new Result(new Error(0, "Cannot connect to iTunes Store"))));
        }

        public void BuyProduct(string productId)
        {
            bool paid = succeedNextPurchase;
            succeedNextPurchase = false;
            var result = !ProductIds.Contains(productId)
                ? new PurchaseResult(productId, PurchaseState.Failed, new Error(5, "Product not available"))
                : paid
                ? new PurchaseResult(productId, PurchaseState.Purchased, null)
                : new PurchaseResult(productId, PurchaseState.Failed, new Error(2, "Payment cancelled"));
            Later(() => OnTransactionComplete?.Invoke(result));
        }
    }

    public class Product
    {
    }

    public enum PurchaseState
    {
        Purchased,
        Restored,
        Deferred,
        Failed
    }

    public class PurchaseResult : Result
    {
        public PurchaseResult(string productIdentifier, PurchaseState state, Error error) : base(error)
        {
            ProductIdentifier = productIdentifier;
            State = state;
        }

        public string ProductIdentifier { get; }
        public PurchaseState State { get; }
    }
}

/// <summary>Native iOS alert: nothing to show here, it is logged and kept as the last alert shown.</summary>
public static class IOSNativePopUpManager
{
    /// <summary>Title and message of the last alert shown (null before any).</summary>
    public static string[] lastMessage;

    public static void showMessage(string title, string message)
    {
        lastMessage = new[] { title, message };
        Debug.Log("[iOS alert] " + title + ": " + message);
    }
}
