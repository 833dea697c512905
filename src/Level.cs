using System;

/// <summary>
/// Saved progress of one level: its three tasks, the best time and jump count, and whether the
/// all-tasks reward was paid. Kept inside PlayerData, so it is serialized with it.
/// </summary>
[Serializable]
public class Level
{
    private int ID;                         // The level number, which is also the build index of its scene
    private string buildName;               // The scene name of the level
    private Task[] tasks;
    private float bestTime;                 // 0 means no best time yet
    private int bestJumpCount;              // 0 means no best jump count yet
    private bool allTasksCompleted;         // Set once the all-tasks reward has been given
    private DateTime collectionTime;        // When the level's scrap was collected

    /// <summary>
    /// A new level with the tasks of its scene. Nothing is completed and there are no bests yet.
    /// </summary>
    public Level(int levelID, string buildName, Task[] tasks)
    {
        this.ID = levelID;
        this.buildName = buildName;
        this.tasks = tasks;
    }

    public int GetID()
    {
        return ID;
    }

    public string GetBuildName()
    {
        return buildName;
    }

    public Task[] GetTasksInLevel()
    {
        return tasks;
    }

    public bool IsTaskCompleted(int taskIndex)
    {
        return tasks[taskIndex].IsComplete();
    }

    /// <summary>
    /// The callers compare with the old best before setting, so the time is just stored.
    /// </summary>
    public void SetBestTime(float time)
    {
        bestTime = time;
    }

    public float GetBestTime()
    {
        return bestTime;
    }

    /// <summary>
    /// The caller compares with the old best before setting, so the count is just stored.
    /// </summary>
    public void SetBestJumpCount(int jumpCount)
    {
        bestJumpCount = jumpCount;
    }

    public int GetBestJumpCount()
    {
        return bestJumpCount;
    }

    public void SetAllTaskCompletedStatus(bool status)
    {
        allTasksCompleted = status;
    }

    public bool GetAllTaskCompletedStatus()
    {
        return allTasksCompleted;
    }

    public void SetCollectionTime(DateTime time)
    {
        collectionTime = time;
    }

    /// <summary>
    /// When the level's scrap was collected. The reset timer adds the scene's reset minutes to it.
    /// DateTime.MinValue while nothing has been collected.
    /// </summary>
    public DateTime CheckCollectionTime()
    {
        return collectionTime;
    }
}
