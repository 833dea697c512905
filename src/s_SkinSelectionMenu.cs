/*
 * Runs the skin selection view. The children of this object are the skins, laid out in a
 * horizontal row. Selecting one glides the main camera to it while every skin is scaled by its
 * distance from the camera. The name, description and equip button show the selected skin's lock
 * and equip state. On first run the player's skin list is filled and saved before the gatcha is
 * stocked. Switching to the gatcha hides this view's canvas and camera. Coming back refreshes
 * every skin and jumps to newSkinName if it differs from the current selection.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class s_SkinSelectionMenu : MonoBehaviour
{
    private PlayerData saveData;
    public s_PlayerSkin skinScript;
    public s_GatchaFunctionality gatchaScript;
    //spawn
    //Spawn the skins
    public int childCount;
    /// <summary>
    /// Each skin is placed 0.5 local units to the right of the one before it. For example, the
    /// fourth child ends up 1.5 units right of the first.
    /// </summary>
    private float distanceBetweenChildren = 0.5f;
    public int chosenSkinIndex;
    public int newSkinIndex;
    public string newSkinName;
    public Transform[] skinObjects;
    public Transform currentTransform;
    //camera
    public Vector2 chosenSkinScale = new Vector2(2, 2); //the scale the skin should have after being chosen
    public float maxScaleMagnitude = 2; //max size magnitude
    public float cameraMoveSpeed = 0.3f; //the transition speed when moving between chosen skins
    //display UI
    public Canvas skinmenuUICanvas;
    public TextMeshProUGUI skinNameText;
    public TextMeshProUGUI skinDescriptionText;
    public Button equipSkinButton;
    public Button gatchaButton;
    public TextMeshProUGUI gatchaText;
    public GameObject loadingScreen;
    //gatcha
    public GameObject mainCamera;
    public GameObject gatchaObject;
    public GameObject gatchaCanvas;
    public string chosenSkinName = "skin_baseRed";
    // Start is called before the first frame update
    void Start()
    {
        saveData = PlayerData.current;

        // The skin list must exist before the gatcha is stocked from it, so this first-run setup
        // comes first.
        if (saveData.skinListFirstTimeSetupComplete == false)
        {
            saveData.FillSkinsList();
            SaveLoadData.Save();
        }
        gatchaScript.AddSkinstoGatcha();

        UpdateUI();

        int tempChosenSkin = 0;
        // Every direct child is treated as a skin, and the child order is the carousel order that
        // the index arrows step through.
        childCount = transform.childCount;
        skinObjects = new Transform[childCount];
        //spawn all skins
        for (int i = 0; i < childCount; i++)
        {
            skinObjects[i] = transform.GetChild(i);
            // If no child matches the equipped skin name, the selection stays at index 0.
            if (skinObjects[i].name.Equals(saveData.GetEquippedSkinName()))
            {
                newSkinName = skinObjects[i].name;
                tempChosenSkin = i;
            }
            if (i > 0)
            {
                skinObjects[i].localPosition = skinObjects[i - 1].localPosition + new Vector3(distanceBetweenChildren, 0);
            }

        }
        // Every skin gets its availability and colour updated. The shared labels keep whatever the
        // last skin wrote until UpdateSkinIndex rewrites them for the chosen one.
        UpdateAllSkins();
        UpdateSkinIndex(tempChosenSkin);

        currentTransform = skinObjects[tempChosenSkin];
        chosenSkinIndex = tempChosenSkin;
        UpdateSkinIndex(chosenSkinIndex);
    }

    public void IncreaseSkinIndex()
    {

        chosenSkinIndex += 1;
        // The index wraps around. With 5 skins, stepping forward from index 4 gives 0, and
        // stepping back from 0 gives 4.
        if (chosenSkinIndex >= childCount) //if the index is greater than the number of children then start at the beginning
        {
            chosenSkinIndex = 0;
        }
        UpdateSkinIndex(chosenSkinIndex);
    }
    public void DecreaseSkinIndex()
    {
        chosenSkinIndex -= 1;
        if (chosenSkinIndex < 0) //if the index is negive go to the end
        {
            chosenSkinIndex = childCount - 1;
        }
        UpdateSkinIndex(chosenSkinIndex);
    }
    public void UpdateSkinIndex(int newIndex)
    {
        // Stopping all coroutines ensures only one camera move runs at a time. It also stops any
        // other coroutine running on this component.
        StopAllCoroutines();
        StartCoroutine(MoveCameraToSkinCoroutine(skinObjects[newIndex]));
        Transform newSkin = skinObjects[newIndex];
        currentTransform = newSkin;
        chosenSkinName = newSkin.name;
        UpdateUIWithInfo(newSkin);
    }

    IEnumerator MoveCameraToSkinCoroutine(Transform chosenSkin)
    {
        bool finished = false;
        while (!finished)
        {
            var cameraPos = Camera.main.transform.position;
            // Each frame the camera covers a fixed fraction of the remaining x/y distance while
            // keeping its own z. At 0.3, a gap of 10 units becomes 7 after one frame and 4.9 after
            // two, so the speed depends on frame rate.
            Camera.main.transform.position = Vector3.Lerp(cameraPos, new Vector3(chosenSkin.position.x, chosenSkin.position.y, cameraPos.z), cameraMoveSpeed);

            float distanceBetweenObjects = Vector2.Distance(Camera.main.transform.position, chosenSkin.position);
            // Vector2.Distance ignores z and is never negative. The move ends once the camera is
            // within 0.1 units of the skin in x/y, and the skins keep the scale they had on the
            // last pass.
            if (distanceBetweenObjects > -0.1f && distanceBetweenObjects < 0.1f)
            {
                finished = true;
            }
            else
            {
                foreach (Transform skin in skinObjects)
                {
                    // Scaling uses the camera position from before this frame's move.
                    float distance = Vector2.Distance(skin.position, cameraPos);
                    // The scale per axis is 4.5 divided by the distance, and the vector is then
                    // clamped to maxScaleMagnitude. For example, at a distance of 3 the value is
                    // 1.5, so (1.5, 1.5) has a magnitude of about 2.12. Clamped to 2, it becomes
                    // about (1.41, 1.41).
                    float scaleMagnitude = 1.5f / distance * 3;
                    Vector2 clampVector = Vector2.ClampMagnitude(new Vector2(scaleMagnitude, scaleMagnitude), maxScaleMagnitude);
                    if (clampVector.magnitude > 0)
                    {
                        skin.localScale = clampVector;
                    }
                    else
                    {
                        skin.localScale = Vector2.one;
                    }
                }

            }

            yield return new WaitForEndOfFrame();
        }
    }
    void UpdateAllSkins()
    {
        foreach (Transform skin in skinObjects)
        {
            UpdateUIWithInfo(skin);
        }
    }
    void UpdateUI() //update information if a new skin is bought (example)
    {
        Debug.Log(saveData.boughtSkinNames.Count);
        Debug.Log(saveData.allSkinNames.Count);
        // The gatcha button is disabled once every skin is bought. Nothing here re-enables it.
        if (saveData.boughtSkinNames.Count == saveData.allSkinNames.Count)
        {
            gatchaButton.GetComponent<Animator>().enabled = false;
            gatchaButton.interactable = false;
        }
    }

    /// <summary>
    /// A skin found unlocked in the save is marked available, and menu skins are recoloured. The
    /// equip button is enabled only for an available skin that is not already equipped. All skins
    /// write the same text fields, so the last call wins.
    /// </summary>
    void UpdateUIWithInfo(Transform skinTransform)
    {
        s_SkinDescription skin = skinTransform.GetComponent<s_SkinDescription>();
        if (skin)
        {
            if (saveData.IsSkinUnlocked(skinTransform.name))
            {
                skin.available = true;
                if (skin.menuSkin)
                {
                    skin.ChangeSpriteColor();
                }
            }
            if (skin.IsAvailable())
            {
                if (saveData.equippedSkinName.Equals(skinTransform.name))
                {
                    equipSkinButton.interactable = false;
                    skinNameText.text = skin.skinName + " (Equipped)";
                }
                else
                {
                    equipSkinButton.interactable = true;
                    skinNameText.text = skin.skinName;
                }
                skinDescriptionText.text = skin.skinDescription;
            }
            else
            {
                equipSkinButton.interactable = false;
                skinNameText.text = "???";
                skinDescriptionText.text = "LOCKED";
            }
        }
        else
        {
            Debug.LogError("Missing skin description script on skin with name " + skinTransform.name + "!");
        }
    }
    public void EquipSkinButtonPressed()
    {
        // The save happens before the player skin reloads. The final refresh changes the label to
        // show "(Equipped)" and disables the equip button.
        PlayerData.current.SetEquippedSkinName(chosenSkinName);
        SaveLoadData.Save();
        skinScript.LoadSavedSkin();
        skinScript.DisableTrailRenderer();
        UpdateUIWithInfo(currentTransform);
    }
    public void BackToMenuButton()
    {
        s_GameController.gameControllerSingleton.LoadMainMenu();
    }
    public void MoveToGatcha()
    {
        skinmenuUICanvas.gameObject.SetActive(false);
        // The skin menu's camera is deactivated while the gatcha view is shown.
        mainCamera.SetActive(false);
        gatchaObject.SetActive(true);
        gatchaCanvas.SetActive(true);
    }
    public void BackFromGatcha()
    {
        skinmenuUICanvas.gameObject.SetActive(true);
        mainCamera.SetActive(true);
        UpdateAllSkins();
        // When the names differ, every skin is recoloured and the selection moves to the skin
        // named newSkinName. The skin positions are also laid out again. If no child has that
        // name, the selection is left unchanged.
        if (newSkinName != skinObjects[chosenSkinIndex].name) //show gotten skin
        {
            for (int i = 0; i < skinObjects.Length; i++)
            {
                skinObjects[i].GetComponent<s_SkinDescription>().ChangeSpriteColor();
                if (skinObjects[i].name.Equals(newSkinName))
                {
                    newSkinIndex = i;
                    chosenSkinIndex = newSkinIndex;
                    UpdateSkinIndex(newSkinIndex);
                }
                if (i > 0)
                {
                    skinObjects[i].localPosition = skinObjects[i - 1].localPosition + new Vector3(distanceBetweenChildren, 0);
                }
            }
        }
        else
        {
            UpdateSkinIndex(chosenSkinIndex);
        }
        UpdateUI();
        gatchaScript.HideSkin();
        gatchaCanvas.SetActive(false);
    }
}
