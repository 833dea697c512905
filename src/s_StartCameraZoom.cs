using System.Collections;
using UnityEngine;

/// <summary>
/// The zoom at level start: the camera's orthographic size goes from startSize to normalSize over
/// zoomTime, then the level is played. The first drag ends it early (s_PlayerActions). A tutorial
/// that clears s_GameController.allowStartZoom takes the start over itself.
/// </summary>
public class s_StartCameraZoom : MonoBehaviour
{
    public float startSize = 20f;
    public float normalSize = 7f;
    public float zoomTime = 2f;

    private Camera cam;
    private bool zooming;

    void Start()
    {
        cam = GetComponent<Camera>();
        StartCoroutine(StartZoom());
    }

    IEnumerator StartZoom()
    {
        // One frame, so every Start has run: s_JumpTutorial clears allowStartZoom from one.
        yield return null;
        if (!s_GameController.gameControllerSingleton.allowStartZoom)
        {
            yield break;
        }

        zooming = true;
        for (float t = 0; t < zoomTime; t += Time.deltaTime)
        {
            cam.orthographicSize = startSize + (normalSize - startSize) * (t / zoomTime);
            yield return null;
        }
        StopStartZoom();
    }

    /// <summary>
    /// Ends the zoom at normalSize and moves PreparingGame on to PlayingLevel, so the next drag
    /// charges a jump. Does nothing when no start zoom runs.
    /// </summary>
    public void StopStartZoom()
    {
        if (!zooming)
        {
            return;
        }
        zooming = false;
        StopAllCoroutines();
        cam.orthographicSize = normalSize;

        s_GameController gameCont = s_GameController.gameControllerSingleton;
        if (gameCont.CurrentGameState() == GameState.PreparingGame)
        {
            gameCont.ChangeGameState(GameState.PlayingLevel);
        }
    }
}
