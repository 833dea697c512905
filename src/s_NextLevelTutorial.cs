using UnityEngine;

/// <summary>
/// Shows the hint while the highest level passed is 1 and planet Level 2 is not selected; selecting
/// Level 2 hides it for good.
/// </summary>
public class s_NextLevelTutorial : MonoBehaviour
{
    public GameObject tutorialObject;

    private bool tutorialShown = false;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!tutorialShown) { Tutorial();}
        else {tutorialObject.SetActive(false);}
    }

    public void Tutorial()
    {
        // The name comparisons depend on the planet object being named exactly "Level 2".
        if (PlayerData.current.highestLevelPassed == 1 &&
            s_LevelSelection.instance.selectedPlanet.name != "Level 2")
        {
            tutorialObject.SetActive(true);
        }

        if (s_LevelSelection.instance.selectedPlanet.name == "Level 2")
        {
            tutorialShown = true;
        }
    }
}
