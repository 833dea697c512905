using System.Collections;
using UnityEngine;

/// <summary>
/// Pools a fixed number of meteors and launches them from random points in a box, reusing them in
/// turn.
/// </summary>
public class s_MeteorStorm : MonoBehaviour
{
    [Header("Is this shower active?")]
    public bool active = true;

    [Header("Meteor settings")]
    public GameObject meteorToShoot;
    public int meteorAmount = 5;
    public float meteorSpeed = 300;
    public float lifeTimeInSeconds = 5f;

    public float timeBetweenShots;

    [Header("Wave settings")]
    public int meteorsToShootPerWave;
    public bool shootInWaves;
    public float timeInSecondsBetweenWaves = 1f;


    [Header("Spawn settings")]
    public BoxCollider2D spawnArea;


    public bool randomizeSpeed;
    public float minSpeed = 250;
    public float maxSpeed = 500;

    public bool randomizeSize;
    public float meteorMinSize = 0.5f;
    public float meteorMaxSize = 2f;

    public bool randomizeRotation;

    public bool addTorgue = true;
    public float minTorgue = -1000;
    public float maxTorgue = 1000;

    GameObject[] meteors;
    s_Planet_PhysicsStormMeteor[] meteorScripts;
    Rigidbody2D[] bodies;
    Vector2 spawnAreaMin;
    Vector2 spawnAreaMax;
    int i;

    [Header("Debug")]
    public bool debugMessages = true;

    // Start is called before the first frame update
    void Start()
    {
        meteors = new GameObject[meteorAmount];
        bodies = new Rigidbody2D[meteorAmount];
        meteorScripts = new s_Planet_PhysicsStormMeteor[meteorAmount];
        // The spawn bounds are read once, so moving or resizing the box after Start has no effect.
        spawnAreaMin = spawnArea.bounds.min;
        spawnAreaMax = spawnArea.bounds.max;
        for (int c = 0; c < meteorAmount; c++)
        {
            GameObject obj = Instantiate(meteorToShoot, transform.position, Quaternion.identity);
            obj.transform.parent = this.transform;
            meteors[c] = obj;
            bodies[c] = obj.GetComponent<Rigidbody2D>();
            meteorScripts[c] = obj.GetComponent<s_Planet_PhysicsStormMeteor>();
            // Each meteor's lifetime is fixed at spawn time; changing lifeTimeInSeconds later does
            // not reach the pool.
            meteorScripts[c].lifeTimeInSeconds = lifeTimeInSeconds;
            obj.SetActive(false);
        }
        StartCoroutine(MeteorCoroutine());
    }

    IEnumerator MeteorCoroutine()
    {
        while (active)
        {
            int meteorsToShoot = meteors.Length;
            if (shootInWaves)
            {
                // The wave size is clamped to the pool size, and the clamp writes back to the
                // public field.
                if (meteorsToShootPerWave > meteors.Length)
                {
                    meteorsToShootPerWave = meteors.Length;
                }
                meteorsToShoot = meteorsToShootPerWave;
            }
            for (int c = 0; c < meteorsToShoot; c++)
            {
                // The field i carries the pool index across waves, so launches rotate through
                // every meteor.
                if (i >= meteors.Length)
                {
                    i = 0;
                }
                if (meteors[i] != null)
                {
                    // If a meteor is still alive when its turn comes, it is retired early to be
                    // reused.
                    if (meteors[i].activeSelf)
                    {
                        if (debugMessages) Debug.Log("Poofing a meteor to spawn a new one! \n" +
                                                   "Consider modifying the lifetime and amount of meteors if your storm doesn't work properly!");
                        meteorScripts[i].DisableMeteor();
                    }
                    if (randomizeRotation)
                    {
                        meteors[i].transform.rotation = Quaternion.Euler(RandomizeVector3(0, 359));
                    }
                    if (randomizeSize)
                    {
                        float size = Random.Range(meteorMinSize, meteorMaxSize);
                        meteors[i].transform.localScale = new Vector3(size, size, size);
                    }
                    float speed = meteorSpeed;
                    if (randomizeSpeed)
                    {
                        speed = Random.Range(minSpeed, maxSpeed);
                    }
                    meteors[i].transform.position = GetRandomPosition(spawnAreaMin, spawnAreaMax);
                    meteors[i].SetActive(true);
                    // Velocity is cleared before the impulse so a reused meteor does not keep its
                    // old motion.
                    bodies[i].velocity = Vector2.zero;
                    // Every meteor flies along the storm's up axis; speed only sets the strength
                    // of the impulse.
                    bodies[i].AddForce(transform.up * speed, ForceMode2D.Impulse);
                    if (addTorgue)
                    {
                        bodies[i].AddTorque(Random.Range(minTorgue, maxTorgue));
                    }
                }
                i += 1;
                // A null slot skips the launch but still waits, so wave timing stays the same.
                yield return new WaitForSeconds(timeBetweenShots);

            }
            if (shootInWaves)
            {
                yield return new WaitForSeconds(timeInSecondsBetweenWaves);
            }

        }
    }

    Vector2 GetRandomPosition(Vector2 min, Vector2 max)
    {
        float minX = min.x;
        float minY = min.y;
        float maxX = max.x;
        float maxY = max.y;

        float randomX = Random.Range(minX, maxX);
        float randomY = Random.Range(minY, maxY);

        return new Vector2(randomX, randomY);
    }

    /// <summary>
    /// Rotation is random about all three axes, each angle taken from 0 to 359.
    /// </summary>
    static Vector3 RandomizeVector3(float min, float max)
    {
        float x = Random.Range(min, max);
        float y = Random.Range(min, max);
        float z = Random.Range(min, max);

        return new Vector3(x, y, z);
    }
}
