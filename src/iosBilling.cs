/*
 * Connects the game to StoreKit through the PaymentManager singleton and turns completed
 * transactions into in-game rewards. Start subscribes to the init and transaction events,
 * registers product IDs and loads the store; the init handler records success in isSuccess. Each
 * transaction result is routed by its state: purchases go to UnlockProducts, restores go to
 * RestoreProducts, and failures go to a popup. Product IDs are the SKU member names, so the same
 * ToString value links registration, the BuyProduct calls from the buttons and the checks in the
 * unlock methods.
 */
using System;
using UnityEngine;
using SA.IOSNative.StoreKit;
using SA.Common.Models;

public class iosBilling : MonoBehaviour {
    /// <summary>
    /// Member names serve as the store product identifiers, so renaming a member changes the ID
    /// that is sent to the store and matched from it.
    /// </summary>
    public enum SKU {
        coins200h,
        coins400kh,
        funnypackh,
        premiumpackh,
        startuppackh,
        totalpackh,
        aims50h,
        aims200h,
        aims500h,
        aimsunlimh,
        fortune10h,
        fortune30h,
        avatar_01
    }

    /// <summary>
    /// Static so other code can read it; it is set true only by a successful init and is never
    /// reset here.
    /// </summary>
    public static bool isSuccess = false;

	void Start () {
        PaymentManager.OnStoreKitInitComplete += OnStoreKitInitComplete;
        PaymentManager.OnTransactionComplete += OnTransactionComplete;

        // Every SKU except aimsunlimh is registered, and all of them are added before LoadStore is
        // called.
        SA.Common.Pattern.Singleton<PaymentManager>.Instance.AddProductId(SKU.startuppackh.ToString());
        SA.Common.Pattern.Singleton<PaymentManager>.Instance.AddProductId(SKU.funnypackh.ToString());
        SA.Common.Pattern.Singleton<PaymentManager>.Instance.AddProductId(SKU.premiumpackh.ToString());
        SA.Common.Pattern.Singleton<PaymentManager>.Instance.AddProductId(SKU.totalpackh.ToString());
        
        SA.Common.Pattern.Singleton<PaymentManager>.Instance.AddProductId(SKU.coins200h.ToString());
        SA.Common.Pattern.Singleton<PaymentManager>.Instance.AddProductId(SKU.coins400kh.ToString());
        SA.Common.Pattern.Singleton<PaymentManager>.Instance.AddProductId(SKU.aims50h.ToString());
        SA.Common.Pattern.Singleton<PaymentManager>.Instance.AddProductId(SKU.aims200h.ToString());
        SA.Common.Pattern.Singleton<PaymentManager>.Instance.AddProductId(SKU.aims500h.ToString());
        SA.Common.Pattern.Singleton<PaymentManager>.Instance.AddProductId(SKU.fortune10h.ToString());
        SA.Common.Pattern.Singleton<PaymentManager>.Instance.AddProductId(SKU.fortune30h.ToString());
        SA.Common.Pattern.Singleton<PaymentManager>.Instance.AddProductId(SKU.avatar_01.ToString());

        SA.Common.Pattern.Singleton<PaymentManager>.Instance.LoadStore(false);
    }

    void OnDestroy() {
        PaymentManager.OnTransactionComplete -= OnTransactionComplete;
    }

    /// <summary>
    /// Unsubscribes itself first, so only the first init result is handled.
    /// </summary>
    void OnStoreKitInitComplete(Result result)
    {
        PaymentManager.OnStoreKitInitComplete -= OnStoreKitInitComplete;
        if (result.IsSucceeded)
        {
            Debug.Log("Inited successfully, Available products count: " + SA.Common.Pattern.Singleton<PaymentManager>.Instance.Products.Count);
            isSuccess = true;
        }
        else
        {
            Debug.Log("StoreKit Init Failed.  Error code: " + result.Error.Code + "\n" + "Error description:" + result.Error.Message);
        }
    }

    void OnTransactionComplete(PurchaseResult response)
    {
        Debug.Log("OnTransactionComplete: " + response.ProductIdentifier);
        Debug.Log("OnTransactionComplete: state: " + response.State);
        // Each known state gets its own branch; Deferred and any other state grant nothing.
        switch (response.State)
        {
            case PurchaseState.Purchased:
                {
                    UnlockProducts(response.ProductIdentifier);
                    break;
                }

            case PurchaseState.Restored:
                {
                    RestoreProducts(response.ProductIdentifier);
                    break;
                }

            case PurchaseState.Deferred:
                {
                    break;
                }

            case PurchaseState.Failed:
                {
                    Debug.Log("Transaction failed with error, code: " + response.Error.Code);
                    Debug.Log("Transaction failed with error, description: " + response.Error.Message);
                    IOSNativePopUpManager.showMessage("Error code: " + response.Error.Code, "Error: " + response.Error.Message);
                    break;
                }
        }
    }

    /// <summary>
    /// Every purchase first sets the freeHints and innap flags and sets editor_lock to 1, whatever
    /// the ID. The checks are separate ifs, but the enum names all differ, so at most one branch
    /// matches. An ID outside the enum only gets the flags and the final billing_manager.openOK
    /// call.
    /// </summary>
    void UnlockProducts(string ID) {
        Prefs.SetBool("freeHints", true);
        Prefs.SetBool("innap", true);
        PlayerPrefs.SetInt("editor_lock", 1);
        if (ID == SKU.funnypackh.ToString())
        {
            billing_manager.GetFunny();
            mt.AddMoney(100000);
        }
        if (ID == SKU.premiumpackh.ToString())
        {
            billing_manager.GetPremium();
            mt.AddMoney(150000);
        }
        if (ID == SKU.startuppackh.ToString())
        {
            billing_manager.GetStartUp();
            mt.AddMoney(50000);
            mt.AddHints(20);
        }
        if (ID == SKU.totalpackh.ToString())
        {
            billing_manager.GetAllPack();
            mt.AddMoney(500000);
            mt.AddHints(1000000);
        }

        // Writes the key CardInaap reads, "inapp_avatar_01", and logs the purchase along with the
        // user's login.
        if (ID == iosBilling.SKU.avatar_01.ToString()) {
            Prefs.SetBool("inapp_" + iosBilling.SKU.avatar_01.ToString(), true);
            gstat_manager.SetEventFirstLaunch("InApp", "SKU_" + iosBilling.SKU.avatar_01.ToString() + " user: " + mt.user1.login);
        }

        if (ID == iosBilling.SKU.coins200h.ToString()) {
            mt.AddMoney(200000);
            mt.AddGems(5);
        }

        if (ID == iosBilling.SKU.coins400kh.ToString()) {
            mt.AddMoney(200000);
            mt.AddGems(10);
        }

        if (ID == iosBilling.SKU.aims50h.ToString()) {
            mt.AddHints(50);
        }

        if (ID == iosBilling.SKU.aims200h.ToString()) {
            mt.AddHints(200);
        }

        if (ID == iosBilling.SKU.aims500h.ToString()) {
            mt.AddHints(500);
        }

        if (ID == iosBilling.SKU.fortune10h.ToString()) {
            mt.AddGems(10);
        }

        if (ID == iosBilling.SKU.fortune30h.ToString()) {
            mt.AddGems(30);
        }

        billing_manager.openOK();
    }

    /// <summary>
    /// Restores set the same flags and repeat the pack and avatar unlocks, but they add no money,
    /// hints or gems and do not call openOK. A restore therefore never pays out the amounts that
    /// UnlockProducts gives.
    /// </summary>
    void RestoreProducts(string ID) {
        Prefs.SetBool("freeHints", true);
        Prefs.SetBool("innap", true);
        PlayerPrefs.SetInt("editor_lock", 1);
        if (ID == SKU.funnypackh.ToString())
        {
                billing_manager.GetFunny();
        }
        if (ID == SKU.premiumpackh.ToString())
        {

                billing_manager.GetPremium();
        }
        if (ID == SKU.startuppackh.ToString())
        {
                billing_manager.GetStartUp();
        }
        if (ID == SKU.totalpackh.ToString())
        {

                billing_manager.GetAllPack();
        }
        if (ID == iosBilling.SKU.avatar_01.ToString()) {

            Prefs.SetBool("inapp_" + iosBilling.SKU.avatar_01.ToString(), true);
            gstat_manager.SetEventFirstLaunch("InApp", "SKU_" + iosBilling.SKU.avatar_01.ToString() + " user: " + mt.user1.login);
        }
    }

    /// <summary>
    /// Static entry point used by the buy buttons, which pass an SKU member name.
    /// </summary>
    public static void BuyProduct(string sku)
    {
        SA.Common.Pattern.Singleton<PaymentManager>.Instance.BuyProduct(sku);
    }


	void Update () {
	}
}
