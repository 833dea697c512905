/*
 * Pulls transform t toward the mouse while the left button is held, and pressing S drops a copy of
 * g at a random x with a random tilt.
 */
using UnityEngine;

public class MoveRagdoll : MonoBehaviour
{
    public Transform t;
    public GameObject g;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Lerping by 0.1 closes a tenth of the remaining gap each frame; mousePos being a
            // Vector2 pulls z toward 0.
            t.position = Vector3.Lerp(t.position, mousePos, 0.1f);
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            float randomX = Random.Range(-5.0f, 5.0f);
            Vector3 euler = new Vector3(0.0f, 0.0f, RandomFloat());
            Instantiate(g, new Vector3(randomX, 7.0f, 0.0f), Quaternion.Euler(euler));
        }
    }

    float RandomFloat()
    {
        return Random.Range(0, 359);
    }
}
