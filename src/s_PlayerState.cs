using UnityEngine;

//Handles the main functioning of the objects discussed in s_PlayerGameObjectParts. Sets Appropriate animation, particle effects, etc. Sets new state
public class s_PlayerState : MonoBehaviour 
{
    public static s_PlayerState instance;

    public PlayerState currentState;

    //event for player state changes (to accompany change of state)
    public static event PlayerStateChange PlayerStateChanged;
    public delegate void PlayerStateChange(PlayerState newState);

    // Use this for initialization
    void Start()
    {
        instance = this;
    }

    public void LoadCheckpoint()
    {
        currentState = PlayerState.Grounded;
        // The event fires even when the state was already Grounded.
        if (PlayerStateChanged != null)
        {
            PlayerStateChanged(currentState);
        }
    }

    public void ChangePlayerState(PlayerState newState)
    {
        // Dead and Finished are terminal here. Only LoadCheckpoint, which skips this guard, moves
        // the player out of them.
        if (currentState != PlayerState.Dead && currentState != PlayerState.Finished)
        {//if the player is not dead
            currentState = newState; //Change the state
            // The event fires on every accepted call, including when newState equals the current
            // state.
            if (PlayerStateChanged != null)
            {
                PlayerStateChanged(newState);
            }
        }
    }
}
