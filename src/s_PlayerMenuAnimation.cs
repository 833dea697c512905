using UnityEngine;

/// <summary>
/// StartTransitionAnimation fires the suck trigger. The animation event SuckFinished then moves the
/// player to the stored location and fires the spit trigger.
/// </summary>
public class s_PlayerMenuAnimation : MonoBehaviour {

    Animator anim;                              // The animator component

    string blackholeSuckTrigger = "suckStart";  // Getting sucked into the blackhole animation trigger
    string blackholeSpitTrigger = "spitStart";  // Getting spit out of the blackhole animation trigger

    /// <summary>
    /// If SuckFinished runs before UpdateNewLocationInfo, the player moves to the world origin.
    /// </summary>
    Vector2 location = Vector2.zero;            // The position to move the player to

    void Start () {
        anim = GetComponent<Animator>();
	}

    /// <summary>
    /// Updates the location after the activate pipe generated the map
    /// </summary>
    /// <param name="newLoc"></param>
    public void UpdateNewLocationInfo(Vector2 newLoc) {
        location = newLoc;
    }

    /// <summary>
    /// Starts the player going into the transition animation, enabling the animator
    /// </summary>
    public void StartTransitionAnimation() {
        anim.SetTrigger(blackholeSuckTrigger);
        s_SoundScript.instance.PlaySoundAtPosition(s_SoundScript.instance.teleportVortexSound, transform.position);
    }

    /// <summary>
    /// Called from the animation to move the player to the next position. Gets called as animation event
    /// </summary>
    public void SuckFinished() {
        MoveToPosition(location);
    }

    public void PlaySuckSound() {
        s_SoundScript s = s_SoundScript.instance;
        s.PlayLoadedSoundAtPosition(s.vortexSuckSound, transform.position);
    }

    public void PlaySpitSound() {
        s_SoundScript s = s_SoundScript.instance;
        s.PlayLoadedSoundAtPosition(s.vortexSpitSound, transform.position);
    }

    /// <summary>
    /// Moves the player to a new position
    /// </summary>
    /// <param name="newPos"></param>
    public void MoveToPosition(Vector2 newPos) {
        transform.position = newPos;
        // The main camera must carry an s_PanCamera component.
        Camera.main.GetComponent<s_PanCamera>().SetMenuCameraToPlayerPositionSlerp();
        anim.SetTrigger(blackholeSpitTrigger);
    }
}
