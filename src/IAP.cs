using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;

/// <summary>
/// Unity IAP listener. It registers seven products, starts purchases by index and grants rewards
/// after receipt validation.
/// </summary>
public class IAP : MonoBehaviour, IStoreListener {

    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    private bool m_PurchaseInProgress;
    private Selectable m_InteractableSelectable;

    public static IAP Instance;

    /// <summary>
    /// Order matters: the first five are registered as consumables and the last two as
    /// non-consumables. Each ID gets the bundleID prefix.
    /// </summary>
    private static readonly string[] products =
        {
            "coins01",
            "coins02",
            "coins03",
            "coins04",
            "coins05",
            "extracoins",
            "pilots"
        };

    public GameObject storePanel;
    private StorePanelController storePanelController;

    /// <summary>
    /// Stays -1 until initialization reports at least one product.
    /// </summary>
    public int m_SelectedItemIndex = -1;

    private static Dictionary<string, int> sv;

    private string bundleID = "com.telrodor.and.best_sky_shmup.iap.";
    
    string GooglePlayPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    private void Awake() {
    }

    // Use this for initialization
    void Start() {
        // Keeps one instance across scenes. A duplicate is destroyed at the end of the frame but
        // still runs the lines below. Once the static controller is set, InitializePurchasing
        // returns early.
        if(Instance) {
            Destroy(gameObject);
        }
        else {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }

        InitializePurchasing();
        // storePanel must be assigned; the purchase callbacks hide its loading panel.
        storePanelController = storePanel.GetComponent<StorePanelController>();
    }

    private void InitializePurchasing() {
        // If we have already connected to Purchasing ...
        if(IsInitialized()) {
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add Google Play store public key to configurations
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(GooglePlayPublicKey);

        // Add a product for sale
        for(int i = 0; i < 5; i++) {
            builder.AddProduct(bundleID + products[i], ProductType.Consumable);
        }

        // The boost and all-pilots products are non-consumable, so each is bought once.
        for(int i=5; i<7; i++) {
            builder.AddProduct(bundleID + products[i], ProductType.NonConsumable);
        }

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }
    
    private bool IsInitialized() {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        
        // Populate the product menu now that we have Products
        if(m_StoreController.products.all.Length > 0) {
            m_SelectedItemIndex = 0;
        }
    }
    
    public void OnInitializeFailed(InitializationFailureReason error) {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("Billing failed to initialize!");
        switch(error) {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");
                break;
        }
    }

    public void BuyButton(int itemIndex) {
        if(IsInitialized()) {
            // A second tap while a purchase is pending only hides the loading panel.
            if(m_PurchaseInProgress) {
                storePanelController.loadingPanel.SetActive(false);
                return;
            }

            m_SelectedItemIndex = itemIndex;

            Debug.Log("Buying button");

            m_PurchaseInProgress = true;

            // itemIndex selects from products.all; an index outside its bounds throws
            // IndexOutOfRangeException.
            m_StoreController.InitiatePurchase(m_StoreController.products.all[itemIndex]);
        }
        else { // Otherwise ...
            // ... report the product look-up failure situation
            storePanelController.loadingPanel.SetActive(false);
            MainMenuUIController.Instance.popUpType = MainMenuUIController.PopupType.NonSelectionType;
            MainMenuUIController.Instance.popupPanel.okButton.onClick.RemoveAllListeners();
            MainMenuUIController.Instance.popupPanel.popupMessage.text = "Purchase failed!";
            // Tapping OK clears the pending flag and retries initialization.
            MainMenuUIController.Instance.popupPanel.okButton.onClick.AddListener(() => {
                m_PurchaseInProgress = false;
                InitializePurchasing();
            });
            MainMenuUIController.Instance.popupPanel.gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// Returning Complete finishes the transaction, so the store does not deliver it again. Invalid
    /// receipts are completed too, but grant no reward.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
        bool validPurchase = true;

        // Prepare the validator with the secrets we prepared in the Editor
        // obfuscation window.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);

        try {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(e.purchasedProduct.receipt);
            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            foreach(IPurchaseReceipt productReceipt in result) {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch(IAPSecurityException) {
            Debug.Log(tag + "Invalid receipt, not unlocking content");
            validPurchase = false;
        }

        if(validPurchase) {
            Debug.Log("purchasedProduct: " + e.purchasedProduct.definition.id);
            string productId = e.purchasedProduct.definition.id;

            storePanelController = storePanel.GetComponent<StorePanelController>();

            // Strips the bundleID prefix so the switch matches the bare names in products.
            string purchasedItem = e.purchasedProduct.definition.id.Replace(bundleID, string.Empty);
            // Every product except the smallest medal pack switches off ads.
            if(purchasedItem != "coins01") {
                AdManager.DisableAds();
            }

            switch(purchasedItem) {
                case "coins01":
                    storePanelController.AddMadels(5000);
                    UnityAnalyticsManager.Instance.PostAnalytics("Store", "Pack1", "5000");
                    break;

                case "coins02":
                    storePanelController.AddMadels(11000);
                    UnityAnalyticsManager.Instance.PostAnalytics("Store", "Pack2", "11000");
                    break;

                case "coins03":
                    storePanelController.AddMadels(23000);
                    UnityAnalyticsManager.Instance.PostAnalytics("Store", "Pack3", "23000");
                    break;

                case "coins04":
                    storePanelController.AddMadels(40000);
                    UnityAnalyticsManager.Instance.PostAnalytics("Store", "Pack4", "40000");
                    break;

                case "coins05":
                    storePanelController.AddMadels(150000);
                    UnityAnalyticsManager.Instance.PostAnalytics("Store", "Pack5", "150000");
                    break;

                case "extracoins":
                    storePanelController.BuyPernamentBoost();
                    UnityAnalyticsManager.Instance.PostAnalytics("Store", "peram50%", "xpAndGoldBoost");
                    break;

                case "pilots":
                    storePanelController.UnlockAllPilots();
                    UnityAnalyticsManager.Instance.PostAnalytics("Store", "pilots", "allUnlocked");
                    break;
            }
        }

        // Runs for valid and invalid receipts alike, so the store panel is unblocked either way.
        m_PurchaseInProgress = false;

        storePanelController.loadingPanel.SetActive(false);

        return PurchaseProcessingResult.Complete;
    }
    
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r) {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log("Purchase failed: " + item.definition.id);

        // Clears the pending flag so BuyButton accepts a new purchase.
        m_PurchaseInProgress = false;

        // The store panel of the Menu loaded last (this object is kept across scenes).
        storePanelController = storePanel.GetComponent<StorePanelController>();
        storePanelController.loadingPanel.SetActive(false);
    }
}
