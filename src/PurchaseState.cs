/*
 * Purchase progress, from Idle through product lookup and purchasing to the outcome states.
 */
using UnityEngine;

/// \enum PurchaseState
public enum PurchaseState
{
    Idle,
    GettingProductInfo,
    PurchasingItem,
    Success,
    Canceled,
    Failure,
    FullGamePurchased,
}
