/*
 * Tutorial events; NumControlTypes equals 4, the count of the entries above it.
 */
using UnityEngine;
 
public enum TutorialEvent
{
    None,
    Swipe,
    Shoot,
    TutorialComplete,

    NumControlTypes
}
