/*
 * Dresses the player rig in helmet, body and leg skins. Each skin prefab carries a Helmet, Body or
 * Legs component that lists part prefabs. Those parts are instantiated, parented onto the matching
 * bone transforms and sorted on the "player" sprite layer, while the bone's own sprite is hidden.
 * Instances are kept in private fields so the next load of that slot destroys them first. Skins
 * are named in SkinData.current and resolved through Resources under PlayerSkins/. Update maps
 * keys to buying all skins, cycling, resetting to base, saving and loading.
 */
using UnityEngine;
using System.Collections.Generic;

public class s_PlayerCharacterSkinPrefabs : MonoBehaviour {

    public List<GameObject> ownedHelmets;
    public int equippedHelmetIndex;

    public List<GameObject> ownedBodies;
    public int equippedBodyIndex;

    public List<GameObject> ownedLegs;
    public int equippedLegsIndex;

    [Header("Head")]
    public GameObject equippedHead;
    public Transform head;
    /// <summary>
    /// The *GO fields hold the instances created for the current skin, so the Reset methods can
    /// destroy them before a replacement is made.
    /// </summary>
    private GameObject headGO;

    [Header("Body")]
    public GameObject equippedBody;
    public Transform body;
    public Transform LShoulder;
    public Transform LArm;
    public Transform RShoulder;
    public Transform RArm;
    public Transform antennaBottom;
    public Transform antennaTop;
    public Transform backPack;

    private GameObject bodyGO;
    private GameObject lShoulderGO;
    private GameObject lArmGO;
    private GameObject rShoulderGO;
    private GameObject rArmGO;
    private GameObject antennaBGO;
    private GameObject antennaTGO;
    private GameObject backpackGO;

    [Header("Legs")]
    public GameObject equippedLegs;
    public Transform RLeg;
    public Transform LLeg;
    private GameObject lLegGO;
    private GameObject rLegGO;

    /// <summary>
    /// These are the renderers of the bones' own sprites. They are cached in Start and turned off
    /// once a skin part covers them, and nothing here turns them back on.
    /// </summary>
    private SpriteRenderer bodyRenderer;
    private SpriteRenderer headRenderer;
    private SpriteRenderer LShoulderRenderer;
    private SpriteRenderer LArmRenderer;
    private SpriteRenderer RShoulderRenderer;
    private SpriteRenderer RArmRenderer;
    private SpriteRenderer RLegRenderer;
    private SpriteRenderer LLegRenderer;
    private SpriteRenderer antennaBottomRenderer;
    private SpriteRenderer antennaTopRenderer;
    private SpriteRenderer backPackRenderer;


    private static string skinResourcePath = "PlayerSkins/"; 
    /// <summary>
    /// Folder names are appended to a Resources-relative root. For example, a helmet named
    /// helmet_base loads from PlayerSkins/helmets/helmet_base.
    /// </summary>
    private static string helmetPath = skinResourcePath + "helmets/";
    private static string bodyPath = skinResourcePath + "bodies/";
    private static string legsPath = skinResourcePath + "legs/";

    
    void Start()
    {
        // Each bone transform needs a SpriteRenderer, because the Load methods disable these
        // renderers.
        bodyRenderer = body.GetComponent<SpriteRenderer>();
        headRenderer = head.GetComponent<SpriteRenderer>();
        LShoulderRenderer = LShoulder.GetComponent<SpriteRenderer>();
        LArmRenderer= LArm.GetComponent<SpriteRenderer>();
        RShoulderRenderer = RShoulder.GetComponent<SpriteRenderer>();
        RArmRenderer = RArm.GetComponent<SpriteRenderer>();
        RLegRenderer = RLeg.GetComponent<SpriteRenderer>();
        LLegRenderer = LLeg.GetComponent<SpriteRenderer>();
        antennaBottomRenderer = antennaBottom.GetComponent<SpriteRenderer>();
        antennaTopRenderer = antennaTop.GetComponent<SpriteRenderer>();
        backPackRenderer = backPack.GetComponent<SpriteRenderer>();

        // SkinData.current is replaced with a new instance. The rig is then dressed from the three
        // prefabs assigned on this component, not from SkinData.
        SkinData.current = new SkinData();
        LoadHelmet(equippedHead);
        LoadBody(equippedBody);
        LoadLegs(equippedLegs);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            print("Buying all skins");
            // A new SkinData is filled and every skin is bought, but the rig itself is not
            // redressed here.
            SkinData.current = new SkinData();
            SkinData.current.PopulateSkinLists();
            SkinData.current.BuyAllSkins();
        }

        if (Input.GetKeyDown (KeyCode.RightArrow)) {
            SkinData.current.EquipNextHelmet();
            SkinData.current.EquipNextBody();
            SkinData.current.EquipNextLegs();
            // The Equip calls only change names in SkinData.current. LoadSavedEquipment then turns
            // those names into prefabs and rebuilds all parts.
            LoadSavedEquipment();
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            ResetBody();
            // Reset loads the three base prefabs by name and clears SkinData.current before
            // rebuilding.
            equippedHead = LoadSkinFromResources("helmet_base", ItemType.Helmet);
            equippedBody = LoadSkinFromResources("body_base", ItemType.Body);
            equippedLegs = LoadSkinFromResources("legs_base", ItemType.Legs);
            SkinData.current = new SkinData();
            LoadAllParts();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            // The names of the worn prefabs are copied into SkinData.current before writing, so a
            // later load can find them by name again.
            SetSavedEquipment();

            SaveLoadData.SaveSkinData();
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            // The stored data is read first, and then its three names are resolved into prefabs
            // and the rig is rebuilt.
            SaveLoadData.LoadSkinData();

            LoadSavedEquipment();
        }

        
    }

    private GameObject LoadSkinFromResources(string name, ItemType type)
    {
        // Any ItemType other than the three listed leaves the path empty, so the name is looked up
        // at the Resources root.
        string path = string.Empty;
        if(type == ItemType.Helmet)
        {
            path = helmetPath;
        }
        if(type == ItemType.Body)
        {
            path = bodyPath;
        }
        if(type == ItemType.Legs)
        {
            path = legsPath;
        }

        // The as cast yields null for a missing asset or a non-GameObject one, and the Load
        // methods then only log a warning.
        GameObject equippedSkin = Resources.Load(path + name) as GameObject;

        print("Found gameobject " + equippedSkin);
       
        return equippedSkin;
    }

    private void SetSavedEquipment()
    {
        SkinData.current.equippedBody = equippedBody.name;
        SkinData.current.equippedHead = equippedHead.name;
        SkinData.current.equippedLegs = equippedLegs.name;

        Debug.Log("set saved: " + SkinData.current.equippedBody + " " + SkinData.current.equippedHead + " " + SkinData.current.equippedLegs);
    }

    private void LoadSavedEquipment()
    {
        equippedHead = LoadSkinFromResources(SkinData.current.equippedHead, ItemType.Helmet);
        equippedBody = LoadSkinFromResources(SkinData.current.equippedBody, ItemType.Body);
        equippedLegs = LoadSkinFromResources(SkinData.current.equippedLegs, ItemType.Legs);

        print("Loaded saved equipment: " + equippedBody +" "+ equippedHead + " " + equippedLegs);

        LoadAllParts();
    }

    private void LoadAllParts()
    {
        // All current instances are destroyed first, so a slot whose prefab failed to load is left
        // with no skin part.
        ResetSkin();
        LoadHelmet(equippedHead);
        LoadBody(equippedBody);
        LoadLegs(equippedLegs);
    }

    public void LoadHelmet(GameObject helmetPrefab)
    {
        if(helmetPrefab != null)
        {

            ResetHead();
            headRenderer.enabled = false;

            Helmet helmetObject = helmetPrefab.GetComponent<Helmet>();

            // The Helmet component holds the part prefab; the prefab passed in is only its
            // container.
            headGO = InstantiatePart(helmetObject.helmet);

            SetParent(headGO, head);
            // Sorting order 4 draws the helmet above the body (1), the arms and shoulders (2), and
            // the antenna, backpack and legs (0).
            SetSpriteRendererLayer(headGO, 4);
        }
        else
        {
            Debug.LogWarning("Error loading helmet prefab");
        }
    }

    public void LoadBody(GameObject bodyPrefab)
    {
        if(bodyPrefab != null)
        {
            ResetBody();
            bodyRenderer.enabled = false;
            LShoulderRenderer.enabled = false;
            LArmRenderer.enabled = false;
            RShoulderRenderer.enabled = false;
            RArmRenderer.enabled = false;
            antennaBottomRenderer.enabled = false;
            antennaTopRenderer.enabled = false;
            backPackRenderer.enabled = false;

            Body bodyObject = bodyPrefab.GetComponent<Body>();
            // Each Body field is instantiated at the origin and then moved onto its bone by
            // SetParent.
            bodyGO = InstantiatePart(bodyObject.bodyObject);
            lShoulderGO = InstantiatePart(bodyObject.LShoulderObject);
            lArmGO = InstantiatePart(bodyObject.LArmObject);
            rShoulderGO = InstantiatePart(bodyObject.RShoulderObject);
            rArmGO = InstantiatePart(bodyObject.RArmObject);
            antennaBGO = InstantiatePart(bodyObject.antennaBottomObject);
            antennaTGO = InstantiatePart(bodyObject.antennaTopObject);
            backpackGO = InstantiatePart(bodyObject.backpackObject);


            SetParent(bodyGO, body);
            SetParent(lShoulderGO, LShoulder);
            SetParent(lArmGO, LArm);
            SetParent(rShoulderGO, RShoulder);
            SetParent(rArmGO, RArm);
            SetParent(antennaBGO, antennaBottom);
            SetParent(antennaTGO, antennaTop);
            SetParent(backpackGO, backPack);

            SetSpriteRendererLayer(bodyGO, 1);
            SetSpriteRendererLayer(rShoulderGO, 2);
            SetSpriteRendererLayer(lShoulderGO, 2);
            SetSpriteRendererLayer(rArmGO, 2);
            SetSpriteRendererLayer(lArmGO, 2);
            SetSpriteRendererLayer(antennaBGO, 0);
            SetSpriteRendererLayer(antennaTGO, 0);
            SetSpriteRendererLayer(backpackGO, 0);
        }
        else
        {
            Debug.LogWarning("Error loading body prefab");
        }
    }

    public void LoadLegs(GameObject legPrefab)
    {
        if(legPrefab != null)
        {
            ResetLegs();
            LLegRenderer.enabled = false;
            RLegRenderer.enabled = false;

            Legs legsObject = legPrefab.GetComponent<Legs>();
            lLegGO = InstantiatePart(legsObject.leftLeg);
            rLegGO = InstantiatePart(legsObject.rightLeg);

            SetParent(lLegGO, LLeg);
            SetParent(rLegGO, RLeg);

            SetSpriteRendererLayer(lLegGO, 0);
            SetSpriteRendererLayer(rLegGO, 0);
        }
        else
        {
            Debug.LogWarning("Error loading legs prefab");
        }
    }
    
    private GameObject InstantiatePart(GameObject g)
    {
        // The world position given here is replaced when SetParent resets the local transform.
        return Instantiate(g, Vector3.zero, Quaternion.identity);
    }

    private void SetParent(GameObject obj, Transform parentTransform)
    {
        Transform objTransform = obj.transform;
        // Assigning parent keeps the world transform. Scale, local position and rotation are
        // reset afterwards so the part sits on the bone at unit scale and turns with it.
        objTransform.parent = parentTransform;
        objTransform.localScale = Vector3.one;
        objTransform.localPosition = Vector3.zero;
        objTransform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Each part prefab needs a SpriteRenderer at its root. All parts share the "player" sorting
    /// layer and differ only by order.
    /// </summary>
    public void SetSpriteRendererLayer(GameObject g, int orderInLayer)
    {
        SpriteRenderer renderer = g.GetComponent<SpriteRenderer>();
        renderer.sortingLayerName = "player";
        renderer.sortingOrder = orderInLayer;
    }
    
    private void ResetSkin()
    {
        // Unity defers Destroy to the end of the frame, so old parts still exist while new ones
        // are instantiated in the same frame.
        ResetBody();
        ResetHead();
        ResetLegs();
    }

    private void ResetBody()
    {
        Destroy(bodyGO);
        Destroy(lShoulderGO);
        Destroy(lArmGO);
        Destroy(rShoulderGO);
        Destroy(rArmGO);
        Destroy(antennaBGO);
        Destroy(antennaTGO);
        Destroy(backpackGO);
    }

    private void ResetHead()
    {
        Destroy(headGO);
    }

    private void ResetLegs()
    {
        Destroy(lLegGO);
        Destroy(rLegGO);
    }

}
