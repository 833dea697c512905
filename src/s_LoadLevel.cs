/*
 * Loads the scene named by levelToLoad as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class s_LoadLevel : MonoBehaviour {

    public string levelToLoad;

    private void Start()
    {
        SceneManager.LoadScene(levelToLoad);
    }
}
