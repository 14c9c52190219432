/*
 * Social actions: Facebook, Twitter, or asking for a review.
 */
using UnityEngine;

public enum SocialEventType
{
    Facebook,
    Twitter,
    AskForReview,
}
