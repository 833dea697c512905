using UnityEngine;
using UnityEngine.SceneManagement;

public class RestartScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            // Reloads by name, which fully resets the active scene.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
