/*
 * Unity component whose Start and Update methods are both empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class s_AudioManager : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
