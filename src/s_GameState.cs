using UnityEngine;

public class s_GameState : MonoBehaviour
{
    public bool valuesHaveBeenChanged;
    public static s_GameState gameStateScript;
    public float planetGravity = -500f;
    public float planetDistanceMultiplier = 100f;
    // Start is called before the first frame update
    void Start()
    {
        // Holds the last instance to run Start, so it stays null until a Start has run.
        gameStateScript = this;
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void ValuesChanged()
    {
    }
}
