/*
 * One build's synced settings: link strings, an offer-wall flag and an ad A/B choice. The choice
 * is rolled once, the first time either ad query runs, and then held for the object's lifetime.
 */
using UnityEngine;
[System.Serializable]
public class SynchedBuildData
{
    public string buildName;
    public string twitterURL;
    public string facebookURL;
    public string appleReviewURL;
    public string moreGamesURL;
    public bool moreGamesOfferWall;

    public ABSetting ad_ABSetting = ABSetting.A_OR_B;
    public float ad_interstitialFrequency = 180f;

    private bool useAdA;
    private bool useAdB;
    private bool adsInitialized = false;

    private void InitializeAds ()
    {
        if(adsInitialized)
            return;

        //Roll for play
        float value = Random.value;

        // With A_OR_B, a roll of 0.7 enables only A (interstitials) and a roll of 0.3 enables only
        // B (banners). A and B fix the choice, and A_AND_B enables both.
        useAdA = (ad_ABSetting == ABSetting.A || ad_ABSetting == ABSetting.A_AND_B || (ad_ABSetting == ABSetting.A_OR_B && value >= .5f));
        useAdB = (ad_ABSetting == ABSetting.B || ad_ABSetting == ABSetting.A_AND_B || (ad_ABSetting == ABSetting.A_OR_B && value < .5f));
        adsInitialized = true;
    }

    public bool ShowBannerAds ()
    {
        InitializeAds();
        return useAdB;
    }

    public bool ShowInterstitialAds ()
    {
        InitializeAds();
        return useAdA;
    }
}
