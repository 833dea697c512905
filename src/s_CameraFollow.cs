using UnityEngine;

public class s_CameraFollow : MonoBehaviour
{
    #region Values
    public GameObject target;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Copies x and y only; z stays at -10 so the camera sits in front of the 2D scene.
        this.transform.position = new Vector3(target.transform.position.x, target.transform.position.y, -10);
    }

    // Following is this component's Update, so these switch the component, as s_JumpTutorial does.
    public void StartFollowing() { enabled = true; }

    public void StopFollowing() { enabled = false; }
}
