/*
 * Settings for a review prompt: two integer thresholds, a launch count and an hour interval, plus
 * four localized-string references for the normal and immediate title and message.
 */
using UnityEngine;
[System.Serializable]
public class ReviewSettingsData
{
    public int launchCount;
    public int hoursBetweenPrompts;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef title;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef message;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef immediateTitle;
    [RequireType(typeof(LocalizedStringEntry))]
    public ManagedEntryRef immediateMessage;
}
