/*
 * Tracks a level's tasks. On start it binds each task to this manager, restores its completion
 * from saved player data by scene name, and registers a Level record on first play. On
 * PassedLevel, each task checks its own completion, then the all-tasks bonus is checked and a
 * coroutine pays rewards and plays UI effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class s_LevelTaskManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the most recently awoken manager is the one reachable here.
	/// </summary>
	public static s_LevelTaskManager instance;
	public int allTaskCompletedReward;
	public s_BaseTask[] levelTasks;
	private s_GameUIController gameUIScript;
	//Current data
	private int currentSceneID;
	private string currentSceneName;
	private Level currentLevel;

	public Task[] tasksArray;

	private void OnEnable()
	{
		// Paired with the unsubscribe in OnDisable so a disabled or destroyed manager stops
		// receiving state changes.
		s_GameController.OnStateChange += GameStateChanged;
	}

	private void OnDisable()
	{
		s_GameController.OnStateChange -= GameStateChanged;
	}

	void Awake()
	{
		instance = this;
	}

	// The level's first play stores its entry, with these tasks, for the bests and the level menu.
	void Start()
	{
		// Must run first: it sets currentSceneID and tasksArray, which the lookup and the new
		// Level below use; SetLevel runs after AddLevel so currentLevel is found even on first
		// play.
		InitializeTaskManager();
		if (PlayerData.current.ReturnLevelByID(currentSceneID) == null)
			PlayerData.current.AddLevel(new Level(currentSceneID, currentSceneName, GetLevelTasksObjects()));
		SetLevel();
	}

	public void InitializeTaskManager()
	{
		currentSceneID = SceneManager.GetActiveScene().buildIndex;
		currentSceneName = SceneManager.GetActiveScene().name;


		// Slots follow levelTasks indexes; a null task leaves its slot null.
		tasksArray = new Task[3];

		for (int i = 0; i < levelTasks.Length; i++)
		{
			if (levelTasks[i] != null)
			{
				levelTasks[i].SetTaskManager(this);
				levelTasks[i].InitializeTask(i);
				levelTasks[i].isCompleted = IsTaskCompletedInLevel(levelTasks[i].taskID);
				tasksArray[i] = levelTasks[i].GetTaskAsObject();
			}
		}
        
		GameObject gameUI = GameObject.Find("GameUI");

		gameUIScript = gameUI.GetComponent<s_GameUIController>();
		gameUIScript.SetTaskTitles(levelTasks);
	}

	public void SetLevel(){
		currentLevel = PlayerData.current.ReturnLevelByID(currentSceneID);
	}

	private void GameStateChanged(GameState newState)
	{
		if (newState == GameState.PassedLevel)
		{
			foreach (var item in levelTasks)
			{
				if (item == null)
					continue;
				item.CheckCompletion(item.currentAmount, item.checkpointAmount);
				item.StopFollowingTask();
			}
			CheckAllTaskCompletition();
			StartCoroutine(RewardPlayer());
		}
	}

	public s_BaseTask[] GetLevelTasks()
	{
		return levelTasks;
	}

	public Task[] GetLevelTasksObjects(){
		return tasksArray;
	}

	public bool IsTaskCompletedInLevel(int taskID)
	{
		string sceneName = SceneManager.GetActiveScene().name;

		return PlayerData.current.IsTaskCompletedInLevelName(sceneName, taskID);
	}

	public void SetTaskCompletedInLevel(int taskID)
	{
		// This guard means task points are added and data saved only once per task and scene.
		if (!PlayerData.current.IsTaskCompletedInLevelName(currentSceneName, taskID))
		{
			PlayerData.current.SetTaskAsCompleted(currentSceneName, taskID);
			PlayerData.current.AddToCurrentTaskPoints();
			gameUIScript.SetTaskTitles(levelTasks);
			SaveLoadData.Save();
		}
		else
		{
			Debug.LogWarning("Tried to complete an already completed task! Level name: " + currentSceneName + " task ID: " + taskID);
		}
	}

	public void CheckAllTaskCompletition()
	{
		// Requires at least three entries in levelTasks; a null entry counts as not completed.
		if (levelTasks[0] != null && levelTasks[0].isCompleted && levelTasks[1] != null && levelTasks[1].isCompleted
			&& levelTasks[2] != null && levelTasks[2].isCompleted)
		{
			//all tasks completed, reward player
			if (currentLevel != null)
			{
				// The stored flag limits the bonus to one award per level, even over replays.
				if (!currentLevel.GetAllTaskCompletedStatus())
				{
					gameUIScript.AllTasksCompletedReward(allTaskCompletedReward);
					currentLevel.SetAllTaskCompletedStatus(true);
				}
			}
		}
	}

	private IEnumerator RewardPlayer()
	{
		foreach(s_BaseTask item in levelTasks){
			if(item != null && item.justCompleted){
				item.GiveTaskReward();
			}
		}
		// Rewards are given at once and effects follow on unscaled time. With tasks 0 and 2 just
		// completed, task 0's effect starts at 0.5s and task 2's at 0.5+2+0.2+0.2 = 2.9s.
		yield return new WaitForSecondsRealtime(0.5f);

		foreach (s_BaseTask item in levelTasks)
		{
			if (item != null && item.justCompleted)
			{
				gameUIScript.ActivateTaskCompletionEffect(item.taskID);
				yield return new WaitForSecondsRealtime(2f);
			}
			yield return new WaitForSecondsRealtime(0.2f);
		}
	}
}
