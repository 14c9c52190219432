/*
 * Builds an endless track of connected hallway pieces, one current hallway and up to four branch
 * hallways that leave its junction, and fills them with obstacles, coins, tutorial objects and
 * distance markers. GenerateLevel resets the state, builds the first hallway at once, and sets a
 * step state that Update advances one hallway per frame to prebuild the branches. When a direction
 * is picked, PopulateObstacles fills that branch with obstacles and distance markers, and
 * AdvanceLevel moves that branch into the current slot and restarts the cleanup and generation
 * steps. Obstacle placement records angle spans in each hallway's overlay info, which coin
 * placement reads to avoid clashing angles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelGenerator : MonoBehaviour
{
  /// <summary>
  /// Limits how far, in degrees, a new obstacle's angle may differ from the last one: the floor of
  /// this factor times the distance walked since it. At 40 units the limit is 72 degrees.
  /// </summary>
  private const float MAX_ANGLE_DELTA_PER_MIN_DIST = 1.8f;

  /// <summary>
  /// Spacing along the hallway between coins in one spread.
  /// </summary>
  private const float DIST_BETWEEN_COINS = 5f;

  /// <summary>
  /// Style used for the first hallway, and for every style change when only one style exists.
  /// </summary>
  public int startingLegoStyleIdx;

  public Transform recordDistancePrefab;

  public bool coinGenerationEnabled;

  public Transform overrideStartPrefab;

  /// <summary>
  /// Distance at which the record marker is placed, minus 25; set to 0 once that marker is spawned
  /// so it appears only once per level.
  /// </summary>
  private int bestDistance;

  /// <summary>
  /// Running path length from the level start through each hallway built so far, used to decide
  /// which hallway a distance marker falls in.
  /// </summary>
  private float activeLevelLength;

  /// <summary>
  /// Index into tutorialInfo of the next tutorial section to build; while the tutorial runs it also
  /// picks the tutorial hallway length.
  /// </summary>
  private int tutorialIdx;

  /// <summary>
  /// Checkpoint value read from save data; 0 means the tutorial starts from the beginning.
  /// </summary>
  private int tutorialCheckPoint;

  private bool hasPlacedTutorialObject;

  /// <summary>
  /// Summed positions of the tutorial objects that come before the checkpoint in its section, added
  /// to the first placed tutorial object so it keeps its place in the full sequence.
  /// </summary>
  private float tutorialObjectOffsetDistance;

  private List<LeaderboardScoreData> leaderboardScores;

  /// <summary>
  /// Index of the next leaderboard score still waiting for a marker.
  /// </summary>
  private int leaderboardScoreIdx;

  public List<Transform> genericObstaclePrefabs = new List<Transform>();

  public List<Transform> coinPrefabs = new List<Transform>();

  public List<LegoStyleInfo> LegoStyles = new List<LegoStyleInfo>();

  public List<LegoStyleTransitionInfo> legoStyleTransitions = new List<LegoStyleTransitionInfo>();

  public List<TutorialInfo> tutorialInfo = new List<TutorialInfo>();

  public float minStyleLength = 1000f;

  public float maxStyleLength = 2500f;

  public float minLengthOfOverlaySpread = 25f;

  public float maxLengthOfOverlaySpread = 100f;

  public float minSpaceBetweenOverlaySpread = 25f;

  public float maxSpaceBetweenOverlaySpread = 25f;

  /// <summary>
  /// Hallway the player is in; branch hallways are built from its junction exits.
  /// </summary>
  private HallwayInfo curHallway = new HallwayInfo();

  /// <summary>
  /// Prebuilt branch reached by a left swipe; the other three fields hold the right, up and down
  /// branches.
  /// </summary>
  private HallwayInfo nextLeftHallway = new HallwayInfo();

  private HallwayInfo nextRightHallway = new HallwayInfo();

  private HallwayInfo nextUpHallway = new HallwayInfo();

  private HallwayInfo nextDownHallway = new HallwayInfo();

  /// <summary>
  /// False while tutorial sections remain to be built; GenerateLevel sets it to false for a
  /// tutorial run.
  /// </summary>
  private bool hasGeneratedTutorial = true;

  internal Vector3 startPoint = Vector3.zero;

  /// <summary>
  /// Current step of the frame-by-frame cleanup and generation; Done means Update does nothing.
  /// </summary>
  private LevelGenerator.AdvanceLevelStep advanceLevelStep = LevelGenerator.AdvanceLevelStep.Done;

  /// <summary>
  /// Blocks powerup obstacles once set, so a hallway gets at most one powerup from obstacle choice.
  /// </summary>
  private bool hasSpawnedPowerup;

  /// <summary>
  /// Reused buffer of obstacle prefabs that pass every filter at the current spot.
  /// </summary>
  private List<LegoObstacle> usableObstacles = new List<LegoObstacle>();

  private bool debugPrintOnce;

  private float MIN_DIST_BETWEEN_OBSTACLES
  {
    get
    {
      return GameManager.curTuningData.minDistanceBetweenObstacles;
    }
  }

  /// <summary>
  /// Segment count for the next hallway: the tutorial section's own length while the tutorial runs,
  /// otherwise 0 with shortHallwayPercentChance percent odds, else a value from the tuning data.
  /// </summary>
  private int HallwayLength
  {
    get
    {
      if (!this.hasGeneratedTutorial)
      {
        return this.tutorialInfo[this.tutorialIdx].tutorialHallwayLength;
      }
      if (UnityEngine.Random.Range(0, 100) < GameManager.curTuningData.shortHallwayPercentChance)
      {
        return 0;
      }
      return UnityEngine.Random.Range(GameManager.curTuningData.minNumberOfHallwaySegments, GameManager.curTuningData.minNumberOfHallwaySegments + 1);
    }
  }

  public static LevelGenerator instance
  {
    get
    {
      return Singleton<LevelGenerator>.instance;
    }
  }

  /// <summary>
  /// Appends the shared generic obstacle prefabs to every style's own list, so each style can
  /// choose from both.
  /// </summary>
  private void Start()
  {
    for (int i = 0; i < this.LegoStyles.Count; i++)
    {
      this.LegoStyles[i].obstaclePrefabs.AddRange(this.genericObstaclePrefabs);
    }
  }

  /// <summary>
  /// Both getters return null when there is no current hallway.
  /// </summary>
  public Transform GetCurHallwayStartPoint()
  {
    if (this.curHallway == null)
    {
      return null;
    }
    return this.curHallway.GetObstacleStartPoint();
  }

  public LegoJunction GetJunctionEntryPoint()
  {
    if (this.curHallway == null)
    {
      return null;
    }
    return this.curHallway.junctionSegment;
  }

  /// <summary>
  /// Returns null for an index past the end of the current hallway's obstacle list.
  /// </summary>
  public LegoObstacle GetObstacleAtIndex(int idx)
  {
    if (this.curHallway == null || idx > this.curHallway.obstacles.Count - 1)
    {
      return null;
    }
    return this.curHallway.obstacles[idx];
  }

  /// <summary>
  /// Rebuilds the level from scratch: filters the leaderboard scores, sets up tutorial checkpoint
  /// state, builds and fills the first hallway at once, and leaves the branch hallways to Update.
  /// </summary>
  public void GenerateLevel(bool isTutorial, int bestDist, List<LeaderboardScoreData> scores)
  {
    this.leaderboardScores = scores;
    this.leaderboardScoreIdx = 0;
    // Drops scores within 50 units of the saved high distance, and for each kept score drops any
    // later score within 50 of it, so no two markers sit almost on top of each other. Scores 1000,
    // 1030 and 1200 with a high distance of 2000 keep 1000 and 1200.
    for (int i = 0; i < this.leaderboardScores.Count; i++)
    {
      int highDistance = (int)SaveDataInterface.Get("HighDistance");
      if (Mathf.Abs(this.leaderboardScores[i].score - highDistance) < 50f)
      {
        this.leaderboardScores.RemoveAt(i);
        // Steps the index back because RemoveAt shifts the next entry into this slot.
        i--;
      }
      else
      {
        for (int j = i + 1; j < this.leaderboardScores.Count; j++)
        {
          if (Mathf.Abs(this.leaderboardScores[i].score - this.leaderboardScores[j].score) < 50f)
          {
            this.leaderboardScores.RemoveAt(j);
            j--;
          }
        }
      }
    }
    TuningDataEntry.ClearSpawnCounts();
    this.bestDistance = bestDist;
    this.hasGeneratedTutorial = !isTutorial;
    this.tutorialCheckPoint = (int)SaveDataInterface.Get("TutorialCheckPoint");
    this.startPoint = Vector3.zero;
    this.tutorialIdx = 0;
    float checkPointOffset = 0f;
    this.tutorialObjectOffsetDistance = 0f;
    this.hasPlacedTutorialObject = false;
    // Resuming mid-tutorial: finds the section and object matching the checkpoint. Objects before
    // it are marked unusable, and it and every later one are marked usable.
    if (isTutorial && this.tutorialCheckPoint != 0)
    {
      bool foundCheckPoint = false;
      for (int k = 0; k < this.tutorialInfo.Count; k++)
      {
        if (!foundCheckPoint)
        {
          // The offset is reset at each new section until the checkpoint is found, so it only sums
          // the skipped objects in the checkpoint's own section.
          this.tutorialObjectOffsetDistance = 0f;
        }
        for (int l = 0; l < this.tutorialInfo[k].tutorialObjects.Count; l++)
        {
          if (!foundCheckPoint && this.tutorialInfo[k].tutorialObjects[l].checkPoint == this.tutorialCheckPoint)
          {
            this.tutorialIdx = k;
            // A checkpoint entry with no prefab is only a marker; its position becomes the
            // player's start offset along the hallway.
            if (this.tutorialInfo[k].tutorialObjects[l].prefab == null)
            {
              checkPointOffset = this.tutorialInfo[k].tutorialObjects[l].position;
            }
            foundCheckPoint = true;
          }
          if (!foundCheckPoint)
          {
            this.tutorialObjectOffsetDistance += this.tutorialInfo[k].tutorialObjects[l].position;
          }
          this.tutorialInfo[k].tutorialObjects[l].isUsable = foundCheckPoint;
        }
      }
    }
    LegoStyleInfo startStyle = null;
    float startStyleLength = 0f;
    this.ChangeStyles(null, out startStyle, out startStyleLength);
    // Powerup spawning is switched off just while the first hallway's obstacles are generated,
    // then restored, so the opening stretch never contains one.
    bool canSpawnPowerups = GameManager.instance.canSpawnPowerups;
    GameManager.instance.canSpawnPowerups = false;
    this.GenerateHallway(null, this.curHallway, this.HallwayLength, startStyle, startStyleLength);
    this.GenerateObstacles(startStyle, this.curHallway);
    GameManager.instance.canSpawnPowerups = canSpawnPowerups;
    // Outside the tutorial, the path length starts as the sum of the first hallway's buffer and
    // segment lengths, measured entry to exit.
    this.activeLevelLength = 0f;
    if (isTutorial)
    {
      Transform obstacleStartPoint = this.curHallway.GetObstacleStartPoint();
      // In the tutorial the player starts at the checkpoint offset along the obstacle start point;
      // otherwise startPoint stays at the origin.
      this.startPoint = obstacleStartPoint.position + obstacleStartPoint.forward * checkPointOffset;
    }
    else
    {
      if (this.curHallway.entryBufferSegment != null)
      {
        this.activeLevelLength += (this.curHallway.entryBufferSegment.entryPoint.position - this.curHallway.entryBufferSegment.exitPoint.position).magnitude;
      }
      for (int m = 0; m < this.curHallway.hallwaySegments.Count; m++)
      {
        this.activeLevelLength += (this.curHallway.hallwaySegments[m].entryPoint.position - this.curHallway.hallwaySegments[m].exitPoint.position).magnitude;
      }
      if (this.curHallway.exitBufferSegment != null)
      {
        this.activeLevelLength += (this.curHallway.exitBufferSegment.entryPoint.position - this.curHallway.exitBufferSegment.exitPoint.position).magnitude;
      }
    }
    // Starts at GenerateStart to skip the cleanup steps, since nothing has been built yet.
    this.advanceLevelStep = LevelGenerator.AdvanceLevelStep.GenerateStart;
  }

  /// <summary>
  /// With no previous style or only one style, returns the starting style. Otherwise it picks a
  /// random style and, when that equals the previous one, takes the next index, wrapping to 0, so
  /// the style always changes. The new style lasts a random length between minStyleLength and
  /// maxStyleLength.
  /// </summary>
  private void ChangeStyles(LegoStyleInfo prevStyle, out LegoStyleInfo newStyle, out float newStyleLength)
  {
    newStyle = null;
    if (prevStyle == null || this.LegoStyles.Count <= 1)
    {
      newStyle = this.LegoStyles[this.startingLegoStyleIdx];
    }
    else
    {
      int styleIdx = UnityEngine.Random.Range(0, this.LegoStyles.Count);
      if (this.LegoStyles[styleIdx] == prevStyle)
      {
        styleIdx++;
      }
      if (styleIdx >= this.LegoStyles.Count)
      {
        styleIdx = 0;
      }
      newStyle = this.LegoStyles[styleIdx];
    }
    newStyleLength = UnityEngine.Random.Range(this.minStyleLength, this.maxStyleLength);
  }

  /// <summary>
  /// Called once a direction is known: fills the matching branch with obstacles, then, outside the
  /// tutorial, extends the path length through it and drops record and leaderboard markers whose
  /// distance falls inside it.
  /// </summary>
  public void PopulateObstacles(Swipe dir)
  {
    Transform exitPoint = null;
    HallwayInfo theHallway = null;
    switch (dir)
    {
      case Swipe.Left:
        {
          theHallway = this.nextLeftHallway;
          exitPoint = this.curHallway.junctionSegment.exitPointLeft;
          break;
        }
      case Swipe.Right:
        {
          theHallway = this.nextRightHallway;
          exitPoint = this.curHallway.junctionSegment.exitPointRight;
          break;
        }
      case Swipe.Up:
        {
          theHallway = this.nextUpHallway;
          exitPoint = this.curHallway.junctionSegment.exitPointUp;
          break;
        }
      case Swipe.Down:
        {
          theHallway = this.nextDownHallway;
          exitPoint = this.curHallway.junctionSegment.exitPointDown;
          break;
        }
    }
    if (theHallway != null)
    {
      this.GenerateObstacles(theHallway.startingStyle, theHallway);
    }
    // Kept so each marker's offset is measured from where this branch's stretch of path begins.
    float prevLevelLength = this.activeLevelLength;
    if (this.hasGeneratedTutorial)
    {
      if (this.curHallway.junctionSegment != null && exitPoint != null)
      {
        // Adds the junction leg from its turn point to the chosen exit, then the branch's buffers
        // and segments.
        this.activeLevelLength += (exitPoint.position - this.curHallway.junctionSegment.turnPoint.position).magnitude;
      }
      if (theHallway.entryBufferSegment != null)
      {
        this.activeLevelLength += (theHallway.entryBufferSegment.entryPoint.position - theHallway.entryBufferSegment.exitPoint.position).magnitude;
      }
      for (int i = 0; i < theHallway.hallwaySegments.Count; i++)
      {
        this.activeLevelLength += (theHallway.hallwaySegments[i].entryPoint.position - theHallway.hallwaySegments[i].exitPoint.position).magnitude;
      }
      if (theHallway.exitBufferSegment != null)
      {
        this.activeLevelLength += (theHallway.exitBufferSegment.entryPoint.position - theHallway.exitBufferSegment.exitPoint.position).magnitude;
      }
      if (this.recordDistancePrefab != null)
      {
        // The marker is placed 25 units short of the record. With bestDistance 1000,
        // prevLevelLength 900 and the new length 1100, it lands 75 units from the turn point
        // toward the exit.
        float recordDistance = this.bestDistance - 25;
        if (recordDistance > 0f && recordDistance < this.activeLevelLength)
        {
          // Markers are placed on the straight line from the turn point through the exit point, so
          // the offset is measured along that single direction.
          Vector3 direction = (exitPoint.position - this.curHallway.junctionSegment.turnPoint.position).normalized;
          float recordOffset = recordDistance - prevLevelLength;
          Transform recordMarker = Pool.Instantiate(this.recordDistancePrefab, this.curHallway.junctionSegment.turnPoint.position + direction * recordOffset, exitPoint.rotation);
          if (recordMarker != null)
          {
            Util.DoReplacements(recordMarker, "heading", Util.GetLocalizedString(937771567u));
            Util.DoReplacements(recordMarker, "details", this.bestDistance.ToString("N0") + Util.GetLocalizedString(1448940436u));
          }
          theHallway.spawnedObjects.Add(recordMarker);
          this.bestDistance = 0;
        }
        for (int j = 0; j < this.leaderboardScores.Count; j++)
        {
          GeneratedPlugin.DebugLog(this.leaderboardScores[j].name + ": " + this.leaderboardScores[j].score);
        }
        if (this.leaderboardScores != null && this.leaderboardScores.Count > 0)
        {
          // Places markers for scores in list order and stops at the first one not inside the
          // current length; that score and later ones wait for a later branch.
          while (this.leaderboardScoreIdx < this.leaderboardScores.Count)
          {
            float score = this.leaderboardScores[this.leaderboardScoreIdx].score;
            float scoreDistance = score - 25f;
            if (scoreDistance > 0f && scoreDistance < this.activeLevelLength)
            {
              Vector3 scoreDirection = (exitPoint.position - this.curHallway.junctionSegment.turnPoint.position).normalized;
              float scoreOffset = scoreDistance - prevLevelLength;
              Transform scoreMarker = Pool.Instantiate(this.recordDistancePrefab, this.curHallway.junctionSegment.turnPoint.position + scoreDirection * scoreOffset, exitPoint.rotation);
              if (scoreMarker != null)
              {
                Util.DoReplacements(scoreMarker, "heading", this.leaderboardScores[this.leaderboardScoreIdx].name);
                Util.DoReplacements(scoreMarker, "details", this.leaderboardScores[this.leaderboardScoreIdx].score.ToString("N0") + Util.GetLocalizedString(1448940436u));
              }
              theHallway.spawnedObjects.Add(scoreMarker);
              this.leaderboardScoreIdx++;
            }
            else
            {
              break;
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Cleans up the hallway just left, copies the chosen branch into the current slot, and restarts
  /// the steps at CleanupStart so the other branches are cleared and new ones are built from the
  /// new junction.
  /// </summary>
  public void AdvanceLevel(Swipe dir)
  {
    this.curHallway.Cleanup();
    switch (dir)
    {
      case Swipe.Left:
        {
          this.curHallway.TransferDataFrom(this.nextLeftHallway);
          break;
        }
      case Swipe.Right:
        {
          this.curHallway.TransferDataFrom(this.nextRightHallway);
          break;
        }
      case Swipe.Up:
        {
          this.curHallway.TransferDataFrom(this.nextUpHallway);
          break;
        }
      case Swipe.Down:
        {
          this.curHallway.TransferDataFrom(this.nextDownHallway);
          break;
        }
    }
    this.advanceLevelStep = LevelGenerator.AdvanceLevelStep.CleanupStart;
  }

  private void Update()
  {
    if (this.advanceLevelStep != LevelGenerator.AdvanceLevelStep.Done)
    {
      this.AdvanceGeneration();
    }
  }

  /// <summary>
  /// Runs one step of the state machine per call. A cleanup step with work, or a generate step that
  /// builds a hallway, ends this frame's work. A step with nothing to do sets continueNow, and the
  /// next step runs at once by recursion. The step always advances, so a cleanup step calls Cleanup
  /// once and does not wait for the hallway to report clean.
  /// </summary>
  private void AdvanceGeneration()
  {
    bool continueNow = false;
    LegoJunction legoJunction = null;
    if (this.curHallway != null)
    {
      legoJunction = this.curHallway.junctionSegment;
    }
    switch (this.advanceLevelStep)
    {
      case LevelGenerator.AdvanceLevelStep.CleanupStart:
      case LevelGenerator.AdvanceLevelStep.GenerateStart:
        {
          continueNow = true;
          break;
        }
      case LevelGenerator.AdvanceLevelStep.CleanupLeft:
        {
          if (this.nextLeftHallway.IsClean())
          {
            continueNow = true;
          }
          else
          {
            this.nextLeftHallway.Cleanup();
          }
          break;
        }
      case LevelGenerator.AdvanceLevelStep.CleanupRight:
        {
          if (this.nextRightHallway.IsClean())
          {
            continueNow = true;
          }
          else
          {
            this.nextRightHallway.Cleanup();
          }
          break;
        }
      case LevelGenerator.AdvanceLevelStep.CleanupUp:
        {
          if (this.nextUpHallway.IsClean())
          {
            continueNow = true;
          }
          else
          {
            this.nextUpHallway.Cleanup();
          }
          break;
        }
      case LevelGenerator.AdvanceLevelStep.CleanupDown:
        {
          if (this.nextDownHallway.IsClean())
          {
            continueNow = true;
          }
          else
          {
            this.nextDownHallway.Cleanup();
          }
          break;
        }
      // A junction without this exit has no branch to build, so the step is skipped in the same
      // frame.
      case LevelGenerator.AdvanceLevelStep.GenerateLeft:
        {
          if (legoJunction.exitPointLeft == null)
          {
            continueNow = true;
          }
          else
          {
            // Branches continue the current hallway's ending style and its remaining length, so a
            // style change can fall partway along a branch.
            this.GenerateHallway(legoJunction.exitPointLeft, this.nextLeftHallway, this.HallwayLength, this.curHallway.endingStyle, this.curHallway.endingStyleLength);
          }
          break;
        }
      case LevelGenerator.AdvanceLevelStep.GenerateRight:
        {
          if (legoJunction.exitPointRight == null)
          {
            continueNow = true;
          }
          else
          {
            this.GenerateHallway(legoJunction.exitPointRight, this.nextRightHallway, this.HallwayLength, this.curHallway.endingStyle, this.curHallway.endingStyleLength);
          }
          break;
        }
      case LevelGenerator.AdvanceLevelStep.GenerateUp:
        {
          if (legoJunction.exitPointUp == null)
          {
            continueNow = true;
          }
          else
          {
            this.GenerateHallway(legoJunction.exitPointUp, this.nextUpHallway, this.HallwayLength, this.curHallway.endingStyle, this.curHallway.endingStyleLength);
          }
          break;
        }
      case LevelGenerator.AdvanceLevelStep.GenerateDown:
        {
          if (legoJunction.exitPointDown == null)
          {
            continueNow = true;
          }
          else
          {
            this.GenerateHallway(legoJunction.exitPointDown, this.nextDownHallway, this.HallwayLength, this.curHallway.endingStyle, this.curHallway.endingStyleLength);
          }
          break;
        }
    }
    this.advanceLevelStep++;
    if (continueNow && this.advanceLevelStep != LevelGenerator.AdvanceLevelStep.Done)
    {
      this.AdvanceGeneration();
    }
  }

  /// <summary>
  /// Chains pieces exit to entry: an entry buffer, segments until the count is reached, an exit
  /// buffer, then a junction. Outside the tutorial, each segment uses up style length, and running
  /// out switches style and may insert a transition piece. It ends by storing the final style and
  /// leftover length for the next hallways.
  /// </summary>
  private void GenerateHallway(Transform prevExitPoint, HallwayInfo theHallway, int totalHallwaySegments, LegoStyleInfo startingStyle, float startingStyleLength)
  {
    LegoStyleInfo curStyle = startingStyle;
    float remainingStyleLength = startingStyleLength;
    theHallway.startingStyle = curStyle;
    // The very first hallway can use a fixed start prefab placed at the origin instead of a random
    // entry buffer.
    if (prevExitPoint == null && this.overrideStartPrefab != null)
    {
      Transform startObj = Pool.Instantiate(this.overrideStartPrefab, Vector3.zero, Quaternion.identity);
      theHallway.entryBufferSegment = startObj.GetComponent<LegoHallway>();
      prevExitPoint = theHallway.entryBufferSegment.exitPoint;
    }
    else
    {
      theHallway.entryBufferSegment = this.CreateLego(prevExitPoint, curStyle.hallwayStartBufferPrefabs, theHallway) as LegoHallway;
      prevExitPoint = theHallway.entryBufferSegment.exitPoint;
    }
    while (theHallway.hallwaySegments.Count < totalHallwaySegments)
    {
      LegoHallway legoHallway = this.CreateLego(prevExitPoint, curStyle.hallwayPrefabs, theHallway) as LegoHallway;
      theHallway.hallwaySegments.Add(legoHallway);
      prevExitPoint = legoHallway.exitPoint;
      theHallway.length = theHallway.length + legoHallway.Length;
      if (this.hasGeneratedTutorial)
      {
        remainingStyleLength = remainingStyleLength - legoHallway.Length;
        if (remainingStyleLength <= 0f)
        {
          // The style indices are looked up before and after the change so a transition entry
          // matching that exact pair can be found; with no match the styles meet directly.
          int fromIdx = this.LegoStyles.IndexOf(curStyle);
          LegoStyleInfo nextStyle = null;
          this.ChangeStyles(curStyle, out nextStyle, out remainingStyleLength);
          curStyle = nextStyle;
          int toIdx = this.LegoStyles.IndexOf(curStyle);
          for (int i = 0; i < this.legoStyleTransitions.Count; i++)
          {
            if (this.legoStyleTransitions[i].fromIndex == fromIdx && this.legoStyleTransitions[i].toIndex == toIdx)
            {
              // A transition piece is added to the segment list, so it counts toward
              // totalHallwaySegments.
              legoHallway = this.CreateLego(prevExitPoint, this.legoStyleTransitions[i].prefabs, theHallway) as LegoHallway;
              theHallway.hallwaySegments.Add(legoHallway);
              prevExitPoint = legoHallway.exitPoint;
              theHallway.length = theHallway.length + legoHallway.Length;
              break;
            }
          }
        }
      }
    }
    theHallway.exitBufferSegment = this.CreateLego(prevExitPoint, curStyle.hallwayEndBufferPrefabs, theHallway) as LegoHallway;
    prevExitPoint = theHallway.exitBufferSegment.exitPoint;
    if (!this.hasGeneratedTutorial)
    {
      // Tutorial hallways get the section's junction and hand-placed objects, and obstacle
      // generation is turned off for them; the section index advances and the tutorial ends after
      // the last section.
      theHallway.junctionSegment = this.CreateLego(prevExitPoint, this.tutorialInfo[this.tutorialIdx].junctionPrefabs, theHallway) as LegoJunction;
      this.GenerateTutorialObjects(theHallway, this.tutorialInfo[this.tutorialIdx]);
      this.tutorialIdx++;
      if (this.tutorialIdx >= this.tutorialInfo.Count)
      {
        this.hasGeneratedTutorial = true;
      }
      theHallway.canGenerateObstacles = false;
    }
    else
    {
      // Usable length also takes whatever part of the exit buffer lies beyond its first 25 units:
      // a 40-unit buffer adds 15, and one of 25 or less adds nothing.
      theHallway.length = theHallway.length + Mathf.Clamp(theHallway.exitBufferSegment.Length - 25f, 0f, 99999.9f);
      theHallway.junctionSegment = this.CreateLego(prevExitPoint, curStyle.junctionPrefabs, theHallway) as LegoJunction;
      theHallway.canGenerateObstacles = true;
      this.GenerateCoins(theHallway);
    }
    theHallway.endingStyle = curStyle;
    theHallway.endingStyleLength = remainingStyleLength;
  }

  /// <summary>
  /// Instantiates a random prefab from the list. Unless it is the first piece, it is rotated to
  /// match the previous exit and moved so its entry point sits on that exit. It was instantiated at
  /// the origin, so the entry point's position is its offset, and subtracting it lines the two
  /// points up. Spawners are checked only for pieces placed after another.
  /// </summary>
  private LegoBase CreateLego(Transform prevExitPoint, List<Transform> prefabsList, HallwayInfo theHallway)
  {
    bool isFirst = true;
    Transform prefab = prefabsList[UnityEngine.Random.Range(0, prefabsList.Count)];
    Quaternion rotation = Quaternion.identity;
    if (prevExitPoint != null)
    {
      isFirst = false;
      rotation = prevExitPoint.rotation;
    }
    Transform newObj = Pool.Instantiate(prefab, Vector3.zero, rotation);
    LegoBase lego = newObj.GetComponent<LegoBase>();
    if (!isFirst && lego != null)
    {
      newObj.position = prevExitPoint.position - lego.entryPoint.position;
      this.CheckObjectForSpawners(newObj, theHallway);
    }
    return lego;
  }

  /// <summary>
  /// Instantiates each child spawner's chosen prefab at the spawner's pose, parents it to the piece
  /// and tracks it in the hallway's spawned list. A powerup spawned inside a powerup obstacle marks
  /// the powerup as used and is turned to face the hallway's obstacle start direction.
  /// </summary>
  private void CheckObjectForSpawners(Transform newObj, HallwayInfo theHallway)
  {
    SpawnerBase[] spawners = newObj.GetComponentsInChildren<SpawnerBase>();
    if (spawners != null)
    {
      LegoObstacle obstacle = newObj.GetComponent<LegoObstacle>();
      for (int i = 0; i < spawners.Length; i++)
      {
        if (spawners[i] != null)
        {
          Transform prefab = spawners[i].GetPrefab();
          if (prefab != null)
          {
            Transform spawned = Pool.Instantiate(prefab, spawners[i].transform.position, spawners[i].transform.rotation);
            if (spawned != null)
            {
              if (spawners[i].GetType() == typeof(PowerupSpawner) && obstacle != null && obstacle.isPowerup)
              {
                this.hasSpawnedPowerup = true;
                spawned.rotation = theHallway.GetObstacleStartPoint().rotation;
              }
              theHallway.spawnedObjects.Add(spawned);
              spawned.parent = newObj;
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Only the current hallway's list is searched.
  /// </summary>
  public void RemoveSpawnedObject(Transform t)
  {
    if (this.curHallway != null && this.curHallway.spawnedObjects.Contains(t))
    {
      this.curHallway.spawnedObjects.Remove(t);
    }
  }

  /// <summary>
  /// Places each usable tutorial object with a prefab along the hallway. Positions add up, so each
  /// one is a gap from the previous object, and each object is rolled around the forward axis by
  /// its angle. Coins are added afterward.
  /// </summary>
  private void GenerateTutorialObjects(HallwayInfo theHallway, TutorialInfo tutorialInfo)
  {
    Transform obstacleStartPoint = theHallway.GetObstacleStartPoint();
    float distance = 0f;
    for (int i = 0; i < tutorialInfo.tutorialObjects.Count; i++)
    {
      if (tutorialInfo.tutorialObjects[i].prefab == null || !tutorialInfo.tutorialObjects[i].isUsable)
      {
        continue;
      }
      Transform tutorialObj = Pool.Instantiate(tutorialInfo.tutorialObjects[i].prefab, Vector3.zero, Quaternion.identity);
      distance = distance + tutorialInfo.tutorialObjects[i].position;
      // Only the first object placed since GenerateLevel gets the offset of the skipped checkpoint
      // objects.
      if (!this.hasPlacedTutorialObject)
      {
        distance = distance + this.tutorialObjectOffsetDistance;
        this.hasPlacedTutorialObject = true;
      }
      tutorialObj.rotation = obstacleStartPoint.rotation * Quaternion.AngleAxis(tutorialInfo.tutorialObjects[i].angle, Vector3.forward);
      tutorialObj.position = obstacleStartPoint.position + obstacleStartPoint.forward * distance;
      theHallway.spawnedObjects.Add(tutorialObj);
      this.CheckObjectForSpawners(tutorialObj, theHallway);
    }
    this.GenerateCoins(theHallway);
  }

  private void GenerateObstacles(LegoStyleInfo curStyle, HallwayInfo theHallway)
  {
    this.GenerateObstacles(curStyle, theHallway, false);
  }

  /// <summary>
  /// Walks the hallway in 5-unit steps. Once the distance since the last obstacle reaches a random
  /// gap, it gathers every prefab that passes the spawn limits, powerup, weapon level, length and
  /// angle-change checks, and places one at random unless the skip chance wins. If nothing is
  /// placed at all, it retries once with cleared spawn counts and only the minimum gap.
  /// </summary>
  private void GenerateObstacles(LegoStyleInfo curStyle, HallwayInfo theHallway, bool isSecondTry)
  {
    if (!theHallway.canGenerateObstacles)
    {
      return;
    }
    // Powerup obstacles are blocked when the player already holds a powerup other than the debug
    // warp one, or when powerup spawning is off.
    this.hasSpawnedPowerup = (GameManager.playerController.powerups.Count > 0 && !object.ReferenceEquals(GameManager.playerController.powerups[0], GameManager.playerController.debugWarpSpeedPowerup)) || !GameManager.instance.canSpawnPowerups;
    float distSinceLastObstacle = 0f;
    float nextObstacleDist = UnityEngine.Random.Range(this.MIN_DIST_BETWEEN_OBSTACLES, GameManager.curTuningData.maxDistanceBetweenObstacles);
    if (isSecondTry)
    {
      nextObstacleDist = this.MIN_DIST_BETWEEN_OBSTACLES;
    }
    // The no-obstacle lead-in is counted from the hallway start, so the entry buffer's length is
    // taken off it, and it never drops below 0.
    float curLength = GameManager.curTuningData.minDistanceBeforeAnyObstacles;
    if (theHallway.entryBufferSegment != null)
    {
      curLength -= theHallway.entryBufferSegment.Length;
    }
    if (curLength <= 0f)
    {
      curLength = 0f;
    }
    float lastAngle = -1f;
    Transform obstacleStartPoint = theHallway.GetObstacleStartPoint();
    // Overlay entries pair a start distance with an angle, where -1 marks free space; the hallway
    // is opened and closed with free entries.
    theHallway.overlayInfo.Add(0f, -1f);
    int placedCount = 0;
    while (curLength < theHallway.length)
    {
      bool placed = false;
      if (distSinceLastObstacle >= nextObstacleDist)
      {
        this.usableObstacles.Clear();
        float remainingLength = theHallway.length - curLength;
        for (int i = 0; i < curStyle.obstaclePrefabs.Count; i++)
        {
          LegoObstacle obstacle = curStyle.obstaclePrefabs[i].GetComponent<LegoObstacle>();
          if (obstacle != null)
          {
            if (!TuningDataEntry.CanSpawnObstacle(obstacle))
            {
              continue;
            }
            if (obstacle.isPowerup && this.hasSpawnedPowerup)
            {
              continue;
            }
            if (obstacle.weaponSystemLevelRequired > GameManager.instance.GetPowerupLevel(PowerupTypes.WeaponsSystem))
            {
              continue;
            }
            if (obstacle.GetLength() <= remainingLength)
            {
              obstacle.usableAngles.Clear();
              if (lastAngle == -1f)
              {
                this.usableObstacles.Add(obstacle);
                obstacle.usableAngles.AddRange(obstacle.validAngles);
              }
              else
              {
                bool hasUsableAngle = false;
                for (int j = 0; j < obstacle.validAngles.Count; j++)
                {
                  float candidateAngle = obstacle.validAngles[j] + obstacle.angleOffset;
                  // Collectibles skip the angle limit. After 30 units without an obstacle the
                  // limit is floor(54) = 54 degrees, so only valid angles within 54 of the last
                  // one are kept.
                  if (obstacle.isCollectible || Mathf.Abs(lastAngle - candidateAngle) <= Mathf.Floor(MAX_ANGLE_DELTA_PER_MIN_DIST * distSinceLastObstacle))
                  {
                    if (!hasUsableAngle)
                    {
                      hasUsableAngle = true;
                      this.usableObstacles.Add(obstacle);
                    }
                    obstacle.usableAngles.Add(obstacle.validAngles[j]);
                  }
                }
              }
            }
          }
        }
        if (this.usableObstacles.Count > 0 && UnityEngine.Random.Range(0f, 1f) > GameManager.curTuningData.skipObstacleChance)
        {
          distSinceLastObstacle = 0f;
          LegoObstacle chosenObstacle = this.usableObstacles[UnityEngine.Random.Range(0, this.usableObstacles.Count)];
          bool isMultiObstacle = chosenObstacle.GetType() == typeof(LegoMultiObstacle);
          TuningDataEntry.LogSpawnOfObstacle(chosenObstacle);
          if (!isMultiObstacle)
          {
            LegoObstacle spawnedObstacle = this.SpawnObstacle(chosenObstacle.transform);
            this.PlaceObstacle(spawnedObstacle, chosenObstacle, obstacleStartPoint, theHallway, ref lastAngle, ref curLength, false);
          }
          else
          {
            LegoMultiObstacle legoMultiObstacle = chosenObstacle as LegoMultiObstacle;
            // Each part of a multi obstacle moves on by its own distance. Parts after the first
            // use an angle relative to the angle just placed, instead of a random choice.
            for (int k = 0; k < legoMultiObstacle.multiObstacleData.Count; k++)
            {
              curLength = curLength + legoMultiObstacle.multiObstacleData[k].distance;
              LegoObstacle partObstacle = this.SpawnObstacle(legoMultiObstacle.multiObstacleData[k].prefab);
              if (k == 0)
              {
                this.PlaceObstacle(partObstacle, chosenObstacle, obstacleStartPoint, theHallway, ref lastAngle, ref curLength, true);
              }
              else
              {
                float partAngle = lastAngle + legoMultiObstacle.multiObstacleData[k].angle;
                this.PlaceObstacle(partObstacle, chosenObstacle, obstacleStartPoint, theHallway, partAngle, partAngle, ref lastAngle, ref curLength, true);
              }
            }
          }
          nextObstacleDist = UnityEngine.Random.Range(this.MIN_DIST_BETWEEN_OBSTACLES, GameManager.curTuningData.maxDistanceBetweenObstacles);
          // The minimum gap is added on top of the newly drawn gap: with a minimum of 20 and a
          // drawn gap of 30, an obstacle ending at 100 is followed by the next one at 150 at the
          // earliest.
          curLength = curLength + this.MIN_DIST_BETWEEN_OBSTACLES;
          placed = true;
          placedCount++;
        }
      }
      if (!placed)
      {
        curLength = curLength + 5f;
        distSinceLastObstacle = distSinceLastObstacle + 5f;
      }
    }
    theHallway.overlayInfo.Add(curLength, -1f);
    if (placedCount != 0)
    {
      return;
    }
    if (isSecondTry)
    {
      GeneratedPlugin.DebugLog("failed to place obstacles on second try :(");
      return;
    }
    TuningDataEntry.ClearSpawnCounts();
    GeneratedPlugin.DebugLog("failed to place any obstacles, trying once more...");
    this.GenerateObstacles(curStyle, theHallway, true);
  }

  private LegoObstacle SpawnObstacle(Transform prefab)
  {
    Transform obstacleObj = Pool.Instantiate(prefab, Vector3.zero, Quaternion.identity);
    if (obstacleObj != null)
    {
      return obstacleObj.GetComponent<LegoObstacle>();
    }
    return null;
  }

  private void PlaceObstacle(LegoObstacle lo, LegoObstacle prefabObstacle, Transform startPoint, HallwayInfo theHallway, ref float lastAngle, ref float curLength, bool isMultiObstacle)
  {
    // Picks one of the angles kept by the filter and flips it by 180 degrees half the time.
    float baseAngle = prefabObstacle.usableAngles[UnityEngine.Random.Range(0, prefabObstacle.usableAngles.Count)];
    float angle = baseAngle + UnityEngine.Random.Range(0, 2) * 180;
    this.PlaceObstacle(lo, prefabObstacle, startPoint, theHallway, baseAngle, angle, ref lastAngle, ref curLength, isMultiObstacle);
  }

  /// <summary>
  /// Sets the obstacle's rotation and position at curLength, records it in the hallway, moves
  /// curLength past it, and adds its overlay span.
  /// </summary>
  private void PlaceObstacle(LegoObstacle lo, LegoObstacle prefabObstacle, Transform startPoint, HallwayInfo theHallway, float baseAngle, float angle, ref float lastAngle, ref float curLength, bool isMultiObstacle)
  {
    // For collidable obstacles, prevAngle records the chosen base angle without its offset,
    // instead of the previous obstacle's angle.
    if (lo.isCollidable)
    {
      lastAngle = baseAngle - prefabObstacle.angleOffset;
    }
    lo.prevAngle = lastAngle;
    lo.usedAngle = angle;
    lastAngle = angle;
    // Keeps the last angle in the range -180 to 180: 270 becomes -90, and -180 becomes 180.
    if (lastAngle >= 180f)
    {
      lastAngle = lastAngle - 360f;
    }
    if (lastAngle <= -180f)
    {
      lastAngle = lastAngle + 360f;
    }
    lo.transform.rotation = startPoint.rotation * Quaternion.AngleAxis(angle, Vector3.forward);
    Vector3 targetPosition = startPoint.position + startPoint.forward * curLength;
    // Instantiated at the origin with this rotation, so subtracting the entry point's offset
    // places the entry point exactly at the target.
    lo.transform.position = targetPosition - lo.entryPoint.position;
    theHallway.obstacles.Add(lo);
    lo.transform.parent = theHallway.hallwaySegments[0].transform;
    curLength = curLength + lo.GetLength();
    float overlayAngle = angle;
    // The overlay start is the straight-line distance from the obstacle start point to the
    // obstacle's entry.
    float overlayStart = (lo.entryPoint.position - startPoint.position).magnitude;
    if (lo.secondaryValidAngles.Count > 0)
    {
      // A draw of -1 means no secondary angle, so with two secondary angles the overlay keeps its
      // plain angle one time in three.
      int secondaryIdx = UnityEngine.Random.Range(-1, lo.secondaryValidAngles.Count);
      if (secondaryIdx >= 0)
      {
        overlayAngle = overlayAngle + lo.secondaryValidAngles[secondaryIdx];
      }
    }
    theHallway.overlayInfo.Add(overlayStart, overlayAngle);
    theHallway.overlayInfo.Add(overlayStart + lo.GetLength(), -1f);
    this.CheckObjectForSpawners(lo.transform, theHallway);
  }

  /// <summary>
  /// Walks the hallway in coin spreads of random length with random gaps between them, starting at
  /// twice the minimum obstacle gap. Each spread is checked against the overlay entries it
  /// overlaps. It is dropped if it runs past the hallway end or meets an obstacle angle that is
  /// neither its own nor the opposite one.
  /// </summary>
  private void GenerateCoins(HallwayInfo theHallway)
  {
    if (!this.coinGenerationEnabled)
    {
      return;
    }
    if (this.debugPrintOnce)
    {
      theHallway.DumpOverlayInfo();
    }
    OverlayInfo overlayInfo = theHallway.overlayInfo;
    float hallwayLength = theHallway.length;
    int overlayIdx = 0;
    float prevOverlayAngle = -1f;
    float curPos = this.MIN_DIST_BETWEEN_OBSTACLES * 2f;
    float lastCoinAngle = -1f;
    while (curPos < hallwayLength)
    {
      if (this.debugPrintOnce)
      {
        GeneratedPlugin.DebugLog("generating overlays: " + curPos + " / " + hallwayLength);
      }
      float spreadLength = UnityEngine.Random.Range(this.minLengthOfOverlaySpread, this.maxLengthOfOverlaySpread);
      float curAngle = prevOverlayAngle;
      bool canSpawn = true;
      float spreadEnd = curPos + spreadLength;
      if (this.debugPrintOnce)
      {
        GeneratedPlugin.DebugLog("    attempting to generate overlay from " + curPos + " with length " + spreadLength + " and angle " + curAngle + " for to " + (curPos + spreadLength));
        GeneratedPlugin.DebugLog("    lastCoinAngle: " + lastCoinAngle + ", curAngle: " + curAngle);
      }
      // Entries are scanned from where the last spread stopped; an entry starting more than half
      // the minimum gap beyond the spread's end ends the scan.
      for (int i = overlayIdx; i < overlayInfo.angles.Count; i++)
      {
        if (overlayInfo.positions[i] - this.MIN_DIST_BETWEEN_OBSTACLES / 2f > spreadEnd)
        {
          overlayIdx = i;
          break;
        }
        bool tooLong = spreadEnd > hallwayLength;
        bool badAngle = overlayInfo.angles[i] != -1f && overlayInfo.angles[i] != curAngle;
        // An obstacle exactly 180 degrees from the coin angle is allowed.
        if (overlayInfo.angles[i] + 180f == curAngle)
        {
          badAngle = false;
        }
        prevOverlayAngle = overlayInfo.angles[i];
        // A spread with no angle yet takes the angle of the first obstacle it meets instead of
        // failing.
        if (badAngle && curAngle == -1f)
        {
          curAngle = overlayInfo.angles[i];
          if (this.debugPrintOnce)
          {
            GeneratedPlugin.DebugLog("    bad angle detected for overlay at dist " + overlayInfo.positions[i] + ", but since curAngle == -1 we will set it to match the curObstacle angle of: " + curAngle);
          }
        }
        else if (tooLong || badAngle)
        {
          if (this.debugPrintOnce && tooLong)
          {
            GeneratedPlugin.DebugLog("    ABORTING: spread longer than hallway");
          }
          if (this.debugPrintOnce && badAngle)
          {
            GeneratedPlugin.DebugLog("    ABORTING: angle was bad");
          }
          canSpawn = false;
          overlayIdx = i;
          break;
        }
      }
      if (canSpawn)
      {
        // With no obstacle to match, the angle turns 90 degrees from the last spread: 135 gives
        // 45, and 45 gives 135. The first spread picks 0, 45 or 90.
        if (curAngle == -1f)
        {
          if (lastCoinAngle != -1f)
          {
            if (lastCoinAngle > 90f)
            {
              curAngle = lastCoinAngle - 90f;
            }
            else
            {
              curAngle = lastCoinAngle + 90f;
            }
          }
          else
          {
            curAngle = 45 * UnityEngine.Random.Range(0, 3);
          }
          if (this.debugPrintOnce)
          {
            GeneratedPlugin.DebugLog("    angle was -1, lastCoinAngle was " + lastCoinAngle + ", setting curAngle to: " + curAngle);
          }
        }
        this.SpawnCoins(theHallway, curPos, spreadLength, curAngle);
      }
      curPos = spreadEnd + UnityEngine.Random.Range(this.minSpaceBetweenOverlaySpread, this.maxSpaceBetweenOverlaySpread);
      lastCoinAngle = curAngle;
    }
    this.debugPrintOnce = false;
  }

  /// <summary>
  /// Lays coins from startPos every DIST_BETWEEN_COINS along the first segment's entry direction,
  /// rolled by angle around that axis. A length of 25 gives coins at 0, 5, 10, 15 and 20 past the
  /// start.
  /// </summary>
  private void SpawnCoins(HallwayInfo theHallway, float startPos, float length, float angle)
  {
    if (this.debugPrintOnce)
    {
      GeneratedPlugin.DebugLog("    overlay: " + startPos + " to " + (startPos + length) + " at angle: " + angle);
    }
    float distance = 0f;
    Quaternion rotation = theHallway.hallwaySegments[0].entryPoint.rotation;
    Vector3 forward = theHallway.hallwaySegments[0].entryPoint.forward;
    Vector3 coinPosition = theHallway.hallwaySegments[0].entryPoint.position + forward * startPos;
    while (distance < length)
    {
      Transform coin = Pool.Instantiate(this.coinPrefabs[0], Vector3.zero, Quaternion.identity);
      coin.rotation = rotation * Quaternion.AngleAxis(angle, Vector3.forward);
      coin.position = coinPosition;
      if (coin != null)
      {
        theHallway.spawnedObjects.Add(coin);
        this.CheckObjectForSpawners(coin, theHallway);
      }
      coinPosition = coinPosition + forward * DIST_BETWEEN_COINS;
      distance = distance + DIST_BETWEEN_COINS;
    }
  }

  /// <summary>
  /// Cleans up the current hallway and all four branches.
  /// </summary>
  public void ClearLevel()
  {
    this.curHallway.Cleanup();
    this.nextUpHallway.Cleanup();
    this.nextDownHallway.Cleanup();
    this.nextRightHallway.Cleanup();
    this.nextLeftHallway.Cleanup();
  }

  /// <summary>
  /// Steps run in declared order. AdvanceLevel starts at CleanupStart and GenerateLevel starts at
  /// GenerateStart. Branches are built left, up, right, then down.
  /// </summary>
  public enum AdvanceLevelStep
  {
    CleanupStart,
    CleanupLeft,
    CleanupRight,
    CleanupUp,
    CleanupDown,
    GenerateStart,
    GenerateLeft,
    GenerateUp,
    GenerateRight,
    GenerateDown,
    Done
  }
}
