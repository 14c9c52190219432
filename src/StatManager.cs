/*
 * Keeps one display record per stat in a shared static dictionary: a heading taken from the JSON
 * stats data and a details string set at runtime. Init loads the headings once; UpdateStat,
 * RefreshStat and GetStatDetails call it first, so callers don't need a setup step. UpdateStat
 * stores details and creates the record if needed, RefreshStat writes heading and details into a
 * transform's replacements, and GetStatDetails returns the string. SaveDataDeleted clears all
 * details but keeps the headings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public enum Stat
{
    None,
    
    Coins,
    Multiplier,
    Version,
    
    LastRun_Score,
    LastRun_Distance,
    LastRun_Coins,

    BestRun_Score,
    BestRun_Distance,
    BestRun_Coins,

    Total_Games,
    Total_Distance,
    Total_Coins,
    Total_Shots,
    Total_Accuracy,
    Total_Time,

    Average_Score,
    Average_Distance,
    Average_Coins,

    Total_LightSpeed,
    Total_WarpSpeed,
    Total_AutoRepair,
    Total_AutoPilots,
    Total_CoinCollectors,
    Total_ObstaclesDestroyed,
    Total_CloakingDevices,
    Total_Multipliers,
    Total_SuperCoins,
    Total_Powerups,
    Total_TargetsHit,

    TOTAL_STATS
}

public class StatDisplayData
{
    public ManagedEntryRef headingEntry;
    public string details = string.Empty;
}

public class StatManager : MonoBehaviour
{
    private static bool isInitialized = false;
    public static Dictionary<Stat, StatDisplayData> stats = new Dictionary<Stat, StatDisplayData>();

    public static void Init()
    {
        if (isInitialized) return;

        StatsData data = (StatsData)JsonManager.JsonData["assets/template/resources/stats_data.json.txt"];
        // If the data is null, isInitialized stays false, so a later call tries the load again.
        if (data == null)
        {
            GeneratedPlugin.DebugLogError("unable to get assets/template/resources/stats_data.json.txt");
            return;
        }

        for (int i = 0; i < data.entries.Length; i++)
        {
            // A stat that already has a record keeps it and gets no heading, for example one
            // UpdateStat added after a failed load; for duplicate entries the first one wins.
            if (!stats.ContainsKey(data.entries[i].stat))
            {
                var displayData = new StatDisplayData();
                displayData.headingEntry = data.entries[i].headingEntry;
                stats.Add(data.entries[i].stat, displayData);
            }
        }

        isInitialized = true;
    }
    
    static public void SaveDataDeleted()
    {
        GeneratedPlugin.DebugLog("StatManager: delete");

        foreach (var kv in stats) {
            kv.Value.details = string.Empty;
        }
    }

    public static void UpdateStat(Stat stat, string details)
    {
        Init();
        // Unknown stats get a record with no heading, so details can be stored for any Stat value.
        if (!stats.ContainsKey(stat))
        {
            stats.Add(stat, new StatDisplayData());
        }
        stats[stat].details = details;
    }

    public static void RefreshStat(Stat s, Transform t)
    {
        RefreshStat(s, t, null);
    }

    public static void RefreshStat(Stat s, Transform t, string detailsPrefix)
    {
        Init();
        if (!stats.ContainsKey(s))
        {
            GeneratedPlugin.DebugLog("Could not find stat " + s);
            return;
        }

        Util.DoReplacements(t, "heading", stats[s].headingEntry);

        string details = stats[s].details;
        if (detailsPrefix != null)
        {
            // The prefix goes in front, so prefix "x" with details "12" gives "x12"; a null prefix
            // leaves the details unchanged.
            details = detailsPrefix + details;
        }

        Util.DoReplacements(t, "details", details);
    }

    public static string GetStatDetails(Stat s)
    {
        return GetStatDetails(s, null);
    }

    public static string GetStatDetails(Stat s, string detailsPrefix)
    {
        Init();
        if (!stats.ContainsKey(s))
        {
            GeneratedPlugin.DebugLog("Could not find stat " + s);
            // A stat with no record returns "0", while an existing record whose details are empty
            // returns an empty string.
            return "0";
        }

        string details = stats[s].details;
        if (detailsPrefix != null)
        {
            details = detailsPrefix + details;
        }

        return details;
    }
}
