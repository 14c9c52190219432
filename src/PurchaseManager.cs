/*
 * Runs real-currency in-app purchases through either the Google Play billing plugin or the Amazon
 * plugin, chosen by MasterObject.build.amazonIAP. Start waits for game setup, loads localized
 * purchase strings and subscribes to the chosen store's events. Purchase finds an entry and starts
 * a store request with a status dialog, which Update animates. Store callbacks move state from
 * PurchasingItem to Success, Failure or Canceled, grant items and currency, save, and show a
 * result dialog whose button returns the manager to Idle and raises the static events.
 */
using System;
using System.Collections;
using UnityEngine;

public class PurchaseManager : MonoBehaviour
{
    /// <summary>
    /// Id of the dialog this manager is currently showing, or -1 when there is none; CloseDialog
    /// resets it.
    /// </summary>
    private int activeDialogId = -1;
    private static bool debug = true;
    /// <summary>
    /// Seconds between steps of the dot animation that Update adds to the status dialog.
    /// </summary>
    private const float statusUpdateTime = 0.8f;
    internal PurchaseState state;
    /// <summary>
    /// Entry being bought; PurchaseItem sets it, and the success and restore paths read its
    /// contents rather than the product id the store reports.
    /// </summary>
    internal RealCurrencyPurchaseEntry item;
    /// <summary>
    /// Number of ". " pairs added to the status message; cycles 1, 2, 3, 0.
    /// </summary>
    private int statusUpdateStep;
    private float timer;
    internal bool restoreMode;
    internal PurchaseStringData purchasestringdata;
    /// <summary>
    /// State that Update last logged, so each transition is logged once.
    /// </summary>
    private PurchaseState lastState;
    /// <summary>
    /// Static billing flags shared by all instances: checked means a store has answered, succeeded
    /// means billing works, and reported means the enable-billing dialog was already shown.
    /// </summary>
    public static bool succeededBillingSupport;
    public static bool checkedBillingSupport;
    public static bool reportedBillingFailure;

    /// <summary>
    /// purchaseDone fires when a result dialog's button is pressed; canceled and failed follow it
    /// on those paths, while purchaseSuceeded fires directly from PurchaseSuccessful.
    /// </summary>
    public static event System.Action purchaseCanceled;

    public static event System.Action purchaseDone;

    public static event System.Action purchaseFailed;

    public static event System.Action purchaseSuceeded;

    /// <summary>
    /// Button handler for result dialogs: returning to Idle lets PurchaseItem accept a new
    /// purchase, then purchaseDone is raised.
    /// </summary>
    private void BackToIdleCallback(MUIElement element)
    {
        this.state = PurchaseState.Idle;
        if (purchaseDone != null)
        {
            purchaseDone();
        }
    }

    public static bool CanPurchase()
    {
        return true;
    }

    private void CanceledCallback(MUIElement element)
    {
        // BackToIdleCallback runs first, so purchaseDone fires before purchaseCanceled.
        this.BackToIdleCallback(element);
        if (purchaseCanceled != null)
        {
            purchaseCanceled();
        }
    }

    /// <summary>
    /// Closes the tracked dialog and forgets its id, so a second call does nothing.
    /// </summary>
    private void CloseDialog()
    {
        if (this.activeDialogId != -1)
        {
            DialogManager.instance.CloseDialog(this.activeDialogId);
            this.activeDialogId = -1;
        }
    }

    private void FailedCallback(MUIElement element)
    {
        this.BackToIdleCallback(element);
        if (purchaseFailed != null)
        {
            purchaseFailed();
        }
    }

    /// <summary>
    /// Google Play's billing answer; when it is false, Update shows the one-time billing warning.
    /// </summary>
    public void BillingSupportedEvent(bool isSupported)
    {
        if (debug)
        {
            GeneratedPlugin.DebugLog("billingSupportedEvent: " + isSupported);
        }
        checkedBillingSupport = true;
        succeededBillingSupport = isSupported;
    }

    /// <summary>
    /// Any Amazon item data answer counts as billing support, however many SKUs were unavailable.
    /// </summary>
    private void AmazonItemDataRequestFinishedEvent(System.Collections.Generic.List<string> unavailableSkus, System.Collections.Generic.List<AmazonItem> availableItems)
    {
        checkedBillingSupport = true;
        succeededBillingSupport = true;
    }

    private void AmazonItemDataRequestFailedEvent()
    {
        checkedBillingSupport = true;
        succeededBillingSupport = false;
    }

    public void PurchaseRefunded(string productId)
    {
        if (debug)
        {
            GeneratedPlugin.DebugLog("purchaseRefunded: " + productId);
        }
    }

    /// <summary>
    /// A coroutine that sets Idle first, then waits frame by frame for MasterObject initialization
    /// and a finished ProgressionSpawner before reading JSON data and subscribing to store events.
    /// </summary>
    private IEnumerator Start()
    {
        state = PurchaseState.Idle;

        // wait for the masterobject to be initialized
        while (!MasterObject.initialized)
        {
            yield return 0;
        }

        // wait for the progression spawner since we use it
        while (ProgressionSpawner.instance == null || !ProgressionSpawner.instance.finishedSpawning)
        {
            yield return 0;
        }

        // purchasestringdata is null until this runs, and every dialog text in this class reads
        // from it.
        purchasestringdata = (PurchaseStringData) JsonManager.JsonData["assets/template/resources/purchase_strings.json.txt"];

        // Google Play path: handlers are subscribed before init so that no event raised during
        // init is missed.
        if (!MasterObject.build.amazonIAP)
        {
            IABAndroidManager.purchaseSucceededEvent += PurchaseSuccessful;
            IABAndroidManager.purchaseFailedEvent += PurchaseFailed;
            IABAndroidManager.purchaseCancelledEvent += PurchaseCanceled;
            IABAndroidManager.purchaseRefundedEvent += PurchaseRefunded;
            IABAndroidManager.transactionsRestoredEvent += TransactionsRestored;
            IABAndroidManager.transactionRestoreFailedEvent += TransactionRestoreFailed;
            IABAndroidManager.purchaseSignatureVerifiedEvent += PurchaseSignatureVerifiedEvent;
            IABAndroidManager.billingSupportedEvent += BillingSupportedEvent;
            IABAndroid.init(MasterObject.build.AndroidPublicKey);
        }
        else
        {
            AmazonIAPManager.itemDataRequestFailedEvent += AmazonItemDataRequestFailedEvent;
            AmazonIAPManager.itemDataRequestFinishedEvent += AmazonItemDataRequestFinishedEvent;
            AmazonIAPManager.purchaseFailedEvent += PurchaseFailed;
            AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulAmazon;

            // Amazon path: requests item data for every store entry with a non-empty
            // ProductIdentifier; the finished or failed event then sets the billing flags.
            System.Collections.Generic.List<string> productIds = new System.Collections.Generic.List<string>();
            foreach (ManagedEntry e in JsonManager.ManagedEntriesDictionary[typeof(RealCurrencyPurchaseEntry)].Values)
            {
                RealCurrencyPurchaseEntry rcpe = (RealCurrencyPurchaseEntry) e;
                if (!String.IsNullOrEmpty(rcpe.ProductIdentifier))
                {
                    productIds.Add(rcpe.ProductIdentifier);
                }
            }
            AmazonIAP.initiateItemDataRequest(productIds.ToArray());
        }
    }

    public void TransactionRestoreFailed(string error)
    {
        if (debug)
        {
            GeneratedPlugin.DebugLog("transactionsRestored: " + error);
        }
    }

    public void TransactionsRestored()
    {
        if (debug)
        {
            GeneratedPlugin.DebugLog("transactionsRestored: ");
        }
    }

    private void restoreTransactionsFailed(string error)
    {
        GeneratedPlugin.DebugLog("restoreTransactionsFailed: " + error);
    }

    private void restoreTransactionsFinished()
    {
        GeneratedPlugin.DebugLog("restoreTransactionsFinished");
    }

    public void PurchaseSignatureVerifiedEvent(string signedData, string signature)
    {
        if (debug)
        {
            GeneratedPlugin.DebugLog("purchaseSignatureVerifiedEvent. signedData: " + signedData + ", signature: " + signature);
        }
    }

    private void purchaseSuccessfulAmazon(AmazonReceipt receipt)
    {
        GeneratedPlugin.DebugLog("purchaseSuccessfulEvent: "+receipt);
        // Amazon receipts go into the shared success path, with the receipt's SKU as the product
        // identifier.
        PurchaseSuccessful(receipt.sku);
    }

    /// <summary>
    /// Grants the contents of item; productIdentifier is only logged. For example, an entry with
    /// baseCurrencyAmount 100 and premiumCurrencyAmount 5 adds 100 and 5 to the two currencies,
    /// then the method saves and shows a success dialog.
    /// </summary>
    private void PurchaseSuccessful(string productIdentifier)
    {
        if (debug)
        {
            GeneratedPlugin.DebugLog("purchased product: " + productIdentifier);
        }

        // Closes the status dialog that PurchaseItem opened before the success dialog replaces it.
        CloseDialog();
        AnalyticsManager.IncrementKey("RealCurrenyPurchase");

        // Success blocks new purchases until the success dialog's button calls BackToIdleCallback.
        this.state = PurchaseState.Success;

        // Without an InventoryManager nothing is granted, but analytics, saving and the dialog
        // still run.
        if (InventoryManager.instance != null)
        {
            if (item.items != null)
                InventoryManager.instance.AttemptPurchase(0, 0, item.items);

            InventoryManager.instance.baseCurrency += item.baseCurrencyAmount;
            InventoryManager.instance.premiumCurrency += item.premiumCurrencyAmount;
        }

        string itemIdentifier = item.displayName;
        AnalyticsManager.SessionStart();
        AnalyticsManager.GlobalEvent("IAP", itemIdentifier);

        AnalyticsManager.SessionEvent("IAP", itemIdentifier);
        AnalyticsManager.ReportSession();

        SaveDataInterface.Save();
        DialogManager.instance.DoOneButtonDialog(Util.GetLocalizedString(purchasestringdata.successfulPurchase) + " " + item.heading + "!", Util.GetLocalizedString(purchasestringdata.itemPurchased), BackToIdleCallback);

        if (purchaseSuceeded != null)
        {
            purchaseSuceeded();
        }
    }

    /// <summary>
    /// Grants item's contents like PurchaseSuccessful but changes no state and shows no dialog,
    /// records no analytics and raises no events; item must be set first.
    /// </summary>
    internal void RestorePurchase(string productIdentifier)
    {
        if (debug)
        {
            GeneratedPlugin.DebugLog("purchased product: " + productIdentifier);
        }
        GeneratedPlugin.DebugLog("1");

        if (InventoryManager.instance != null)
        {
            GeneratedPlugin.DebugLog("InventoryManager.instance != null");
            if (item.items != null)
            {
                GeneratedPlugin.DebugLog("1a");
                InventoryManager.instance.AttemptPurchase(0, 0, item.items);
                GeneratedPlugin.DebugLog("1b");
            }

            InventoryManager.instance.baseCurrency += item.baseCurrencyAmount;
            InventoryManager.instance.premiumCurrency += item.premiumCurrencyAmount;
        }
        GeneratedPlugin.DebugLog("2");
        SaveDataInterface.Save();
        GeneratedPlugin.DebugLog("3");
    }

    public void RestorePurchases()
    {
    }

    private void PurchaseFailed(string error)
    {
        if (debug)
        {
            GeneratedPlugin.DebugLog("purchase failed with error: " + error);
        }

        // Only a purchase in flight reacts; a failure in any other state is only logged.
        if (this.state == PurchaseState.PurchasingItem)
        {
            this.state = PurchaseState.Failure;

            // The Retry/Quit dialog opens while activeDialogId still holds the status dialog, so
            // CloseDialog closes the status dialog; assigning id first would close the new dialog
            // instead.
            int id = DialogManager.instance.DoTwoButtonDialog(Util.GetLocalizedString(purchasestringdata.failedToPurchaseMessage), Util.GetLocalizedString(purchasestringdata.failedToPurchaseTitle), new MUIClickCallback(this.RetryPurchaseCallback), Util.GetLocalizedString(ManagedEntryRef.RETRY_STRING), new MUIClickCallback(this.FailedCallback), Util.GetLocalizedString(ManagedEntryRef.QUIT_STRING));
            CloseDialog();
            activeDialogId = id;

            Analytics.Event("CashPurchase:FailedToPurchaseItem", error);
        }
    }

    private void PurchaseCanceled(string error)
    {
        if (debug)
        {
            GeneratedPlugin.DebugLog("purchase canceled with error: " + error);
        }
        // Only a purchase in flight reacts; a cancel in any other state is only logged.
        if (this.state == PurchaseState.PurchasingItem)
        {
            this.state = PurchaseState.Canceled;

            Analytics.Event("CashPurchase:Canceled", error);

            // The same ordering as the failure path: open the new dialog, close the old one, then
            // store the new id.
            int id = DialogManager.instance.DoOneButtonDialog(Util.GetLocalizedString(purchasestringdata.purchaseCancelledMessage), Util.GetLocalizedString(purchasestringdata.purchaseCancelledTitle), new MUIClickCallback(this.CanceledCallback));
            CloseDialog();
            activeDialogId = id;
        }
    }

    /// <summary>
    /// Static entry points that do nothing when no PurchaseManager exists.
    /// </summary>
    public static void Purchase(int id)
    {
        if (instance != null)
            instance.PurchaseItem(id);
    }

    public static void Purchase(RealCurrencyPurchaseEntry entry)
    {
        if (instance != null)
            instance.PurchaseItem(entry);
    }

    /// <summary>
    /// Searches the store entries for the id; the first match is bought, and no match only logs a
    /// warning.
    /// </summary>
    private void PurchaseItem(int id)
    {
        RealCurrencyPurchaseData data = (RealCurrencyPurchaseData)JsonManager.JsonData["assets/template/resources/real_currency_store.json.txt"];
        
        if (data == null)
        {
            GeneratedPlugin.DebugLogError("unable to get assets/template/resources/real_currency_store.json.txt");
            return;
        }
        
        // If no entry has this id, the loop ends without a purchase and the warning below is
        // logged.
        for (int i=0; i < data.entries.Length; ++i)
        {
            if (data.entries[i].id == id)
            {
                PurchaseItem(data.entries[i]);
                return;
            }
        }

        // failed to find product to purchase
        GeneratedPlugin.DebugLogWarning("Failed to find item to purchase with id " + id);
    }

    private void PurchaseItem(RealCurrencyPurchaseEntry entry)
    {
        if (entry == null)
        {
            GeneratedPlugin.DebugLogError("PurchaseManager: Attempt to purchase item with null entry.");
            return;
        }
        // item is replaced before the busy check, so a rejected call still changes which entry a
        // later success grants.
        item = entry;

      
        // Editor runs skip the store and the busy check and grant the entry immediately.
        if (Application.isEditor)
        {
            this.state = PurchaseState.PurchasingItem;
            this.PurchaseSuccessful(item.ProductIdentifier);
            return;
        }
        
        if (debug)
        {
            GeneratedPlugin.DebugLog("PurchaseItem(): " + item.ProductIdentifier);
        }
        
        // Purchases start only from Idle or Failure; Failure is allowed so the Retry button can
        // restart.
        if (this.state != PurchaseState.Idle && this.state != PurchaseState.Failure)
        {
            GeneratedPlugin.DebugLogWarning("Unable to purchase item with Product Identifier: " + item.ProductIdentifier + " since we are already trying to purchase an item!");
            return;
        }

        // Without confirmed billing support, nothing happens and state is unchanged.
        if (succeededBillingSupport)
        {
            // The first animation tick comes 0.8 s later and shows one ". ".
            timer = statusUpdateTime;
            statusUpdateStep = 0;
            string stageText = string.Empty;
        
            this.state = PurchaseState.PurchasingItem;

            if (MasterObject.build.amazonIAP)
            {
                AmazonIAP.initiatePurchaseRequest(item.ProductIdentifier);
            }
            else
            {
                IABAndroid.purchaseProduct(item.ProductIdentifier);
            }

            stageText = Util.GetLocalizedString(purchasestringdata.purchasingItemText);

            // The status dialog's id is kept so the success, failure and cancel paths can close
            // it.
            activeDialogId = DialogManager.instance.DoStatusDialog(stageText);
        }
        else
        {
        }
    }

    /// <summary>
    /// Forgets the failure dialog's id without closing it, then restarts the same item from the
    /// Failure state.
    /// </summary>
    private void RetryPurchaseCallback(MUIElement element)
    {
        activeDialogId = -1;
        PurchaseItem(item);
    }

    /// <summary>
    /// Logs state changes, animates the status dialog, and shows the billing warning.
    /// </summary>
    public void Update()
    {
        if (lastState != state)
        {
            GeneratedPlugin.DebugLog("Purchase Transition: " + lastState + " => " + state);
            lastState = state;
        }
        if (state == PurchaseState.GettingProductInfo || state == PurchaseState.PurchasingItem)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                // Every 0.8 s the step goes 1, 2, 3, 0 and the message is rebuilt with that many
                // ". " pairs; step 2 gives the text plus ". . ".
                ++statusUpdateStep;
                if (statusUpdateStep > 3)
                {
                    statusUpdateStep = 0;
                }
                string stageText = string.Empty;
                for (int i = 0; i < statusUpdateStep; ++i)
                {
                    stageText += ". ";
                }
                if (state == PurchaseState.PurchasingItem)
                {
                    DialogManager.instance.UpdateDialogData(activeDialogId, "message", Util.GetLocalizedString(this.purchasestringdata.purchasingItemText) + stageText);
                }
                else
                {
                    DialogManager.instance.UpdateDialogData(activeDialogId, "message", Util.GetLocalizedString(this.purchasestringdata.gettingInfoText) + stageText);
                }
                timer = statusUpdateTime;
            }
        }
        // The warning appears once per run, because the static reportedBillingFailure is never
        // reset here.
        if (checkedBillingSupport && !succeededBillingSupport && !reportedBillingFailure)
        {
            DialogManager.instance.DoOneButtonDialog(Util.GetLocalizedString(purchasestringdata.pleaseEnableBilling), Util.GetLocalizedString(purchasestringdata.purchasingNotAvailable), null);
            reportedBillingFailure = true;
        }
    }

    internal static PurchaseManager instance
    {
        get
        {
            return Singleton<PurchaseManager>.instance;
        }
    }



}
