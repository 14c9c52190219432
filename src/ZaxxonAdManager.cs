/*
 * Turns game events into ad requests and grants the rewards those ads hand out. Callers report
 * events through ProcessTrigger, where a Will* trigger arms a one-shot flag that the matching
 * enter, exit or results trigger consumes, so store visits are counted and ads requested only for
 * transitions announced beforehand. A request goes to the PlayHaven placement object for that spot
 * when PlayHaven is ready; otherwise, and again after a PlayHaven ad is dismissed by its button,
 * placements flagged with doFlurryBackup can fall back to a Flurry interstitial. Purchase offers
 * shown inside PlayHaven ads run through PurchaseManager and their outcome is reported back to
 * PlayHaven, and rewards are turned into inventory grants.
 */
using UnityEngine;

public class ZaxxonAdManager : MonoBehaviour
{
    /// <summary>
    /// Dereferenced by the request path only once playhavenReady is true, and Start assigns it
    /// before it can set that flag.
    /// </summary>
    private PlayHavenManager playHaven;

    /// <summary>
    /// Records which spot the last request served, so a Flurry fallback that runs later from the
    /// dismiss handler picks the matching ad space; ZaxxonAdReward objects also carry one to tag
    /// the rewards they forward.
    /// </summary>
    public enum AdPlacement
    {
        None,
        GameStart,
        MainMenu,
        MoreGames,
        StoreEnter,
        StoreExit,
        RealStoreExit,
        PlayerResults,
        CoinCanceller,
        XGamesPlayed,
    }

    /// <summary>
    /// Events reported to ProcessTrigger. The Will* members only arm a one-shot flag, and the
    /// following enter, exit or results member consumes it, so an enter or exit with no Will* call
    /// before it requests no ad.
    /// </summary>
    public enum AdTrigger
    {
        GameStart,
        GameResume,
        MainMenu,
        MoreGames,
        WillEnterStore,
        StoreEnter,
        WillExitStore,
        StoreExit,
        WillEnterRealStore,
        RealStoreEnter,
        WillExitRealStore,
        RealStoreExit,
        WillShowPlayerResults,
        PlayerResults,
        CoinCanceller,
    }

    // Ad Points
    [SerializeField]
    private GameObject phGameStart;
    /// <summary>
    /// Like phGameStart above, each ph* object is set in the inspector and must answer the
    /// RequestPlayHavenContent message; DoPlayHavenRequest reads its name before anything else, so
    /// an empty field stops the request there.
    /// </summary>
    [SerializeField]
    private GameObject phMainMenu;
    [SerializeField]
    private GameObject phMoreGames;
    [SerializeField]
    private GameObject phStoreEnter;
    [SerializeField]
    private GameObject phStoreExit;
    [SerializeField]
    private GameObject phRealStoreExit;
    [SerializeField]
    private GameObject phPlayerResults;
    [SerializeField]
    private GameObject phCoinCanceller;
    [SerializeField]
    private GameObject phXGamesPlayed;

    /// <summary>
    /// Gates every PlayHaven request; while false, a request falls to Flurry only if doFlurryBackup
    /// is set, and otherwise nothing is shown.
    /// </summary>
    private bool playhavenReady = false;
    /// <summary>
    /// DoFlurryRequest shows nothing while this is false, even when a fallback was asked for.
    /// </summary>
    private bool flurryAdEnabled = false;
    /// <summary>
    /// This and showingFlurryClips feed showingAd; the PlayHaven flag is cleared by the dismiss
    /// handler on any kind of dismissal.
    /// </summary>
    private bool showingPlayHaven = false;
    private bool showingFlurryClips = false;

    /// <summary>
    /// These two visit counts and startupCount are the only values that survive restarts, through
    /// ReadStats and StoreStats.
    /// </summary>
    private int storeVisitCount = 0;
    private int realStoreVisitCount = 0;

    private int startupCount = 0;
    /// <summary>
    /// Per-trigger counters last only for the session and start at zero on each launch;
    /// mainMenuCount, xGamesPlayedCount and coinCancellerCount also decide which ad is requested.
    /// </summary>
    private int gameStartCount = 0;
    private int gameResumeCount = 0;
    private int mainMenuCount = 0;
    private int moreGamesCount = 0;
    private int storeEnterCount = 0;
    private int storeExitCount = 0;
    private int realStoreEnterCount = 0;
    private int realStoreExitCount = 0;
    private int playerResultsCount = 0;
    private int xGamesPlayedCount = 0;
    private int coinCancellerCount = 0;




    /// <summary>
    /// Set when an ad is requested or shown and left set until the next resume; OnApplicationPause
    /// then skips the GameResume trigger once and clears it.
    /// </summary>
    private bool pausedByAd = false;
    /// <summary>
    /// Each Will* flag is set by its Will* trigger and cleared by the matching trigger, which then
    /// counts the visit or requests an ad.
    /// </summary>
    private bool willEnterStore = false;
    private bool willExitStore = false;
    private bool willEnterRealStore = false;
    private bool willExitRealStore = false;
    private bool willShowPlayerResults = false;
    /// <summary>
    /// Placement of the most recent request, read later by the Flurry fallback in
    /// DoPlayHavenRequest or the dismiss handler.
    /// </summary>
    private AdPlacement currentAdPlacement;
    /// <summary>
    /// Whether the current placement may fall back to Flurry; DoFlurryRequest clears it, so the
    /// fallback is tried at most once per placement.
    /// </summary>
    private bool doFlurryBackup = false;
    /// <summary>
    /// One-call hand-off from the GameResume case to the nested GameStart call.
    /// </summary>
    private bool resumeGameStart = false;
    /// <summary>
    /// True while a purchase offered by a PlayHaven ad is in progress; it decides whether purchase
    /// results go back to PlayHaven and whether a cancellation counts as a coin-canceller event.
    /// </summary>
    private bool doingPlayHavenVGP = false;

    /// <summary>
    /// Delegates to Singleton&lt;ZaxxonAdManager&gt;; ZaxxonAdReward reaches this manager through
    /// it.
    /// </summary>
    internal static ZaxxonAdManager instance
    {
        get
        { return Singleton<ZaxxonAdManager>.instance; }
    }

    /// <summary>
    /// True while either a PlayHaven ad or a Flurry interstitial is flagged as showing.
    /// </summary>
    public bool showingAd
    {
        get
        { 
            if (showingPlayHaven == false)
            {
                if (showingFlurryClips == false)
                {
                    return false;
                }
            }
            return true;
        }
    }

    void Awake()
    {

        // Keeps the manager alive across scene loads, so counters, flags and event subscriptions
        // last for the whole session.
        DontDestroyOnLoad(this);
    }

    // Use this for initialization
    void Start()
    {
        // Stays subscribed for the manager's lifetime: a cancelled purchase outside a PlayHaven
        // offer becomes a CoinCanceller trigger.
        PurchaseManager.purchaseCanceled += onPurchaseCancelled;

        // Must come before the increment, or the stored count would overwrite it; with 4 stored,
        // ReadStats loads 4, the increment makes 5, and the next pause or quit saves 5.
        ReadStats();

        startupCount++;



        playHaven = PlayHavenManager.instance;
        // Purchase offers inside PlayHaven ads arrive through this event and start the purchase
        // flow.
        playHaven.OnPurchasePresented += PlayHavenOnPurchasePresented;

        // register for notification stuff
        if (0 != playHaven.OpenNotification())
        {
            // A nonzero result is what lets requests go to PlayHaven; with zero, each request
            // takes the Flurry path or shows nothing.
            playhavenReady = true;
        }
    }

    private void OnApplicationQuit()
    {
        // Counts are saved both here and on every pause, so whichever happens last leaves the
        // latest values.
        StoreStats();
    }

    /// <summary>
    /// A resume that follows an ad is ignored; any other resume raises GameResume, which requests a
    /// GameStart ad once a game has started. Clearing pausedByAd either way means only the first
    /// resume after an ad is skipped.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause == true)
        {
            StoreStats();
        }
        else
        {
            if (pausedByAd == false)
            {
                ProcessTrigger(ZaxxonAdManager.AdTrigger.GameResume);
            }
            pausedByAd = false;
        }
    }

    private void ReadStats()
    {
        // Missing keys read as 0 on first launch.
        storeVisitCount = PlayerPrefs.GetInt("Ads_StoreVisitCount", 0);
        realStoreVisitCount = PlayerPrefs.GetInt("Ads_RStoreVisitCount", 0);

        startupCount = PlayerPrefs.GetInt("Ads_StartupCount", 0);
    }

    private void StoreStats()
    {
        // Uses the same keys as ReadStats; only these three counts are written.
        PlayerPrefs.SetInt("Ads_StoreVisitCount", storeVisitCount);
        PlayerPrefs.SetInt("Ads_RStoreVisitCount", realStoreVisitCount);

        PlayerPrefs.SetInt("Ads_StartupCount", startupCount);
    }

    /// <summary>
    /// Updates the counter and one-shot flag for the trigger and, where its rule allows, records a
    /// placement and requests an ad. It can call itself: GameResume and the first MainMenu both
    /// re-enter as GameStart, which counts a game start too.
    /// </summary>
    public void ProcessTrigger(AdTrigger trigger)
    {
        // Cleared on every trigger so a fallback flag set by an earlier placement cannot leak into
        // this one; cases that want an interstitial fallback set it again before requesting, and
        // the game start raised by a resume is given it by the resume.
        doFlurryBackup = resumeGameStart;
        resumeGameStart = false;

        switch (trigger)
        {
            case AdTrigger.GameStart:
                gameStartCount++;

                GeneratedPlugin.DebugLog("ZaxxonAdManager - ProcessTrigger @GameStart x" + gameStartCount.ToString());

                // Recorded before each request so a later Flurry fallback uses the matching space;
                // GameStart sets no fallback of its own, so it gets one only when raised by a
                // resume.
                currentAdPlacement = AdPlacement.GameStart;
                DoPlayHavenRequest(phGameStart);

                break;

            case AdTrigger.GameResume:
                gameResumeCount++;

                GeneratedPlugin.DebugLog("ZaxxonAdManager - ProcessTrigger @GameResume x" + gameResumeCount.ToString());

                // A resume before any game has started requests nothing.
                if (gameStartCount > 0)
                {
                    // Always false when reached from OnApplicationPause, which checks it first;
                    // the check only matters for direct calls.
                    if (pausedByAd == false)
                    {
                        // Taken up by the entry of the nested call, so the GameStart request
                        // inherits the fallback.
                        resumeGameStart = true;
                        ProcessTrigger(AdTrigger.GameStart);
                    }
                }
                break;

            case AdTrigger.MainMenu:
                mainMenuCount++;

                GeneratedPlugin.DebugLog("ZaxxonAdManager - ProcessTrigger @MainMenu x" + mainMenuCount.ToString());

                // The first main-menu visit of a session is handled as a game start instead, with
                // no Flurry fallback: right after launch the count becomes 1 and GameStart is
                // requested, and from the second visit on the MainMenu placement is used.
                if (mainMenuCount > 1)
                {
                    currentAdPlacement = AdPlacement.MainMenu;
                    doFlurryBackup = true;
                    DoPlayHavenRequest(phMainMenu);
                }
                else
                {
                    ProcessTrigger(AdTrigger.GameStart);
                }

                break;

            case AdTrigger.MoreGames:
                moreGamesCount++;

                GeneratedPlugin.DebugLog("ZaxxonAdManager - ProcessTrigger @MoreGames x" + moreGamesCount.ToString());

                currentAdPlacement = AdPlacement.MoreGames;
                DoPlayHavenRequest(phMoreGames);

                break;

            case AdTrigger.WillEnterStore:
                // Only arms the flag; no counter changes and no ad is requested.
                willEnterStore = true;
                break;

            case AdTrigger.StoreEnter:

                storeEnterCount++;

                GeneratedPlugin.DebugLog("ZaxxonAdManager - ProcessTrigger @StoreEnter x" + storeEnterCount.ToString());

                // storeEnterCount counts every entry, while storeVisitCount counts only announced
                // ones, and only those request an ad.
                if (willEnterStore == true)
                {
                    willEnterStore = false;
                    storeVisitCount++;

                    currentAdPlacement = AdPlacement.StoreEnter;
                    doFlurryBackup = true;
                    DoPlayHavenRequest(phStoreEnter);
                }

                break;

            case AdTrigger.WillExitStore:
                willExitStore = true;
                break;

            case AdTrigger.StoreExit:

                storeExitCount++;

                GeneratedPlugin.DebugLog("ZaxxonAdManager - ProcessTrigger @StoreExit x" + storeExitCount.ToString());

                // A second StoreExit without a new WillExitStore requests nothing.
                if (willExitStore == true)
                {
                    willExitStore = false;

                    currentAdPlacement = AdPlacement.StoreExit;
                    doFlurryBackup = true;
                    DoPlayHavenRequest(phStoreExit);
                }

                break;

            case AdTrigger.WillEnterRealStore:
                willEnterRealStore = true;
                break;

            case AdTrigger.RealStoreEnter:

                realStoreEnterCount++;

                GeneratedPlugin.DebugLog("ZaxxonAdManager - ProcessTrigger @RealStoreEnter x" + realStoreEnterCount.ToString());

                // Real-store entries only count the visit; no ad is requested for them.
                if (willEnterRealStore == true)
                {
                    willEnterRealStore = false;
                    realStoreVisitCount++;
                }

                break;

            case AdTrigger.WillExitRealStore:
                willExitRealStore = true;
                break;

            case AdTrigger.RealStoreExit:

                realStoreExitCount++;

                GeneratedPlugin.DebugLog("ZaxxonAdManager - ProcessTrigger @RealStoreExit x" + realStoreExitCount.ToString());

                if (willExitRealStore == true)
                {
                    willExitRealStore = false;

                    currentAdPlacement = AdPlacement.RealStoreExit;
                    doFlurryBackup = true;
                    DoPlayHavenRequest(phRealStoreExit);
                }

                break;

            case AdTrigger.WillShowPlayerResults:
                willShowPlayerResults = true;
                break;

            case AdTrigger.PlayerResults:

                playerResultsCount++;

                GeneratedPlugin.DebugLog("ZaxxonAdManager - ProcessTrigger @PlayerResults x" + playerResultsCount.ToString());

                if (willShowPlayerResults == true)
                {
                    willShowPlayerResults = false;

                    {
                        xGamesPlayedCount++;
                        // Counted per session, every seventh announced results screen (7, 14, 21)
                        // requests XGamesPlayed with no Flurry fallback; the rest request
                        // PlayerResults with the fallback.
                        if (xGamesPlayedCount % 7 == 0)
                        {
                            currentAdPlacement = AdPlacement.XGamesPlayed;
                            DoPlayHavenRequest(phXGamesPlayed);
                        }
                        else
                        {
                            currentAdPlacement = AdPlacement.PlayerResults;
                            doFlurryBackup = true;
                            DoPlayHavenRequest(phPlayerResults);
                        }
                    }
                }

                break;

            case AdTrigger.CoinCanceller:

                coinCancellerCount++;

                GeneratedPlugin.DebugLog("ZaxxonAdManager - ProcessTrigger @CoinCanceller x" + coinCancellerCount.ToString());

                // Only every third cancellation in a session requests an ad, with no Flurry
                // fallback: counts 3, 6 and 9 do, counts 1, 2 and 4 do not.
                if (coinCancellerCount % 3 == 0)
                {
                    currentAdPlacement = AdPlacement.CoinCanceller;
                    DoPlayHavenRequest(phCoinCanceller);
                }

                break;
        }
    }

    /// <summary>
    /// Sends the request to the placement's own object and marks an ad as showing; when PlayHaven
    /// is not ready it tries Flurry only if doFlurryBackup is set, and otherwise does nothing.
    /// </summary>
    private void DoPlayHavenRequest(GameObject ph)
    {
        GeneratedPlugin.DebugLog("DoPlayHavenRequest :: phReady=" + playhavenReady.ToString() + ", flurryBackup=" + doFlurryBackup.ToString() + ", phGO=" + ph.name);

        if (playhavenReady == true)
        {
            // Removing before adding keeps a single subscription however many requests are made,
            // so the handler runs once per dismissal.
            playHaven.OnDismissContent -= HandlePlayHavenOnDismissContent;
            playHaven.OnDismissContent += HandlePlayHavenOnDismissContent;

            // SendMessage calls the method by name on the object's components; with no receiver
            // Unity logs an error instead of throwing.
            ph.SendMessage("RequestPlayHavenContent");
            // Set before the ad appears, so the next app resume is treated as caused by the ad.
            pausedByAd = true;
            showingPlayHaven = true;
        }
        else if (doFlurryBackup == true)
        {
            DoFlurryRequest(currentAdPlacement);
        }
    }

    private void DoFlurryRequest(AdPlacement placement)
    {
        // Cleared first, even when Flurry is disabled, so one placement never triggers a second
        // fallback.
        doFlurryBackup = false;

        if (flurryAdEnabled == true)
        {
            // Placements not listed below, such as MoreGames, leave the space as "none".
            string space = "none";

            switch (placement)
            {
                case AdPlacement.GameStart:
                    space = "game_start";
                    break;
                case AdPlacement.StoreEnter:
                    space = "store_open";
                    break;
                case AdPlacement.MainMenu:
                    space = "main_menu";
                    break;
                case AdPlacement.PlayerResults:
                    space = "player_results";
                    break;
                case AdPlacement.StoreExit:
                    space = "store_close";
                    break;
                case AdPlacement.RealStoreExit:
                    space = "real_store_close";
                    break;
                default:
                    break;
            }

            GeneratedPlugin.DebugLog("DoFlurryRequest for " + placement.ToString() + " -- " + space);

            // Set before the calls so showingAd and the resume check already see the interstitial.
            showingFlurryClips = true;
            pausedByAd = true;

            // Fetches and then displays for the same space name and placement type.
            FlurryAndroid.fetchAdsForSpace(space, FlurryAdPlacement.INTERSTITIAL_RESUME);
            FlurryAndroid.displayAd(space, FlurryAdPlacement.INTERSTITIAL_RESUME, 2);
        }
    }

    #region PlayHaven handlers
    public void PlayHavenOnPurchasePresented(int requestId, PlayHaven.Purchase purchase)
    {
        // Set before the purchase starts, so the PurchaseManager callbacks report back to
        // PlayHaven and a cancellation is not counted as a coin-canceller event.
        doingPlayHavenVGP = true;

        GeneratedPlugin.DebugLog("PlayHaven Purchase Presented " + purchase.ToString());

        {
            AttemptPlayHavenPurchase(purchase);
        }
    }

    private void AttemptPlayHavenPurchase(PlayHaven.Purchase purchase)
    {
        // Only the offer's product identifier is used to find the store entry.
        TryPurchase(purchase.productIdentifier);
    }

    private void PlayHavenPurchaseDone(PlayHaven.PurchaseResolution resolution)
    {
        playHaven.ProductPurchaseResolutionRequest(resolution);

        // Clearing the flag returns later cancellations to the CoinCanceller route.
        doingPlayHavenVGP = false;
    }

    /// <summary>
    /// Starts a PurchaseManager purchase for the first store entry whose identifier matches; when
    /// the store data is missing or nothing matches, a PlayHaven offer is resolved as Failed at
    /// once.
    /// </summary>
    private void TryPurchase(string productIdentifier)
    {
        RealCurrencyPurchaseData iapData = (RealCurrencyPurchaseData)JsonManager.JsonData["assets/template/resources/real_currency_store.json.txt"];
        if (null == iapData)
        {
            GeneratedPlugin.DebugLogError("unable to get assets/template/resources/real_currency_store.json.txt");
        }
        else
        {
            for (int i = 0; i < iapData.entries.Length; ++i)
            {
                if (iapData.entries[i].ProductIdentifier == productIdentifier)
                {
                    // Added for this purchase and removed in PurchaseFinished; the cancel event is
                    // not added because Start subscribes to it for good.
                    PurchaseManager.purchaseSuceeded += onPurchaseSucceeded;
                    PurchaseManager.purchaseFailed += onPurchaseFailed;

                    PurchaseManager.Purchase(iapData.entries[i]);

                    // Returning skips the failure report below; the result arrives later through
                    // the event handlers.
                    return;
                }
            }
        }

        if (doingPlayHavenVGP == true)
        {
            PlayHavenPurchaseDone(PlayHaven.PurchaseResolution.Failed);
        }
    }

    /// <summary>
    /// Status 1, 0 and -1 map to Success, Cancelled and Failed; other values only unsubscribe.
    /// Results go to PlayHaven only during a PlayHaven offer.
    /// </summary>
    private void PurchaseFinished(int status)
    {
        PurchaseManager.purchaseSuceeded -= onPurchaseSucceeded;
        PurchaseManager.purchaseFailed -= onPurchaseFailed;

        switch (status)
        {
            case 1:
                if (doingPlayHavenVGP == true)
                {
                    PlayHavenPurchaseDone(PlayHaven.PurchaseResolution.Success);
                }
                break;
            case 0:
                if (doingPlayHavenVGP == true)
                {
                    PlayHavenPurchaseDone(PlayHaven.PurchaseResolution.Cancelled);
                }
                break;
            case -1:
                if (doingPlayHavenVGP == true)
                {
                    PlayHavenPurchaseDone(PlayHaven.PurchaseResolution.Failed);
                }
                break;
        }
    }

    private void onPurchaseSucceeded()
    {
        PurchaseFinished(1);
    }

    /// <summary>
    /// Runs for every cancelled purchase. During a PlayHaven offer the cancellation is reported
    /// back; otherwise it counts toward the CoinCanceller ad, requested on every third such
    /// cancellation.
    /// </summary>
    private void onPurchaseCancelled()
    {
        if (doingPlayHavenVGP == true)
        {
            PurchaseFinished(0);
        }
        else
        {
            ProcessTrigger(AdTrigger.CoinCanceller);
        }
    }

    private void onPurchaseFailed()
    {
        PurchaseFinished(-1);
    }

    /// <summary>
    /// Entry point for ZaxxonAdReward: logs the placement, records an analytics event, then grants
    /// the reward by its name and quantity.
    /// </summary>
    public void PlayHavenReward(PlayHaven.Reward reward, AdPlacement placement)
    {
        GeneratedPlugin.DebugLog("PlayHaven Reward @" + placement.ToString() + " = " + reward.ToString());

        Analytics.Event("PlayHaven Reward Given", reward.ToString());

        RewardPlayerItem(reward.name, reward.quantity);
    }

    /// <summary>
    /// Coins are added and saved directly, consumables are granted once per unit, levelled items
    /// grant the next tier not yet owned per unit, and ships and decals are granted only if not
    /// owned. Unknown names grant nothing.
    /// </summary>
    private void RewardPlayerItem(string item, int amount)
    {
        switch (item)
        {
            case "z_coins":
                // Coins skip AttemptPurchase and are saved immediately.
                InventoryManager.instance.baseCurrency += amount;
                SaveDataInterface.Save();
                break;

            case "auto_repair":
                RewardPlayerConsumable(350629903, amount);
                break;

            case "light_speed_boost":
                RewardPlayerConsumable(1257958486, amount);
                break;

            case "warp_speed_boost":
                RewardPlayerConsumable(1131439477, amount);
                break;

            case "auto_pilot":

                // Each unit grants the first id in the list whose count is zero or less, so once
                // all five are owned more units grant nothing. With 11 owned, the first unit
                // grants 12, and the second grants 13 only if that grant made 12's count positive.
                for (int i = 0; i < amount; ++i)
                {
                    if (InventoryManager.instance.GetItemCount(11) <= 0)
                    {
                        RewardPlayerLevelledItem(11);
                    }
                    else if (InventoryManager.instance.GetItemCount(12) <= 0)
                    {
                        RewardPlayerLevelledItem(12);
                    }
                    else if (InventoryManager.instance.GetItemCount(13) <= 0)
                    {
                        RewardPlayerLevelledItem(13);
                    }
                    else if (InventoryManager.instance.GetItemCount(14) <= 0)
                    {
                        RewardPlayerLevelledItem(14);
                    }
                    else if (InventoryManager.instance.GetItemCount(15) <= 0)
                    {
                        RewardPlayerLevelledItem(15);
                    }
                }

                break;

            // The cases from here to weapon_system follow the auto_pilot rule, each with its own
            // five ids in tier order.
            case "super_coin":

                for (int i = 0; i < amount; ++i)
                {
                    if (InventoryManager.instance.GetItemCount(1277601020) <= 0)
                    {
                        RewardPlayerLevelledItem(1277601020);
                    }
                    else if (InventoryManager.instance.GetItemCount(50444299) <= 0)
                    {
                        RewardPlayerLevelledItem(50444299);
                    }
                    else if (InventoryManager.instance.GetItemCount(2023586196) <= 0)
                    {
                        RewardPlayerLevelledItem(2023586196);
                    }
                    else if (InventoryManager.instance.GetItemCount(1970050796) <= 0)
                    {
                        RewardPlayerLevelledItem(1970050796);
                    }
                    else if (InventoryManager.instance.GetItemCount(309320818) <= 0)
                    {
                        RewardPlayerLevelledItem(309320818);
                    }
                }
                break;

            case "multiplier":

                for (int i = 0; i < amount; ++i)
                {
                    if (InventoryManager.instance.GetItemCount(681547085) <= 0)
                    {
                        RewardPlayerLevelledItem(681547085);
                    }
                    else if (InventoryManager.instance.GetItemCount(1401238815) <= 0)
                    {
                        RewardPlayerLevelledItem(1401238815);
                    }
                    else if (InventoryManager.instance.GetItemCount(41432517) <= 0)
                    {
                        RewardPlayerLevelledItem(41432517);
                    }
                    else if (InventoryManager.instance.GetItemCount(1228052181) <= 0)
                    {
                        RewardPlayerLevelledItem(1228052181);
                    }
                    else if (InventoryManager.instance.GetItemCount(760746721) <= 0)
                    {
                        RewardPlayerLevelledItem(760746721);
                    }
                }
                break;

            case "cloaking_device":

                for (int i = 0; i < amount; ++i)
                {
                    if (InventoryManager.instance.GetItemCount(1163594831) <= 0)
                    {
                        RewardPlayerLevelledItem(1163594831);
                    }
                    else if (InventoryManager.instance.GetItemCount(988475491) <= 0)
                    {
                        RewardPlayerLevelledItem(988475491);
                    }
                    else if (InventoryManager.instance.GetItemCount(944055177) <= 0)
                    {
                        RewardPlayerLevelledItem(944055177);
                    }
                    else if (InventoryManager.instance.GetItemCount(251056957) <= 0)
                    {
                        RewardPlayerLevelledItem(251056957);
                    }
                    else if (InventoryManager.instance.GetItemCount(164463640) <= 0)
                    {
                        RewardPlayerLevelledItem(164463640);
                    }
                }
                break;

            case "coin_collector":

                for (int i = 0; i < amount; ++i)
                {
                    if (InventoryManager.instance.GetItemCount(1364104185) <= 0)
                    {
                        RewardPlayerLevelledItem(1364104185);
                    }
                    else if (InventoryManager.instance.GetItemCount(1615398260) <= 0)
                    {
                        RewardPlayerLevelledItem(1615398260);
                    }
                    else if (InventoryManager.instance.GetItemCount(1194823346) <= 0)
                    {
                        RewardPlayerLevelledItem(1194823346);
                    }
                    else if (InventoryManager.instance.GetItemCount(1121902658) <= 0)
                    {
                        RewardPlayerLevelledItem(1121902658);
                    }
                    else if (InventoryManager.instance.GetItemCount(1956310553) <= 0)
                    {
                        RewardPlayerLevelledItem(1956310553);
                    }
                }
                break;

            case "coin_values":

                for (int i = 0; i < amount; ++i)
                {
                    if (InventoryManager.instance.GetItemCount(348994884) <= 0)
                    {
                        RewardPlayerLevelledItem(348994884);
                    }
                    else if (InventoryManager.instance.GetItemCount(1848215230) <= 0)
                    {
                        RewardPlayerLevelledItem(1848215230);
                    }
                    else if (InventoryManager.instance.GetItemCount(2034045219) <= 0)
                    {
                        RewardPlayerLevelledItem(2034045219);
                    }
                    else if (InventoryManager.instance.GetItemCount(1270373622) <= 0)
                    {
                        RewardPlayerLevelledItem(1270373622);
                    }
                    else if (InventoryManager.instance.GetItemCount(511259568) <= 0)
                    {
                        RewardPlayerLevelledItem(511259568);
                    }
                }
                break;

            case "weapon_system":

                for (int i = 0; i < amount; ++i)
                {
                    if (InventoryManager.instance.GetItemCount(348345725) <= 0)
                    {
                        RewardPlayerLevelledItem(348345725);
                    }
                    else if (InventoryManager.instance.GetItemCount(2039320020) <= 0)
                    {
                        RewardPlayerLevelledItem(2039320020);
                    }
                    else if (InventoryManager.instance.GetItemCount(1225452529) <= 0)
                    {
                        RewardPlayerLevelledItem(1225452529);
                    }
                    else if (InventoryManager.instance.GetItemCount(637277798) <= 0)
                    {
                        RewardPlayerLevelledItem(637277798);
                    }
                    else if (InventoryManager.instance.GetItemCount(777469436) <= 0)
                    {
                        RewardPlayerLevelledItem(777469436);
                    }
                }
                break;

            case "ship_bastion_interceptor":
                // Ships and decals are one-off unlocks: the reward quantity is ignored, and
                // nothing is granted if the item is already owned.
                RewardPlayerEquipable(1181537803);
                break;

            case "ship_anvil_warhawk":
                RewardPlayerEquipable(209248502);
                break;

            case "ship_sto_infiltrator":
                RewardPlayerEquipable(2075193757);
                break;

            case "ship_primordial_raptor":
                RewardPlayerEquipable(359708488);
                break;

            case "ship_valtech_escort":
                RewardPlayerEquipable(1521230205);
                break;

            case "decal_omnicron":
                RewardPlayerEquipable(1377573033);
                break;

            case "decal_nobunaga":
                RewardPlayerEquipable(526656429);
                break;

            case "decal_sakura":
                RewardPlayerEquipable(1883577570);
                break;

            case "decal_gas_mask":
                RewardPlayerEquipable(1742230816);
                break;

            case "decal_ginger":
                RewardPlayerEquipable(642267390);
                break;
        }
    }

    /// <summary>
    /// Calls AttemptPurchase(0, 0, id) once per unit; a failure is only logged, so later units are
    /// still tried.
    /// </summary>
    private void RewardPlayerConsumable(int id, int amount)
    {
        for (int i = 0; i < amount; ++i)
        {
            if (InventoryManager.instance.AttemptPurchase(0, 0, id))
            {
                GeneratedPlugin.DebugLog("Reward of consumable item " + id.ToString() + " succeeded");
            }
            else
            {
                GeneratedPlugin.DebugLog("Reward of consumable item " + id.ToString() + " failed");
            }
        }
    }

    private void RewardPlayerEquipable(int id)
    {
        // Checked first, so a duplicate reward is logged and dropped rather than stacked.
        if (InventoryManager.instance.GetItemCount(id) <= 0)
        {
            if (InventoryManager.instance.AttemptPurchase(0, 0, id))
            {
                GeneratedPlugin.DebugLog("Reward of equipable item " + id.ToString() + " succeeded");
            }
            else
            {
                GeneratedPlugin.DebugLog("Reward of equipable item " + id.ToString() + " failed");
            }
        }
        else
        {
            GeneratedPlugin.DebugLog("Reward of equipable item " + id.ToString() + " failed.  Player has item.");
        }
    }

    private void RewardPlayerLevelledItem(int id)
    {
        // Grants a single unit; the caller chooses which tier id to grant.
        if (InventoryManager.instance.AttemptPurchase(0, 0, id))
        {
            GeneratedPlugin.DebugLog("Reward of leveled item " + id.ToString() + " succeeded");
        }
        else
        {
            GeneratedPlugin.DebugLog("Reward of leveled item " + id.ToString() + " failed");
        }
    }

    private void PlayHavenOpenRequestSuccess(int requestId)
    {
        // This handler is never subscribed, so readiness is otherwise only set
        // from OpenNotification in Start.
        playhavenReady = true;
    }

    void HandlePlayHavenOnDismissContent(int requestId, PlayHaven.DismissType dismissType)
    {
        // Cleared on any dismissal; only a button dismissal of a placement that allowed fallback
        // goes on to a Flurry interstitial for the placement recorded by the last request.
        showingPlayHaven = false;

        GeneratedPlugin.DebugLog("HandlePlayHavenOnDismissContent for " + requestId.ToString() + " with " + dismissType.ToString());

        if ((dismissType == PlayHaven.DismissType.ButtonDismiss) && (doFlurryBackup == true))
        {
            DoFlurryRequest(currentAdPlacement);
        }
    }
    #endregion
}
