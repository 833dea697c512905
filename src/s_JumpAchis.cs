/*
 * Raises every achievement whose key starts with jumpKeyStartsWith by one on each player jump.
 * Until UpdateAchiLists runs, the list holds whatever was assigned in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class s_JumpAchis : MonoBehaviour
{
    public string jumpKeyStartsWith;
    public List<AchievementComponent> jumpAchievements;
    private string jumpAchiKey;
    private void OnEnable()
    {
        s_PlayerAction_Jump.PlayerJumped += AddJumpIncrements;
    }
    private void OnDisable()
    {
        s_PlayerAction_Jump.PlayerJumped -= AddJumpIncrements;
    }

    public void AddJumpIncrements()
    {
        foreach (AchievementComponent achi in jumpAchievements)
        {
            jumpAchiKey = achi.key;
            AchievementManager.IncrementAchievement(jumpAchiKey, 1);
        }
    }

    public void UpdateAchiLists(AchievementHolder achiHolder)
    {
        // The list is replaced rather than appended to, so calling this again with the same holder
        // gives the same contents.
        jumpAchievements = new List<AchievementComponent>();
        foreach (AchievementComponent achi in achiHolder.listOfAchievements)
        {
            if (achi.key.StartsWith(jumpKeyStartsWith))
            {
                jumpAchievements.Add(achi);
            }
        }
    }
}
