/*
 * Powerup phases: Activating 0, Active 1, Deactivating 2, and Done at -1.
 */
using UnityEngine;

public enum PowerupState
{
    Done = -1,
    Activating = 0,
    Active = 1,
    Deactivating = 2,
    
}
