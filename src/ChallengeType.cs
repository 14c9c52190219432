/*
 * Tells a challenge from an achievement: Challenge is 0 and Achievement is 1.
 */
using UnityEngine;

public enum ChallengeType
{
    Challenge,
    Achievement
}
