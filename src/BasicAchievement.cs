using System.Globalization;
using UnityEngine;

/// <summary>
/// The runtime state of one achievement. Progress x is the current count and y the goal. The state
/// is stored in PlayerPrefs under one key per achievement as "progress|locked|claimed".
/// </summary>
public class BasicAchievement
{
    private const string prefsKeyStart = "Achievement_";

    public string Key { get; private set; }
    public string Name { get; private set; }
    public string Description { get; private set; }
    public Sprite Icon { get; private set; }
    public bool IsIncremental { get; private set; }
    public int Goal { get; private set; }
    public int CurrentProgress { get; internal set; }
    public bool IsLocked { get; internal set; }
    public bool IsRewardClaimed { get; private set; }

    public Vector2 Progress
    {
        get { return new Vector2(CurrentProgress, Goal); }
    }

    public BasicAchievement(AchievementComponent achi)
    {
        SetValues(achi);
    }

    internal void SetValues(AchievementComponent achi)
    {
        Key = achi.key;
        Name = achi.name;
        Description = achi.description;
        Icon = achi.icon;
        IsIncremental = achi.isIncremental;
        Goal = achi.goal;
    }

    /// <summary>
    /// Only marks the reward as claimed; s_AchiMenuObject pays it. A second claim does nothing.
    /// </summary>
    public void ClaimReward()
    {
        if (IsRewardClaimed)
        {
            return;
        }
        IsRewardClaimed = true;
        Save();
    }

    internal void ResetValues()
    {
        CurrentProgress = 0;
        IsLocked = true;
        IsRewardClaimed = false;
    }

    /// <summary>
    /// A key never saved leaves the achievement locked at zero progress.
    /// </summary>
    internal void Load()
    {
        ResetValues();
        string saved = PlayerPrefs.GetString(prefsKeyStart + Key, string.Empty);
        string[] parts = saved.Split('|');
        if (parts.Length == 3)
        {
            int progress;
            if (int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out progress))
            {
                CurrentProgress = progress;
            }
            IsLocked = parts[1] != "0";
            IsRewardClaimed = parts[2] == "1";
        }
    }

    internal void Save()
    {
        string value = CurrentProgress.ToString(CultureInfo.InvariantCulture) + "|" + (IsLocked ? "1" : "0") + "|" + (IsRewardClaimed ? "1" : "0");
        PlayerPrefs.SetString(prefsKeyStart + Key, value);
    }
}
