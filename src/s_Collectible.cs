/*
 * When the player enters this trigger, it logs the pickup, hides this object and lowers this
 * instance's own CollectibleAmount by one.
 */
using UnityEngine;

public class s_Collectible : MonoBehaviour
{
    public int CollectibleAmount;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            print("Collectible collected!");
            gameObject.SetActive(false);
            CollectibleAmount--;
        }
    }
    
}
