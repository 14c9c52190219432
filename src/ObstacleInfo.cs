/*
 * Enums that classify items by category, difficulty, type and powerup; each Num entry equals the
 * count of the entries above it.
 */
using UnityEngine;

public enum ObstacleCategory
{
    Coins = 0, Powerups, Obstacles, NumObstacleCategories,
}

public enum ObstacleDifficulty
{
    None = 0, Easy, Hard, NumObstacleDifficulties,
}

public enum ObstacleType
{
    NonObstacle = 0, SimpleObstacle, MultiObstacle, Destructable, NumObstacleTypes,
}

public enum PowerupTypes
{
    None = 0,
    AutoPilot,
    SuperCoin,
    Multiplier,
    CloakingDevice,
    DestroyObstacle,
    CoinCollector,

    /// <summary>
    /// Equals 7, counting None and the six powerups above; CoinValues and WeaponsSystem fall
    /// outside this count.
    /// </summary>
    NUM_SPAWNABLE_POWERUPS,

    CoinValues,

    WeaponsSystem,

    NUM_POWERUPS,
}
