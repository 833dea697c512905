/*
 * Grows and shrinks a platform and its circular collider in an endless loop, with a pause after
 * each phase. Start launches one coroutine that never ends. While paused, currentTime is checked
 * against timeBetweenTransforms; while growing or shrinking, against transformTime.
 */
using System.Collections;
using UnityEngine;

public class s_PlanetRisingPlatform : MonoBehaviour {
    public float timeBetweenTransforms;
    public float transformTime;
    public float changeSpeed;
    public Transform safeCore;
    private float currentTime;
    private bool isAtEndPoint;
    public GameObject platform;
    public CircleCollider2D safeCoreCol;
    private bool isRising = true;
    
    void Start() {
        StartCoroutine(RiseAndLowerPlatform());
    }
    
    IEnumerator RiseAndLowerPlatform()
    {
        while (true) {
            // Each step adds changeSpeed here and waits changeSpeed seconds below, so currentTime
            // roughly tracks elapsed seconds; with transformTime 1 and changeSpeed 0.1, a phase
            // lasts about 10 steps and scale and radius change by about 1.
            currentTime += changeSpeed;
            if (isAtEndPoint)
            {   
                if (currentTime >= timeBetweenTransforms)
                {
                    currentTime = 0;
                    isAtEndPoint = false;
                }
            }
            else if (isRising) {
                
                platform.transform
                        .localScale = new Vector3(platform.transform.localScale.x + changeSpeed,
                            platform.transform.localScale.y + changeSpeed, 1); 
                safeCoreCol.radius +=changeSpeed;
                if (currentTime >= transformTime)
                {
                    currentTime = 0;
                    isRising = false;
                    // Growing ends in a pause, and the shrink branch runs after it.
                    isAtEndPoint = true;
                }
            }
            else
            {
                platform.transform
                        .localScale = new Vector3(platform.transform.localScale.x - changeSpeed,
                            platform.transform.localScale.y - changeSpeed, 1); 
                safeCoreCol.radius -=changeSpeed;
                if (currentTime >= transformTime)
                {
                    currentTime = 0;
                    isRising = true;
                    // Shrinking also ends in a pause before growing again.
                    isAtEndPoint = true;
                }
            }

            yield return new WaitForSeconds(changeSpeed);
        }

        
    }
}
