/*
 * Holds one set of level-generation tuning values. Static arrays, shared by every instance, count
 * how many obstacle sets of each category, difficulty and type have spawned. CanSpawnObstacle
 * compares the current counts against limits always read from GameManager.curTuningData, and
 * LogSpawnOfObstacle increments both the current and the lifetime counts. After each log,
 * CheckForWeightResets zeroes the current counts of any group whose members are all at their
 * limit, so spawning cycles through the allowed mix. Lifetime totals are cleared only by
 * ClearTotalSpawnCounts, and DumpCounts writes both sets of counts to the log.
 */
using UnityEngine;
[System.Serializable]
public class TuningDataEntry
{
    public string name;
    public float timeScale = 1f;
    public float distanceThreshold;

    //This value determines the chance to attempt to spawn a short hallway with more coins rather than obstacles (1-100%)
    public int shortHallwayPercentChance = 5;

    //These values determine how long the hallway gets
    public int minNumberOfHallwaySegments = 2;
    public int maxNumberOfHallwaySegments = 5;


    //This value determines how much to skip the next line of obstacles by if the skip trigger occurs.
    public float skipObstacleChance;

    //This value determines if all obstacle spawning will be delayed (hence, the first X units will be clean) so the player is able to start with some momentum.
    public float minDistanceBeforeAnyObstacles = 100f;

    //These values determine how far along the level before the game can even CONSIDER spawning another set of obstacles.
    public float minDistanceBetweenObstacles = 50f;
    public float maxDistanceBetweenObstacles = 250f;


    //Weights are relative amounts of how many times the game can spawn a given obstacle family/class/type/rule


    //Shared category weights - related to ObstacleCategory enum
    public int categoryWeight_Coins = 2;
    /// <summary>
    /// IsCategoryMaxed reads these category limits. With the defaults 2, 1 and 2, one cycle allows
    /// two coin sets, one powerup set and two obstacle sets before CheckForWeightResets clears the
    /// category counts.
    /// </summary>
    public int categoryWeight_Powerups = 1;
    public int categoryWeight_Obstacles = 2;

    //Coin-related difficulties
    public int difficultyWeight_Coins_Easy = 1;
    /// <summary>
    /// This defaults to 0, and IsDifficultyMaxed treats a count of 0 against a limit of 0 as maxed,
    /// so hard coin sets are refused until the data gives a positive value.
    /// </summary>
    public int difficultyWeight_Coins_Hard;

    //Obstacle-related difficulties
    public int difficultyWeight_Obstacles_Easy = 1;
    /// <summary>
    /// Like the hard coin limit, a value left at 0 means hard obstacle sets never pass the
    /// difficulty check.
    /// </summary>
    public int difficultyWeight_Obstacles_Hard;

    //Obstacle type rules (Simple, multi, destructable)
    public int obstacleWeight_Simple;
    /// <summary>
    /// All three type limits default to 0, which makes every type maxed. IsObstacleTypeMaxed runs
    /// for every set in the Obstacles category, destructables included, so that category spawns
    /// nothing until these are set.
    /// </summary>
    public int obstacleWeight_Multi;
    public int obstacleWeight_Destructable;



    /// <summary>
    /// These are current-cycle counts, indexed by the integer value of the matching enum. Because
    /// they are static, they are shared across all entries and persist until cleared.
    /// </summary>
    public static int[] categoryWeights = new int[(int)ObstacleCategory.NumObstacleCategories];
    public static int[] difficultyWeights_Coins = new int[(int)ObstacleDifficulty.NumObstacleDifficulties];
    public static int[] difficultyWeights_Obstacles = new int[(int)ObstacleDifficulty.NumObstacleDifficulties];
    public static int[] obstacleWeights = new int[(int)ObstacleType.NumObstacleTypes];


    /// <summary>
    /// Lifetime counts are incremented alongside the current ones. CheckForWeightResets and
    /// ClearSpawnCounts leave them untouched, and only ClearTotalSpawnCounts zeroes them.
    /// </summary>
    public static int[] total_categoryWeights = new int[(int)ObstacleCategory.NumObstacleCategories];
    public static int[] total_difficultyWeights_Coins = new int[(int)ObstacleDifficulty.NumObstacleDifficulties];
    public static int[] total_difficultyWeights_Obstacles = new int[(int)ObstacleDifficulty.NumObstacleDifficulties];
    public static int[] total_obstacleWeights = new int[(int)ObstacleType.NumObstacleTypes];

    /// <summary>
    /// Three checks run in order, and the first that fails refuses the spawn. The category limit
    /// always applies. The difficulty limit is skipped for Powerups and for Destructable types. The
    /// type limit applies only to the Obstacles category. This method only reads counts; nothing is
    /// recorded until LogSpawnOfObstacle runs.
    /// </summary>
    public static bool CanSpawnObstacle (LegoObstacle lo)
    {
        //Category weight check
        if(IsCategoryMaxed(lo.category))
            return false;

        //Difficulty check
        if(lo.category != ObstacleCategory.Powerups && lo.type != ObstacleType.Destructable && IsDifficultyMaxed(lo.category, lo.difficulty))
            return false;

        //Obstacle type check
        if(lo.category == ObstacleCategory.Obstacles && IsObstacleTypeMaxed(lo.type))
            return false;
        
        return true;
    }

    /// <summary>
    /// The current count is compared against the matching limit on GameManager.curTuningData. For
    /// example, with categoryWeight_Coins at 2 and two coin spawns logged, the next coin request
    /// finds 2 &gt;= 2 and is refused. Powerups are also maxed whenever
    /// GameManager.instance.canSpawnPowerups is false, whatever the count.
    /// </summary>
    private static bool IsCategoryMaxed (ObstacleCategory category)
    {
        int curWeight = categoryWeights[(int)category];

        switch(category)
        {
            case ObstacleCategory.Coins:
                return (curWeight >= GameManager.curTuningData.categoryWeight_Coins);
            case ObstacleCategory.Powerups:
                return (curWeight >= GameManager.curTuningData.categoryWeight_Powerups || !GameManager.instance.canSpawnPowerups);
            case ObstacleCategory.Obstacles:
                return (curWeight >= GameManager.curTuningData.categoryWeight_Obstacles);
        }
        // Any category value outside the three cases counts as maxed, so it never holds back a
        // reset in CheckForWeightResets.
        return true;
    }

    /// <summary>
    /// Both arrays are read at the difficulty index, but only the one matching the category is
    /// compared.
    /// </summary>
    private static bool IsDifficultyMaxed (ObstacleCategory category, ObstacleDifficulty difficulty)
    {
        int curWeight_c = difficultyWeights_Coins[(int)difficulty];
        int curWeight_o = difficultyWeights_Obstacles[(int)difficulty];

        switch(difficulty)
        {
            case ObstacleDifficulty.Easy:
                if(category == ObstacleCategory.Coins)
                    return (curWeight_c >= GameManager.curTuningData.difficultyWeight_Coins_Easy);
                if(category == ObstacleCategory.Obstacles)
                    return (curWeight_o >= GameManager.curTuningData.difficultyWeight_Obstacles_Easy);
                break;
            case ObstacleDifficulty.Hard:
                if(category == ObstacleCategory.Coins)
                    return (curWeight_c >= GameManager.curTuningData.difficultyWeight_Coins_Hard);
                if(category == ObstacleCategory.Obstacles)
                    return (curWeight_o >= GameManager.curTuningData.difficultyWeight_Obstacles_Hard);
                break;
        }
        // Difficulties other than Easy and Hard, and categories other than Coins and Obstacles,
        // report maxed. This lets the extra index in each difficulty array count as full during
        // CheckForWeightResets.
        return true;
    }

    /// <summary>
    /// This uses the same pattern as the category check, with limits taken from the three
    /// obstacleWeight fields.
    /// </summary>
    private static bool IsObstacleTypeMaxed (ObstacleType type)
    {
        int curWeight = obstacleWeights[(int)type];

        switch(type)
        {
            case ObstacleType.SimpleObstacle:
                return (curWeight >= GameManager.curTuningData.obstacleWeight_Simple);
            case ObstacleType.MultiObstacle:
                return (curWeight >= GameManager.curTuningData.obstacleWeight_Multi);
            case ObstacleType.Destructable:
                return (curWeight >= GameManager.curTuningData.obstacleWeight_Destructable);
        }

        // Types outside the three cases report maxed.
        return true;
    }

    /// <summary>
    /// The category counts are always incremented. Coins then add to the coin difficulty counts,
    /// while every other category, Powerups included, adds to both the obstacle difficulty counts
    /// and the type counts. Each increment hits both the current and the lifetime array. The reset
    /// check runs last, so a log that fills the final slot of a group starts the next cycle at
    /// once.
    /// </summary>
    public static void LogSpawnOfObstacle (LegoObstacle lo)
    {
        categoryWeights[(int)lo.category]++;
        total_categoryWeights[(int)lo.category]++;

        //Coin vs obstacle
        if(lo.category == ObstacleCategory.Coins)
        {
            difficultyWeights_Coins[(int)lo.difficulty]++;
            total_difficultyWeights_Coins[(int)lo.difficulty]++;
        }
        else
        {
            difficultyWeights_Obstacles[(int)lo.difficulty]++;
            total_difficultyWeights_Obstacles[(int)lo.difficulty]++;

            obstacleWeights[(int)lo.type]++;
            total_obstacleWeights[(int)lo.type]++;
        }

        CheckForWeightResets();
    }

    //This function essentially checks to see if a given category/difficulty/obstacle type is completely maxed out before resetting them all.
    //We want to have equal chances of categories (or difficult, or obstacle type) all actually spawn.
    //If we reach a certain count of each, we shouldn't have the ability to keep spawning them to extintion.
    public static void CheckForWeightResets ()
    {
        // Each flag starts true and is cleared as soon as one member of its group is below its
        // limit. For example, with powerups disabled, Powerups always reports maxed, so under the
        // default limits the category counts reset once two coin sets and two obstacle sets are
        // logged.
        bool categoryReset = true;
        bool difficultyReset_Coins = true, difficultyReset_Obstacles = true;
        bool obstacleReset = true;

        for(int i = 0; i < categoryWeights.Length; i++)
        {
            if(!IsCategoryMaxed((ObstacleCategory)i))
            {
                categoryReset = false;
                break;
            }
        }


        for(int i = 0; i < difficultyWeights_Coins.Length; i++)
        {
            if(!IsDifficultyMaxed(ObstacleCategory.Coins, (ObstacleDifficulty)i))
            {
                difficultyReset_Coins = false;
                break;
            }
        }

        for(int i = 0; i < difficultyWeights_Obstacles.Length; i++)
        {
            if(!IsDifficultyMaxed(ObstacleCategory.Obstacles, (ObstacleDifficulty)i))
            {
                difficultyReset_Obstacles = false;
                break;
            }
        }

        for(int i = 0; i < obstacleWeights.Length; i++)
        {
            if(!IsObstacleTypeMaxed((ObstacleType)i))
            {
                obstacleReset = false;
                break;
            }
        }

        // The four groups reset independently and only lose their current counts. A group with any
        // member still under its limit keeps its counts.
        if(categoryReset)
            ClearArray(categoryWeights);

        if(difficultyReset_Coins)
            ClearArray(difficultyWeights_Coins);
        
        if(difficultyReset_Obstacles)
            ClearArray(difficultyWeights_Obstacles);

        if(obstacleReset)
            ClearArray(obstacleWeights);

    }

    /// <summary>
    /// Only the current-cycle counts are zeroed, so limits apply afresh while lifetime totals are
    /// kept.
    /// </summary>
    public static void ClearSpawnCounts ()
    {
        ClearArray(categoryWeights);
        ClearArray(difficultyWeights_Coins);
        ClearArray(difficultyWeights_Obstacles);
        ClearArray(obstacleWeights);
    }

    /// <summary>
    /// Only the lifetime totals are zeroed; current counts and the limit checks are unaffected.
    /// </summary>
    public static void ClearTotalSpawnCounts ()
    {
        ClearArray(total_categoryWeights);
        ClearArray(total_difficultyWeights_Coins);
        ClearArray(total_difficultyWeights_Obstacles);
        ClearArray(total_obstacleWeights);
    }

    private static void ClearArray (int[] array)
    {
        for(int i = 0; i < array.Length; i++)
            array[i] = 0;
    }

    /// <summary>
    /// Each group gets one line of entries in the form Name(current/limit, total), for example
    /// Coins(1/2, 7). An index the switch does not cover shows "?" as its limit, and all four
    /// groups are logged as a single message.
    /// </summary>
    public static void DumpCounts ()
    {
        string weights = "    Category Weights:\n                  ";
        string coins = "        Coin Difficulties:\n                  ";
        string obstacles = "        Obstacle Difficulties:\n                  ";
        string types = "        Obstacle Weights:\n                  ";

        for(int i = 0; i < categoryWeights.Length; i++)
        {
            string maxViaWeightData = "?";
            switch((ObstacleCategory)i)
            {
                case ObstacleCategory.Coins:
                    maxViaWeightData = GameManager.curTuningData.categoryWeight_Coins.ToString();
                    break;
                case ObstacleCategory.Powerups:
                    maxViaWeightData = GameManager.curTuningData.categoryWeight_Powerups.ToString();
                    break;
                case ObstacleCategory.Obstacles:
                    maxViaWeightData = GameManager.curTuningData.categoryWeight_Obstacles.ToString();
                    break;
            }

            weights += ((ObstacleCategory)i) + "(" + categoryWeights[i] + "/" + maxViaWeightData + ", " + total_categoryWeights[i] + ")  ";
        }

        for(int i = 1; i < difficultyWeights_Coins.Length; i++) //skip NONE
        {
            string maxViaWeightData = "?";
            switch((ObstacleDifficulty)i)
            {
                case ObstacleDifficulty.Easy:
                    maxViaWeightData = GameManager.curTuningData.difficultyWeight_Coins_Easy.ToString();
                    break;
                case ObstacleDifficulty.Hard:
                    maxViaWeightData = GameManager.curTuningData.difficultyWeight_Coins_Hard.ToString();
                    break;
            }

            coins += ((ObstacleDifficulty)i) + "(" + difficultyWeights_Coins[i] + "/" + maxViaWeightData + ", " + total_difficultyWeights_Coins[i] + ")  ";
        }

        for(int i = 1; i < difficultyWeights_Obstacles.Length; i++) //skip NONE
        {
            string maxViaWeightData = "?";
            switch((ObstacleDifficulty)i)
            {
                case ObstacleDifficulty.Easy:
                    maxViaWeightData = GameManager.curTuningData.difficultyWeight_Obstacles_Easy.ToString();
                    break;
                case ObstacleDifficulty.Hard:
                    maxViaWeightData = GameManager.curTuningData.difficultyWeight_Obstacles_Hard.ToString();
                    break;
            }

            obstacles += ((ObstacleDifficulty)i) + "(" + difficultyWeights_Obstacles[i] + "/" + maxViaWeightData + ", " + total_difficultyWeights_Obstacles[i] + ")  ";
        }

        // Like the difficulty loops, this starts at index 1, so the type at index 0 is not
        // printed.
        for(int i = 1; i < obstacleWeights.Length; i++)
        {
            string maxViaWeightData = "?";
            switch((ObstacleType)i)
            {
                case ObstacleType.SimpleObstacle:
                    maxViaWeightData = GameManager.curTuningData.obstacleWeight_Simple.ToString();
                    break;
                case ObstacleType.MultiObstacle:
                    maxViaWeightData = GameManager.curTuningData.obstacleWeight_Multi.ToString();
                    break;
                case ObstacleType.Destructable:
                    maxViaWeightData = GameManager.curTuningData.obstacleWeight_Destructable.ToString();
                    break;
            }

            types += ((ObstacleType)i) + "(" + obstacleWeights[i] + "/" + maxViaWeightData + ", " + total_obstacleWeights[i] + ")  ";
        }

        GeneratedPlugin.DebugLog(weights + "\n" + coins + "\n" + obstacles + "\n" + types);
    }

}
