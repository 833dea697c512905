using UnityEngine;

/// <summary>
/// Suggested to not touch this script.
/// </summary>
[System.Serializable]
public class Task {
    private int taskID;
    private string taskName;
    private bool isComplete;
    private int taskValue;
    private TaskType taskType;
    private CountType countType;

    /// <summary>
    /// C# Constructor for creating a new task.
    /// </summary>
    /// <param name="taskID">Give a task ID</param>
    /// <param name="taskName">Give a task name</param>
    /// <param name="taskValue">Give a task value</param>
    /// <param name="taskType">Give task type</param>
    /// <param name="countType">Give count type</param>
    public Task(int taskID, string taskName, int taskValue, TaskType taskType, CountType countType) {
        this.taskID = taskID;
        this.taskName = taskName;
        // New tasks always start incomplete.
        this.isComplete = false;
        this.taskValue = taskValue;
        this.taskType = taskType;
        this.countType = countType;
    }

    /// <summary>
    /// Debug string for console.
    /// </summary>
    /// <returns>Task data</returns>
    public override string ToString() {
        // Task type and count type are left out of this text.
        return "Task ID: " + this.taskID 
            + "\nTask name: " + this.taskName 
            + "\nTask completion: " + this.isComplete 
            + "\nTask value: " + this.taskValue;
    }

    /// <summary>
    /// Mark the task as complete.
    /// </summary>
    public void SetComplete() {
        this.isComplete = true;
    }
    /// <summary>
    /// Set task's complete status as true or false.
    /// </summary>
    /// <param name="status">True to mark as complete, false to remove as complete.</param>
    public void SetCompleteStatus(bool status) {
        // Unlike SetComplete, this can also clear completion.
        this.isComplete = status;
    }
    /// <summary>
    /// Returns true if the task is marked complete.
    /// </summary>
    /// <returns>True or false</returns>
    public bool IsComplete() {
        return this.isComplete;
    }
    /// <summary>
    /// Returns the task name.
    /// </summary>
    /// <returns>The name of the task.</returns>
    public string GetName() {
        return this.taskName;
    }

    /// <summary>
    /// Returns this task's ID.
    /// </summary>
    /// <returns>The ID of the task.</returns>
    public int GetID() {
        return this.taskID;
    }

    public string TaskToString() {
        // Layout is "taskData#id#name#complete#value#type#count". The bool prints as True or False
        // and the enums print member names. A '#' in the name adds an extra field.
        return "taskData" +
            "#" + this.taskID + 
            "#" + this.taskName + 
            "#" + this.isComplete + 
            "#" + this.taskValue + 
            "#" + this.taskType +
            "#" + this.countType;
    }
}
