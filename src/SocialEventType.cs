using UnityEngine;

public enum SocialEventType
{
    /// <summary>
    /// Kind of social action.
    /// </summary>
    Facebook,
    Twitter,
    AskForReview,
}
