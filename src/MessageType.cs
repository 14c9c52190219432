/*
 * Message kinds: System, HelpFriendRequest and HelpFriendReward.
 */
using UnityEngine;

public enum MessageType
{
    System,
    HelpFriendRequest,
    HelpFriendReward
}
