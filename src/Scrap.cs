using UnityEngine;

/// <summary>
/// Serializable so the private fields below are included in binary serialization.
/// </summary>
[System.Serializable]
public class Scrap {
    private int ID;
    private bool isCollected;
    private int value;

    /// <summary>
    /// Just make an empty scrap object.
    /// </summary>
    public Scrap() {
        // Default is ID 0, not collected, value 0.
        this.ID = 0;
        this.isCollected = false;
        this.value = 0;
    }

    /// <summary>
    /// C# Constructor for a scrap object, with all set variables.
    /// </summary>
    /// <param name="ID">You can use gameobject.GetInstanceID() as an ID.</param>
    /// <param name="isCollected">If the scrap has been already collected before.</param>
    /// <param name="value">Set's the value of the scrap.</param>
    public Scrap(int ID, bool isCollected, int value) {
        this.ID = ID;
        this.isCollected = isCollected;
        this.value = value;
    }

    /// <summary>
    /// Returns true/false depending if the scrap is collected.
    /// </summary>
    /// <returns>Returns true if the scrap piece is already collected.</returns>
    public bool IsCollected() {
        return isCollected;
    }
    /// <summary>
    /// Use when the scrap has been collected. This method will set the scrap to collected.
    /// </summary>
    public void SetAsCollected() {
        // One-way: nothing in this class sets the flag back to false.
        isCollected = true;
    }
    /// <summary>
    /// Gives currency value of the scrap.
    /// </summary>
    /// <returns>The currency value of the scrap.</returns>
    public int Value() {
        return value;
    }
    /// <summary>
    /// Returns this scraps ID.
    /// </summary>
    /// <returns>The scrap's ID.</returns>
    public int scrapID() {
        return ID;
    }
}
