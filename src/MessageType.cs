using UnityEngine;

public enum MessageType
{
    /// <summary>
    /// Kind of message the game shows.
    /// </summary>
    System,
    HelpFriendRequest,
    HelpFriendReward
}
