/*
 * Shows the loading screen and loads the intro scene if the player has not watched the intro yet;
 * otherwise it hides the loading screen again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class s_IntroManager : MonoBehaviour
{
    public GameObject loadingScreen;
    public string introSceneName = "IntroScene"; 
    // Start is called before the first frame update
    void Start()
    {
        loadingScreen.SetActive(true);
        if (!PlayerData.current.HasPlayerWatchedIntro())
        {
            SceneManager.LoadScene(introSceneName);
        }
        else
        {
            loadingScreen.SetActive(false);
        }
    }
}
