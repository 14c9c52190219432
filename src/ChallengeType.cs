using UnityEngine;

public enum ChallengeType
{
    /// <summary>
    /// Whether a goal is a challenge or an achievement.
    /// </summary>
    Challenge,
    Achievement
}
