/*
 * Groups the texts of a purchase flow as references, by id, to shared localized string entries
 * rather than inline strings. Each field carries RequireType naming LocalizedStringEntry as the
 * entry type it refers to.
 */
using UnityEngine;
[System.Serializable]
public class PurchaseStringData
{
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef gettingInfoText;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef purchasingItemText;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef pleaseEnableBilling;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef purchasingNotAvailable;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef successfulPurchase;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef itemPurchased;
    /// <summary>
    /// Title and message come in separate pairs for the cancelled, connection-failed and
    /// failed-purchase cases.
    /// </summary>
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef purchaseCancelledTitle;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef purchaseCancelledMessage;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef connectionFailedTitle;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef connectionFailedMessage;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef failedToPurchaseTitle;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef failedToPurchaseMessage;

}
