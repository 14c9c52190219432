/*
 * Prompts the player to review the app through the Etcetera Android plugin, using settings that
 * Init loads from JSON. Amazon builds skip both loading and prompting. The static initialized flag
 * keeps both ask methods silent until the settings load.
 */
using UnityEngine;

public class ReviewManager : Saveable
{
    /// <summary>
    /// Static, so the settings loaded by one Init serve the static ask methods.
    /// </summary>
    private static ReviewSettingsData data;
    private static bool initialized = false;

    public static ReviewManager instance
    {
        get
        {
            return Singleton<ReviewManager>.instance;
        }
    }

    public override void Init()
    {
        if (MasterObject.build.amazonIAP)
        {
            return;
        }

        data = (ReviewSettingsData) JsonManager.JsonData["assets/template/resources/review_settings.json.txt"];
        if (data == null)
        {
            GeneratedPlugin.DebugLogError("unable to get assets/template/resources/review_settings.json.txt");
            return;
        }

        // initialized is set only once data is non-null, so the ask methods never read null
        // settings.
        initialized = true;
    }

    public static void AskForReview()
    {
        if (!initialized || MasterObject.build.amazonIAP)
        {
            return;
        }

        // Passes the launch count and hours between prompts from the settings, along with a fixed
        // 0 as the second argument.
        EtceteraAndroid.askForReview(data.launchCount, 0 /*not needed*/, data.hoursBetweenPrompts, Util.GetLocalizedString(data.title), Util.GetLocalizedString(data.message), MasterObject.build.bundleIdentifier);
    }

    public static void AskForReviewNow()
    {
        if (!initialized || MasterObject.build.amazonIAP)
        {
            return;
        }

        // Localized title and message come from the immediate-prompt settings.
        EtceteraAndroid.askForReviewNow(Util.GetLocalizedString(data.immediateTitle), Util.GetLocalizedString(data.immediateMessage), MasterObject.build.bundleIdentifier);
    }
}
