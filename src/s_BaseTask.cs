/*
 * Turns a level task's type, count type and goal into a display name, then feeds progress into
 * currentAmount, either from static gameplay events or, for airtime tasks, from a coroutine that
 * polls the player state. Progress is compared with checkpointAmount in one of two ways:
 * continuously, where a met goal is latched in completedInRealTime, or when CheckCompletion is
 * called. Checkpoint events copy progress through a two-stage buffer, so a load restores the last
 * saved value. Completing a task reports to the task manager, analytics and achievements.
 * GiveTaskReward pays out scrap, saves, and raises OnTaskRewardGiven.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class s_BaseTask : MonoBehaviour
{
    //Task rewards
    public int scrapAmount = 50;
    /// <summary>
    /// Static event, so it fires for a reward from any task instance, and listeners receive that
    /// task's scrap amount.
    /// </summary>
    public delegate void TaskRewardEvent(int scrap);
    public static event TaskRewardEvent OnTaskRewardGiven;

    //Scriptable object
    public TaskType taskType;

    //Reference to task manager
    public s_LevelTaskManager taskManager;

    //Task goal and task done stuff
    public float checkpointAmount;
    /// <summary>
    /// Picks the comparison used by both completion checks and the phrase inserted into some task
    /// names.
    /// </summary>
    public CountType countType;
    /// <summary>
    /// Holds the progress value: a count, a running sum, a highest value seen or seconds of
    /// airtime, depending on taskType. Some handlers reset it to zero.
    /// </summary>
    public float currentAmount;
    public int taskID;
    public string taskName;
    /// <summary>
    /// Once set, both completion checks return at once, so a task completes at most once.
    /// </summary>
    public bool isCompleted;
    public bool justCompleted;

    // Real time checker
    public bool checkInRealTime;
    /// <summary>
    /// Keeps FlyTimeCoroutine looping. InitializeTask sets it and StopFollowingTask clears it.
    /// </summary>
    public bool followTask;
    /// <summary>
    /// A latch: once true, CheckCompletionInRealTime returns early, FlyTimeCoroutine stops adding
    /// time, and CheckCompletion completes the task whatever the current amount is.
    /// </summary>
    public bool completedInRealTime;
    /// <summary>
    /// The next* fields are staged by SetCheckpoint and promoted by SaveCheckpoint, so a checkpoint
    /// that is set but never saved does not change what LoadCheckpoint restores.
    /// </summary>
    private bool nextSavedCompletition;
    private bool savedCompletition;
    private float nextSavedAmount;
    private float savedAmount;

    /// <summary>
    /// Remembers the previous player state, so PlayerStateChanged can detect a landing after
    /// flight.
    /// </summary>
    private PlayerState oldState = PlayerState.Grounded;

    public void SetTaskManager(s_LevelTaskManager instance)
    {
        taskManager = instance;
    }

    /// <summary>
    /// Initialize Task of type
    /// </summary>
    public void InitializeTask(int ID)
    {
        // Each case below subscribes at most the handlers its task needs. countTypeString only
        // appears in the names of some task types; jump, single airtime, scrap, time and
        // multiplier names ignore it.
        taskID = ID;
        followTask = true;
        string finalString = string.Empty;
        string countTypeString = string.Empty;

        //Standard Task creation
        switch (countType)
        {
            case CountType.EqualAmount:
                countTypeString = string.Empty;
                break;

            case CountType.LessThan:
                countTypeString = "less than ";
                break;

            case CountType.LessThanOrEqual:
                countTypeString = "a maximum of ";
                break;

            case CountType.MoreThan:
                countTypeString = "more than ";
                break;

            case CountType.MoreThanOrEqual:
                countTypeString = "at least ";
                break;
        }

        // Task creation for certain tasks
        switch (taskType)
        {
            case TaskType.jumps:
                // An exact float comparison, so only a goal of exactly 1 gets the one-jump
                // wording.
                if (checkpointAmount == 1)
                {
                    finalString = "Clear with one jump";
                }
                else
                {
                    finalString = "Clear within " + checkpointAmount + " jumps";
                }

                // Subscribe to task counting event
                s_PlayerAction_Jump.PlayerJumped += CountNumber;
                break;
            case TaskType.singleAirtime:
                finalString = "Single flight time of " + checkpointAmount + " seconds";
                // Both airtime types share the polling coroutine. It differs only in that single
                // airtime resets between flights.
                StartCoroutine(FlyTimeCoroutine());
                break;
            case TaskType.allAirtime:
                finalString = "Total flight time of " + countTypeString + checkpointAmount + " seconds";
                StartCoroutine(FlyTimeCoroutine());
                break;
            case TaskType.scrapCollected:
                finalString = "Collect " + checkpointAmount + " scrap";

                // Subscribe to task counting event
                s_scrapController.OnScrapCollected += CountWithParameter;
                break;
            case TaskType.planetsVisited:
                // For example, a goal of 3 with MoreThanOrEqual gives "Land on at least 3
                // planets", while 0 gives the negative wording with no count phrase. Any goal that
                // is not above 1 and not exactly 0 gets the one-planet text. The other count tasks
                // below follow the same pattern.
                if (checkpointAmount > 1)
                {
                    finalString = "Land on " + countTypeString + checkpointAmount + " planets";
                }
                else
                {
                    if (checkpointAmount == 0)
                    {
                        finalString = "Dont land on planets";
                    }
                    else
                    {
                        finalString = "Land on one planet";
                    }
                }

                // Subscribe to task counting event
                s_PlanetCoreCollide.OnPlanetVisited += CountNumber;
                break;
            case TaskType.timeSpentOnLevel:
                finalString = "Clear in " + checkpointAmount + " seconds";

                // Subscribe to task counting event
                s_LevelTimer.OnLevelTimeIncrease += CountWithParameter;

                break;
            case TaskType.scrapMultiplier:
                // TrackHighestNumber keeps the largest multiplier reported, rather than adding
                // reports together.
                finalString = "Scrap multiplier of " + checkpointAmount;

                // Subscribe to task counting event
                s_ScrapMultiplier.OnScrapMultiplierIncrease += TrackHighestNumber;

                break;
            case TaskType.powerupsUsed:
                if (checkpointAmount > 1)
                {
                    finalString = "Use powerups " + countTypeString + checkpointAmount + " times";
                }
                else
                {
                    if (checkpointAmount == 0)
                    {
                        finalString = "Dont use powerups";
                    }
                    else
                    {
                        finalString = "Use powerups only once";
                    }
                }

                // Subscribe to task counting event
                s_PowerUp_Jetpack.OnJetpackUsed += CountNumber;
                // Jetpack and orbit tool uses feed the same counter.
                s_PowerUp_OrbitTool.OnObrbitToolUsed += CountNumber;
                break;
            case TaskType.explosivePlanetsBlownUp:
                if (checkpointAmount > 1)
                {
                    finalString = "Break " + countTypeString + checkpointAmount + " planets";
                }
                else
                {
                    if (checkpointAmount == 0)
                    {
                        finalString = "Dont break any planets";
                    }
                    else
                    {
                        finalString = "Break only one planet";
                    }
                }

                // Subscribe to task counting event
                s_PlanetExplosion.OnPlayerPlanetExplosion += CountNumber;
                break;
            case TaskType.teleportsUsed:
                if (checkpointAmount > 1)
                {
                    finalString = "Use " + countTypeString + checkpointAmount + " teleports";
                }
                else
                {
                    if (checkpointAmount == 0)
                    {
                        finalString = "Dont use any teleports";
                    }
                    else
                    {
                        finalString = "Use teleports only once";
                    }
                }

                // Subscribe to task counting event
                s_TeleportVortex.OnPlayerEnterTeleport += CountNumber;
                break;
            case TaskType.gravityFieldsHit:
                if (checkpointAmount > 1)
                {
                    finalString = "Hit " + countTypeString + checkpointAmount + " gravity fields";
                }
                else
                {
                    if (checkpointAmount == 0)
                    {
                        finalString = "Dont hit any gravity fields";
                    }
                    else
                    {
                        finalString = "Hit gravity fields only once";
                    }

                }

                // Subscribe to task counting event
                s_PlanetGravity.OnPlayerHitGravityField += CountGravityFields;
                break;
            case TaskType.gravityFieldsHitDuringOneFlight:
                // This is the only type that turns on checkInRealTime. PlayerStateChanged zeroes
                // the counter on landing, so the goal has to be caught while a flight is still in
                // progress.
                finalString = "Hit " + countTypeString + checkpointAmount + " gravity fields with one jump";

                // Subscribe to task counting event
                s_PlayerState.PlayerStateChanged += PlayerStateChanged;
                s_PlanetGravity.OnPlayerHitGravityField += CountGravityFields;
                checkInRealTime = true;
                break;
            case TaskType.switchsActivated:
                if (checkpointAmount > 1)
                {
                    finalString = "Use switches " + countTypeString + checkpointAmount + " times";
                }
                else
                {
                    if (checkpointAmount == 0)
                    {
                        finalString = "Dont use any switches";
                    }
                    else
                    {
                        finalString = "Use switches only once";
                    }
                }

                // Subscribe to task counting event
                s_SwitchController.OnSwitchActivated += CountNumber;
                break;
            default:
                // No handler is subscribed here, and the name ends up as just " (scrap)".
                Debug.LogError("Task with name " + gameObject.name + " was defaulted during initalization! Please check task type and implemented tasks or contact support!");
                break;
        }

        // For example, a scrap task with goal 100 and scrapAmount 50 is named "Collect 100 scrap
        // (50)".
        taskName = (finalString + " (" + scrapAmount + ")");
    }

    /// <summary>
    /// Activate checkpoint listeners while the task is active
    /// </summary>
    private void OnEnable()
    {
        // Make sure everything is unsubscribed... if not you got yourself a nice spagetti
        s_CheckpointManager.OnSetCheckpoint -= SetCheckpoint;
        // Removing before adding keeps a repeated OnEnable from registering the same handler
        // twice, which would make checkpoint saves and loads run twice.
        s_CheckpointManager.OnSaveCheckpoint -= SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint -= LoadCheckpoint;

        // Subscribe to task checkpoint events
        s_CheckpointManager.OnSetCheckpoint += SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint += SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint += LoadCheckpoint;
    }

    /// <summary>
    /// Deactive listeners during inactive time of task
    /// </summary>
    private void OnDisable()
    {
        // Make sure everything is unsubscribed... if not you got yourself a nice spagetti
        s_PlayerAction_Jump.PlayerJumped -= CountNumber;
        // Every possible counting handler is removed whatever the task type, since removing a
        // handler that is not registered does nothing. OnEnable restores only the checkpoint
        // handlers; the counting ones return only through InitializeTask.
        s_scrapController.OnScrapCollected -= CountWithParameter;
        s_PlanetCoreCollide.OnPlanetVisited -= CountNumber;
        s_LevelTimer.OnLevelTimeIncrease -= CountWithParameter;
        s_ScrapMultiplier.OnScrapMultiplierIncrease -= TrackHighestNumber;
        s_PowerUp_Jetpack.OnJetpackUsed -= CountNumber;
        s_PowerUp_OrbitTool.OnObrbitToolUsed -= CountNumber;
        s_PlanetExplosion.OnPlayerPlanetExplosion -= CountNumber;
        s_TeleportVortex.OnPlayerEnterTeleport -= CountNumber;
        s_PlanetGravity.OnPlayerHitGravityField -= CountGravityFields;
        s_PlayerState.PlayerStateChanged -= PlayerStateChanged;
        s_SwitchController.OnSwitchActivated -= CountNumber;
        s_CheckpointManager.OnSetCheckpoint -= SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint -= SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint -= LoadCheckpoint;
    }

    /// <summary>
    /// Check checkpoint-able tasks
    /// </summary>
    #region Checkpoint Functions

    public void SetCheckpoint()
    {
        // Stage one: remember the progress at the moment the checkpoint is set.
        nextSavedAmount = currentAmount;
        if (checkInRealTime)
        {
            nextSavedCompletition = completedInRealTime;
        }
    }

    public void SaveCheckpoint()
    {
        // Stage two: commit the staged values, making them what a load will restore.
        savedAmount = nextSavedAmount;
        if (checkInRealTime)
        {
            savedCompletition = nextSavedCompletition;
        }
    }

    public void LoadCheckpoint()
    {
        // Progress goes back to the last saved value. If nothing was ever saved, savedAmount is
        // still 0.
        currentAmount = savedAmount;
        if (checkInRealTime)
        {
            completedInRealTime = savedCompletition;
        }
    }
    #endregion

    /// <summary>
    /// Track number functions
    /// </summary>
    #region Track Number Functions
    public void CountNumber()
    {
        // Adds one per event, for jumps, planets, powerups, explosions, teleports and switches.
        currentAmount++;
        if (checkInRealTime)
        {
            CheckCompletionInRealTime(currentAmount, checkpointAmount);
        }
    }

    /// <summary>
    /// Keeps the maximum reported value. For example, reports of 1.5, 3 and 2 leave currentAmount
    /// at 3.
    /// </summary>
    public void TrackHighestNumber(float n)
    {
        if (n > currentAmount)
        {
            currentAmount = n;
        }

        if (checkInRealTime)
        {
            CheckCompletionInRealTime(currentAmount, checkpointAmount);
        }
    }

    public void CountWithParameter(float n)
    {
        currentAmount += n;

        if (taskType == TaskType.timeSpentOnLevel)
        {
            // Rounds to four decimals to limit float drift from repeated small time increments;
            // for example, 12.34567 becomes 12.3457.
            currentAmount = Mathf.Round(currentAmount * 10000) / 10000;
        }

        if (checkInRealTime)
        {
            CheckCompletionInRealTime(currentAmount, checkpointAmount);
        }
    }

    /// <summary>
    /// Only sets the completedInRealTime latch and never completes the task itself. The latched
    /// state is turned into a completion later, by CheckCompletion.
    /// </summary>
    public void CheckCompletionInRealTime(float curAmount, float goalAmount)
    {
        if (isCompleted)
        {
            return;
        }

        if (completedInRealTime)
        {
            return;
        }

        switch (countType)
        {
            case CountType.EqualAmount:
                if (curAmount == goalAmount)
                {
                    completedInRealTime = true;
                }
                break;

            case CountType.LessThan:
                if (curAmount < goalAmount)
                {
                    completedInRealTime = true;
                }
                break;

            case CountType.MoreThan:
                if (curAmount > goalAmount)
                {
                    completedInRealTime = true;
                }
                break;

            case CountType.LessThanOrEqual:
                if (curAmount <= goalAmount)
                {
                    completedInRealTime = true;
                }
                break;

            case CountType.MoreThanOrEqual:
                if (curAmount >= goalAmount)
                {
                    completedInRealTime = true;
                }
                break;

            default:
                Debug.LogError("Fell back to Default while checking task completion! This should not happen!");
                break;
        }
    }

    public void CheckCompletion(float curAmount, float goalAmount)
    {
        if (isCompleted)
        {
            return;
        }

        // A latched real-time success completes the task even if the amount has since changed,
        // such as a one-flight counter reset by a landing.
        if (checkInRealTime && completedInRealTime)
        {
            CompleteTask();

            return;
        }

        // Otherwise the values passed in are compared. For example, with LessThan, a current
        // amount of 4 against a goal of 5 completes the task.
        switch (countType)
        {
            case CountType.EqualAmount:
                if (curAmount == goalAmount)
                {
                    CompleteTask();
                }
                break;

            case CountType.LessThan:
                if (curAmount < goalAmount)
                {
                    CompleteTask();
                }
                break;

            case CountType.MoreThan:
                if (curAmount > goalAmount)
                {
                    CompleteTask();
                }
                break;

            case CountType.LessThanOrEqual:
                if (curAmount <= goalAmount)
                {
                    CompleteTask();
                }
                break;

            case CountType.MoreThanOrEqual:
                if (curAmount >= goalAmount)
                {
                    CompleteTask();
                }
                break;

            default:
                Debug.LogError("Fell back to Default while checking task completion! This should not happen!");
                break;
        }
    }

    public void CompleteTask()
    {
        justCompleted = true;
        isCompleted = true;
        // taskManager must already be assigned through SetTaskManager, because it is used here
        // without a null check.
        taskManager.SetTaskCompletedInLevel(taskID);

        //Analytics
        s_AnalyticsManager.analyticsManager.LevelTaskCompleted(taskName);

        // The achievement manager is optional and is only called when present. The analytics
        // manager is called unconditionally.
        if(s_AchiManager.achiManagerSingleton)
        {
            s_AchiManager.achiManagerSingleton.TaskCompleted();
        }
    }

    public void StopFollowingTask()
    {
        followTask = false;
    }

    #endregion

    /// <summary>
    /// Track gravityfield visits
    /// </summary>
    #region Track Gravityfield Range Functions
    public void CountGravityFields(bool alreadyVisited)
    {
        // gravityFieldsHit counts only fields not visited before. The one-flight type counts every
        // hit, including revisits.
        if (taskType == TaskType.gravityFieldsHit)
        {
            if (!alreadyVisited)
            {
                currentAmount++;
            }
        }
        if (taskType == TaskType.gravityFieldsHitDuringOneFlight)
        {
            currentAmount++;
        }

        if (checkInRealTime)
        {
            CheckCompletionInRealTime(currentAmount, checkpointAmount);
        }
    }

    public void PlayerStateChanged(PlayerState newState)
    {
        // Only a landing after Flying or InSpace resets the one-flight counter; every other
        // transition just updates oldState.
        if (oldState == PlayerState.Flying || oldState == PlayerState.InSpace)
        {
            if (newState == PlayerState.Grounded)
            {
                if (taskType == TaskType.gravityFieldsHitDuringOneFlight)
                {
                    currentAmount = 0;
                }
            }
        }
        oldState = newState;
    }
    #endregion

    // Co-Routine for FlyTime
    public IEnumerator FlyTimeCoroutine()
    {
        // Ticks every 0.1 s, adding 0.1 per airborne tick, so about 2 s in the air adds about 2.0
        // (summed as floats). Once completedInRealTime is latched, ticks change nothing until
        // followTask is cleared.
        PlayerState thisState = PlayerState.Grounded;
        while (followTask)
        {
            if (!completedInRealTime)
            {
                // Requires s_PlayerState.instance to exist while the task is followed.
                thisState = s_PlayerState.instance.currentState;
                if (thisState == PlayerState.Flying || thisState == PlayerState.InSpace)
                {
                    currentAmount += 0.1f;

                    if (checkInRealTime)
                    {
                        CheckCompletionInRealTime(currentAmount, checkpointAmount);
                    }
                }
                else
                {
                    // Single airtime restarts from zero in any non-airborne state except Finished,
                    // so the flight that ends the level keeps its value. Total airtime is never
                    // reset here.
                    if (taskType == TaskType.singleAirtime && thisState != PlayerState.Finished)
                    {
                        currentAmount = 0f;
                    }
                }
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    public Task GetTaskAsObject()
    {
        // Returns a new Task built from the current id, name, reward and types.
        return new Task(taskID, taskName, scrapAmount, taskType, countType);
    }

    /// <summary>
    /// Credits the scrap, saves player data, logs the scrap source to analytics, then notifies
    /// OnTaskRewardGiven listeners, in that order.
    /// </summary>
    public void GiveTaskReward()
    {
        //Add scrap amount of this Task to PlayerData.current.scrapPoints
        PlayerData.current.AddScrapPoints(scrapAmount);

        //Save
        SaveLoadData.Save();

        //Analytics
        s_AnalyticsManager.analyticsManager.ScrapSourceEvents(ScrapSource.ScrapSourceTask, scrapAmount);

        //Invoke the Listeners subscribed to this event
        OnTaskRewardGiven?.Invoke(scrapAmount);
    }
}
