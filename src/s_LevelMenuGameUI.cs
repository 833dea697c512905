/*
 * Sets up the shop at start and hides the loading screen at once only if the intro was already
 * watched; otherwise it stays up until DeactivateLoadingScreen is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class s_LevelMenuGameUI : MonoBehaviour
{
    public static s_LevelMenuGameUI instance;
    public s_ShopController shopController;

    public GameObject loadingScreen;

    private void Start()
    {
        shopController.SetUp();
        if (PlayerData.current.HasPlayerWatchedIntro())
        {
            DeactivateLoadingScreen();
        }
    }

    public void DeactivateLoadingScreen()
    {
        loadingScreen.SetActive(false);
    }
}
