/*
 * Holds the default save values by key, plus a working dictionary seeded from them. The working
 * dictionary is a separate Dictionary with the same entries, so keys added to it leave the
 * defaults unchanged. Add registers extra keys and refuses duplicates, and HashtableInitializer
 * builds a Hashtable with one entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class SaveGameDefaults
{
    public static Dictionary<string, object> defaultDictionary = new Dictionary<string, object>() {
        { "PausedDateTime", string.Empty },
        { "IsTutorialActive", true },
        { "TutorialCheckPoint", 0 },
        { "Multiplier", 1.0f },
        { "HighScore", 0 },
        { "HighDistance", 0 },
        { "HighCoins", 0 },
        { "TotalScore", 0 },
        { "TotalGames", 0 },
        { "TotalDistance", 0 },
        { "TotalCoins", 0 },
        { "TotalShotsFired", 0 },
        { "TotalShotsHit", 0 },
        { "TotalTime", 0f },
        { "TotalAutoPilots", 0 },
        { "TotalObstaclesDestroyed", 0 },
        { "TotalCoinCollectors", 0 },
        { "TotalCloakingDevices", 0 },
        { "TotalMultipliers", 0 },
        { "TotalTargetsHit", 0 },
        { "TotalSuperCoins", 0 },
        { "TotalPowerups", 0 },
        { "TotalAutoRepairs", 0 },
        { "TotalLightSpeeds", 0 },
        { "TotalWarpSpeeds", 0 },
        { "HasLikedApp", false },
        { "HasSharedApp", false },
        { "HasReviewedApp", false },
        { "HasTweetedApp", false }
    };

    /// <summary>
    /// Declared after defaultDictionary because static initializers run in text order; if the two
    /// were swapped, this copy would read a null dictionary and throw.
    /// </summary>
    public static Dictionary<string, object> dictionary = new Dictionary<string, object>(defaultDictionary);

    public static Hashtable HashtableInitializer(object key, object value)
    {
        Hashtable h = new Hashtable();
        h.Add(key, value);
        return h;
    }

    public static void Add(string key, object value)
    {
        // A key that is already present, default keys included, is only logged and keeps its
        // current value.
        if (dictionary.ContainsKey(key))
        {
            GeneratedPlugin.DebugLogError("You must have unique keys.  Check saveable classes and SaveGameDefaults dictionary for existing values");
            return;
        }
        dictionary[key] = value;
    }
}
