/*
 * Mirrors a planet explosion's state across checkpoints in three steps driven by
 * s_CheckpointManager events. SetCheckpoint copies the explosion script's current flags into the
 * next* fields. SaveCheckpoint then commits those flags into the saved fields, and LoadCheckpoint
 * resets the planet from them. On load, a planet saved as already exploded is left as it is.
 */
using UnityEngine;

public class s_ExplodingPlanetCheckpoint : MonoBehaviour
{
    public s_PlanetExplosion explosionScript;
    public bool isExploding;
    public bool hasExploded;
    public bool nextIsExploding;
    public bool nextHasExploded;

    private void OnEnable()
    {
        // Removing each handler before adding it keeps at most one subscription per handler, even
        // if OnEnable runs again without OnDisable.
        s_CheckpointManager.OnSetCheckpoint -= SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint -= SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint -= LoadCheckpoint;
        s_CheckpointManager.OnSetCheckpoint += SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint += SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint += LoadCheckpoint;
    }

    private void OnDisable()
    {
        s_CheckpointManager.OnSetCheckpoint -= SetCheckpoint;
        s_CheckpointManager.OnSaveCheckpoint -= SaveCheckpoint;
        s_CheckpointManager.OnLoadCheckpoint -= LoadCheckpoint;
    }

    public void SetCheckpoint()
    {
        nextHasExploded = explosionScript.hasExploded;
        nextIsExploding = explosionScript.isExploding;
    }
    public void SaveCheckpoint()
    {
        hasExploded = nextHasExploded;
        isExploding = nextIsExploding;
    }

    public void LoadCheckpoint()
    {
        // ResetPlanet receives the saved isExploding flag, so the reset knows whether the planet
        // was mid-explosion when the checkpoint was saved.
        if (!hasExploded)
        {
            explosionScript.ResetPlanet(isExploding);
        } 
    }
}
