/*
 * Holds which helmet, body and leg skins exist, are owned, can be bought and are equipped, as
 * serializable string lists so SaveLoadData can write the object out. A new instance owns only the
 * three base items. PopulateSkinLists fills the all and buyable lists from Resources folders, and
 * BuyAllSkins copies the buyables into the owned lists. The EquipNext methods cycle through owned
 * items and keep each equipped name in step with its index.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SkinData{
    public static string skinResourcePath = "PlayerSkins/";
    public static string helmetPath = skinResourcePath + "helmets/";
    public static string bodyPath = skinResourcePath + "bodies/";
    public static string legsPath = skinResourcePath + "legs/";

    public static SkinData current;                                 //Current skindata. So we can save as binary

    //Current equipped skins
    public string equippedHead;
    public string equippedBody;
    public string equippedLegs;
    /// <summary>
    /// Each index points into the matching owned list, and its name field holds the item at that
    /// index; the EquipNext methods keep the two in step.
    /// </summary>
    public int equippedHelmetIndex;
    public int equippedBodyIndex;
    public int equippedLegsIndex;

    public List<string> ownedHelmets;                               // List containing player's owned helmets
    public List<string> ownedBodies;                                // List containing player's owned bodies
    public List<string> ownedLegs;                                  // List containing player's owned legs

    public List<string> buyableHelmets;                             // Full list containing all helmets that can be bought
    public List<string> buyableBodies;                              // Full list containing all bodies that can be bought
    public List<string> buyableLegs;                                // Full list containing all legs that can be bought

    /// <summary>
    /// Every resource name found, whether owned or not; these lists are filled only by
    /// PopulateSkinLists.
    /// </summary>
    public List<string> allHelmets;
    public List<string> allBodies;
    public List<string> allLegs;

    public SkinData() {
        Debug.Log("Creating a new skindata");
        this.allHelmets = new List<string>();
        this.allBodies = new List<string>();
        this.allLegs = new List<string>();
        
        this.ownedHelmets = new List<string>();
        this.ownedBodies = new List<string>();
        this.ownedLegs = new List<string>();

        this.buyableHelmets = new List<string>();
        this.buyableBodies = new List<string>();
        this.buyableLegs = new List<string>();

        // The static paths are reassigned here to the same values as their initializers, so
        // constructing an instance restores them if they were changed.
        skinResourcePath = "PlayerSkins/";
        helmetPath = skinResourcePath + "helmets/";
        bodyPath = skinResourcePath + "bodies/";
        legsPath = skinResourcePath + "legs/";

        //Give the player the default skins
        ownedHelmets.Add("helmet_base");
        ownedBodies.Add("body_base");
        ownedLegs.Add("legs_base");

        equippedHelmetIndex = 0;
        equippedBodyIndex = 0;
        equippedLegsIndex = 0;
        equippedHead = ownedHelmets[equippedHelmetIndex];
        equippedBody = ownedBodies[equippedBodyIndex];
        equippedLegs = ownedLegs[equippedLegsIndex];
    }

    public void PopulateSkinLists() {
        // Resources.LoadAll takes a path relative to a Resources folder, e.g.
        // PlayerSkins/helmets/, and returns every asset under it.
        Object[] helmets = Resources.LoadAll(helmetPath);
        Debug.Log("SKINDATA: Found " + helmets.Length + " helmets in " + helmetPath + ", new list with count " + helmets.Length);

        Object[] bodies = Resources.LoadAll(bodyPath);
        Debug.Log("SKINDATA: Found " + bodies.Length + " bodies in " + bodyPath);

        Object[] legs = Resources.LoadAll(legsPath);
        Debug.Log("SKINDATA: Found " + legs.Length + " legs in " + legsPath);

        // The foreach casts each loaded Object to GameObject, so these folders must hold only
        // GameObjects; the asset name is what gets stored and compared with owned names.
        foreach (GameObject h in helmets) {
            Debug.Log("Found new helmet with name <color=GREEN>" + h.name + "</color>");
            this.allHelmets.Add(h.name);
            // Names already owned, such as helmet_base on a new instance, go into the all list but
            // not the buyable one; the lists are appended to and never cleared.
            if (!this.ownedHelmets.Contains(h.name)) {
                this.buyableHelmets.Add(h.name);
                Debug.Log("Added <color=GREEN>" + h.name + "</color> to buyable helmets list.");
            }
        }
        foreach (GameObject b in bodies) {
            this.allBodies.Add(b.name);
            if (!this.ownedBodies.Contains(b.name)) {
                this.buyableBodies.Add(b.name);
                Debug.Log("Added <color=BLUE>" + b.name + "</color> to buyable bodies list.");
            }
                
        }
        foreach (GameObject l in legs) {
            this.allLegs.Add(l.name);
            if (!this.ownedLegs.Contains(l.name)) {
                this.buyableLegs.Add(l.name);
                Debug.Log("Added <color=YELLOW>" + l.name + "</color> to buyable legs list.");
            }
                
        }
    }

    /// <summary>
    /// Call this to buy all skins (set quest complete for example)
    /// </summary>
    public void BuyAllSkins() {
        Debug.Log("Buying all skins in SkinData");
        //Copy all skins to owned skins
        for (int i = 0; i < this.buyableHelmets.Count; i++) {
            if (!this.ownedHelmets.Contains(this.buyableHelmets[i])) {
                this.ownedHelmets.Add(this.buyableHelmets[i]);
                Debug.Log("Added helmet " + this.buyableHelmets[i]);
            }
        }
        for (int i = 0; i < this.buyableBodies.Count; i++) {
            if (!this.ownedBodies.Contains(this.buyableBodies[i])) {
                this.ownedBodies.Add(this.buyableBodies[i]);
                Debug.Log("Added body " + this.buyableBodies[i]);
            }
        }
        for (int i = 0; i < this.buyableLegs.Count; i++) {
            if (!this.ownedLegs.Contains(this.buyableLegs[i])) {
                this.ownedLegs.Add(this.buyableLegs[i]);
                Debug.Log("Added legs " + this.buyableLegs[i]);
            }
        }
    }

    public void EquipNextHelmet() {
        // Wraps around: with three owned helmets, index 2 goes back to 0, and with a single owned
        // helmet it stays at 0.
        if (this.equippedHelmetIndex < this.ownedHelmets.Count-1) {
            this.equippedHelmetIndex += 1;
        } else {
            this.equippedHelmetIndex = 0;
        }
        this.equippedHead = this.ownedHelmets[this.equippedHelmetIndex];
    }

    public void EquipNextBody() {
        // Same wrap-around rule as EquipNextHelmet, applied to owned bodies.
        if (this.equippedBodyIndex < this.ownedBodies.Count-1) {
            this.equippedBodyIndex += 1;
        } else {
            this.equippedBodyIndex = 0;
        }
        this.equippedBody = this.ownedBodies[this.equippedBodyIndex];
    }

    public void EquipNextLegs() {
        // Same rule for owned legs; an index at or past the last entry, even after the list
        // shrank, resets to 0.
        if (this.equippedLegsIndex < this.ownedLegs.Count-1) {
            this.equippedLegsIndex += 1;
        } else {
            this.equippedLegsIndex = 0;
        }
        this.equippedLegs = this.ownedLegs[this.equippedLegsIndex];
    }
}
