/*
 * Each frame in which Q is pressed, logs it, fires the KeyPressed trigger on this object's
 * Animator and calls UnlockSkin on the assigned gacha script.
 */
using UnityEngine;

public class s_keyPressed : MonoBehaviour
{

    public s_GatchaFunctionality gatchaScript;
    // Update is called once per frame

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Debug.Log("Q pressed!");
            gameObject.GetComponent<Animator>().SetTrigger("KeyPressed");
            gatchaScript.UnlockSkin();
        }
    }
}
