/*
 * Treats this object as a ball. When it hits an object whose layer is in
 * layersThatDestroyAsteroid, it emits smoke, plays a breaking sound and respawns at a random point
 * inside the spawn area's bounds, which Start caches. Only a hit on an object tagged BlackHole
 * also emits goal particles.
 */
using UnityEngine;

public class s_Planet_Football : MonoBehaviour, IAbstractPlanet
{
    public Collider2D spawnArea;
    public LayerMask layersThatDestroyAsteroid;
    private int layer;
    private s_SoundScript soundScript;
    public Rigidbody2D body;

    private Vector2 spawnAreaMin;
    private Vector2 spawnAreaMax;
    public ParticleSystem goalParticles;

    private void Start()
    {
        spawnAreaMin = spawnArea.bounds.min;
        spawnAreaMax = spawnArea.bounds.max;
    }

    public void StartPlanetEffect()
    { }

    public void StartPlanetEffectGameObject(GameObject g)
    {
        layer = g.layer;
        soundScript = s_SoundScript.instance;

        // Tests whether the layer's bit is in the mask. With mask 8 (layer 3), layer 3 gives 8|8 =
        // 8, which is equal, so true. Layer 2 gives 8|4 = 12, which is not equal, so false.
        if (layersThatDestroyAsteroid.value == (layersThatDestroyAsteroid.value | (1 << layer)))
        {
            s_PlayerParticleEffects.instance.EmitAtPositionRandomize(s_PlayerParticleEffects.instance.SmokeParticlesBig, 30, 50, transform.position);
            soundScript.PlayLoadedSoundAtPosition(soundScript.asteroidBreaksOnPlanetSound, transform.position);

            if (g.tag == "BlackHole")
            {
                RespawnBall(true);
            }
            else
            {
                RespawnBall(false);
            }
        }
    }

    public void RespawnBall(bool showParticles)
    {
        if (showParticles)
        {
            goalParticles.Emit(15);
        }
        // The point comes from the collider's axis-aligned bounds box, not its exact shape.
        transform.position = GetRandomPosition(spawnAreaMin, spawnAreaMax);
        body.velocity = Vector2.zero;
        // Linear velocity is cleared and the body is toggled kinematic and back, leaving it
        // dynamic again at the new position.
        body.isKinematic = true;
        body.isKinematic = false;
    }

    /// <summary>
    /// x and y are picked independently, each with Random.Range between its min and max.
    /// </summary>
    private Vector2 GetRandomPosition(Vector2 min, Vector2 max)
    {
        float minX = min.x;
        float minY = min.y;
        float maxX = max.x;
        float maxY = max.y;
        float position_X = Random.Range(minX, maxX);
        float position_Y = Random.Range(minY, maxY);

        return new Vector2(position_X, position_Y);
    }
}
