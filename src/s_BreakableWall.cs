using UnityEngine;

/// <summary>
/// Takes one hitpoint per explosion hit and is deactivated, not destroyed, at zero.
/// </summary>
public class s_BreakableWall : MonoBehaviour
{
    public int hitpoints = 2;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void BreakWall()
    {
        hitpoints--;
        if(hitpoints <= 0)
        {
            transform.gameObject.SetActive(false);
        }
    }
}
