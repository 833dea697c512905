/*
 * States of the game's flow, from menu through play to passing or failing a level.
 */
using UnityEngine;

/// <summary>
/// Menu is 0, so a GameState field left unassigned reads as Menu.
/// </summary>
public enum GameState
{
    Menu,
    PausedLevel,
    PreparingGame,
    PlayingLevel,
    RestartLevel,
    FailedLevel,
    PassedLevel
}
