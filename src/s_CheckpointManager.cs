/*
 * Records where the player is and restores it on a checkpoint load. SetCheckPoint notes the local
 * position, rotation and parent once per new jump while the player is alive. SaveCheckpoint copies
 * that note into a saved slot, but only if a set has happened since the last load. LoadCheckpoint
 * moves the player back to the saved slot, and the static events let other components react at
 * set, save, the start of a load and after the player state is restored.
 */
using UnityEngine;

public class s_CheckpointManager : MonoBehaviour {
	
	public int continueCost;

	public delegate void CheckpointEvent();
	public static event CheckpointEvent OnSetCheckpoint;
	public static event CheckpointEvent OnSaveCheckpoint;
	public static event CheckpointEvent OnLoadCheckpoint;
	public static event CheckpointEvent OnAfterLoad;

	public int jumpCount = 0;

	private Vector3 playerPosition;
	private Quaternion playerRotation;
	private Transform currentParent;
	private Vector3 playerSavedPosition;
	private Quaternion playerSavedRotation;
	private Transform currentSavedParent;

	public bool checkpointSet = false;
	public bool checkpointSaved = false;
	private bool allowSaving;
	public bool allowLoading;

	private s_PlayerPhysicsAndCollisions colScript;
	private s_GameController gameCont;
	private s_PlayerState pState;
	private s_PlayerAnimation pAnim;

	void Start(){
		colScript = s_PlayerPhysicsAndCollisions.instance;
		gameCont = s_GameController.gameControllerSingleton;
		pState = s_PlayerState.instance;
		pAnim = s_PlayerAnimation.instance;
	}
	
	public void SetCheckPoint(){
		// Comparing with the controller's jump count allows one set per jump; LoadCheckpoint
		// copies that count, so after a load nothing is recorded until the player jumps again.
		if(jumpCount != gameCont.jumpCount && pState.currentState != PlayerState.Dead)
		{
			checkpointSet = true;
			allowSaving = true;
			jumpCount = gameCont.jumpCount;
			if(OnSetCheckpoint != null)
			{
				OnSetCheckpoint();
			}
			// Local values are stored with their parent, so the restore lands at the same spot
			// relative to that parent even if the parent has moved.
			currentParent = transform.parent;
			playerPosition = transform.localPosition;
			playerRotation = transform.localRotation;
		}
	}

	public void SaveCheckpoint(){
		allowLoading = true;
		if(checkpointSet && allowSaving)
		{
			checkpointSaved = true;
			if(OnSaveCheckpoint != null)
			{
				OnSaveCheckpoint();
			}
			currentSavedParent = currentParent;
			playerSavedPosition = playerPosition;
			playerSavedRotation = playerRotation;
		}
	}

	public void LoadCheckpoint(){
		allowLoading = false;
		allowSaving = false;
		if(gameCont == null)
		{
			gameCont = s_GameController.gameControllerSingleton;
		}
		gameCont.LoadingScreen();
		if(colScript == null)
		{
			colScript = s_PlayerPhysicsAndCollisions.instance;
		}
		colScript.StopPlayerMovement();
		if(OnLoadCheckpoint != null)
		{
			OnLoadCheckpoint();
		}
		// The parent is set first so the local position and rotation below are taken relative to
		// it.
		transform.SetParent(currentSavedParent);
		transform.localPosition = playerSavedPosition;
		transform.localRotation = playerSavedRotation;
		if(pState == null)
		{
			pState = s_PlayerState.instance;
		}
		pState.LoadCheckpoint();
		if(OnAfterLoad != null)
		{
			OnAfterLoad();
		}
		if(pAnim == null)
		{
			pAnim = s_PlayerAnimation.instance;
		}
		pAnim.LoadCheckpoint();

		// If anything called above left the player under another parent, the saved parent is put
		// back.
		if(transform.parent != currentSavedParent)
		{
			transform.SetParent(currentSavedParent);
		}
		if(gameCont == null)
		{
			gameCont = s_GameController.gameControllerSingleton;
		}
		// Syncing the count here means the next SetCheckPoint needs a new jump before it records
		// anything.
		jumpCount = gameCont.jumpCount;
		gameCont.CloseLoadingScreen();
		gameCont.ChangeGameState(GameState.PlayingLevel);
	}
}
