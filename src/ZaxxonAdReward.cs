/*
 * Passes each reward from OnPlayHavenRewardGiven, with this object's placement, to
 * ZaxxonAdManager.
 */
using UnityEngine;

public class ZaxxonAdReward : MonoBehaviour 
{
    public ZaxxonAdManager.AdPlacement placement;
    
    void OnPlayHavenRewardGiven(PlayHaven.Reward reward)
    {
        ZaxxonAdManager.instance.PlayHavenReward(reward, placement);
    }
}
