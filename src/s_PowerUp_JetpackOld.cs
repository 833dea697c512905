using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Not used in dynamic system anymore, can ignore
public class s_PowerUp_JetpackOld : MonoBehaviour, IAbstractPowerup
{
    #region Variables

    #region ObjectReferences
    s_SoundScript soundScript;
    public Vector2 direction;  //Record the direction of the jetpack

    //references to scripts to call functions
    s_PlayerPhysicsAndCollisions playerPhysics;
    s_PlayerParticleEffects particleScript;

    public ParticleSystem particles; //Particles for the jetpack
    #endregion
    #region cooldown
    public bool debugMode; //Ignore cooldown to test
    public bool useChargesInDebugMode = true;
    float _coolDownInSeconds = 6f; //Amount of time to wait until this tool can be used
    float _coolDownLeft; //Amount of time to wait until this tool can be used
    bool _onCooldown; //Tool is on cooldown

    public float CooldownInSeconds { get { return _coolDownInSeconds; } set { _coolDownInSeconds = value; } }
    public float CooldownLeft { get { return _coolDownLeft; } set { _coolDownLeft = value; } }
    public bool OnCooldown { get { return _onCooldown; } set { _onCooldown = value; } }
    #endregion
    #region jetPackSpeed
    public float power = 100; //The speed of the jetpack
    public float time = 1.0f;
    #endregion

    #endregion

    void Start ()
    {
        soundScript = s_SoundScript.instance;

        playerPhysics = s_PlayerPhysicsAndCollisions.instance;
    }

    /// <summary>
    /// This overload does nothing; only the screen-point overload below applies force.
    /// </summary>
    public void ActivatePowerUp()
    {
        //Has no effect.
    }

    //Called to initiate force towards the mouse
    public void ActivatePowerUp(Vector2 pointOnScreen)
    {
        // Debug mode skips the charge check, and below it skips the cooldown too.
        if (PlayerData.current.jetpackAmount > 0 || debugMode) //must have more than 0 charges to use, or be debugging
        {
            if (!_onCooldown)
            {
				particleScript = s_PlayerParticleEffects.instance;
                // The depth is the distance from the camera to the z = 0 plane, so the point lands
                // in the game plane.
                Vector3 mouse = new Vector3(pointOnScreen.x,pointOnScreen.y,-Camera.main.transform.position.z);
                Vector2 newMousePos = Camera.main.ScreenToWorldPoint(mouse);

                //work out direction to the mouse from player
                direction = (newMousePos - (Vector2)transform.position);

                if (!debugMode) //If not running in debug mode
                {
                    _onCooldown = true;
                    // With the default field value, the next use is blocked for 6 s.
                    _coolDownLeft = _coolDownInSeconds;
                    StartCoroutine(countCooldown(_coolDownLeft)); //We will wait the cooldown time set, then reset
                }

                // The force magnitude always equals power. A click 3 or 30 units away both push
                // with 100, and a click exactly on the player gives zero force.
                direction = direction.normalized * power;  //get the direction of the player to the mouse normalized and multiplied by the power factor
                // Motion is cleared first, so the burst replaces the current movement instead of
                // adding to it.
                playerPhysics.StopPlayerMovement(); //Stop rotation and velocity before applying force
                playerPhysics.AddVectorForceToPlayer(direction); //Use this value to add force in the correct direction
                particleScript.EmitContinuousAtPosition(particleScript.JetpackBurst, transform.position, 0.8f); //Emit particles from the back of the player
                particleScript.JetpackBurst.transform.rotation = Quaternion.LookRotation(s_PlayerGameObjectParts.instance.PlayerParent.GetComponent<Rigidbody2D>().velocity.normalized);

                soundScript.PlayLoadedSoundAtPosition(soundScript.jetPackSound, transform.position, false);
                // Charges are consumed only after the force has been applied.
                UsePowerUpCharge();

                //Consumable Analytic Event
                s_AnalyticsManager.analyticsManager.ConsumableSinkEvents(ConsumableSink.JetpackSink, 1.0f);
            }
        }
    }

    public void UsePowerUpCharge()
    {
        //Ensure we either aren't in debug mode or if we are in debug mode we should still use our charges
        if (!debugMode || (debugMode && useChargesInDebugMode))
        {
            // With debug charges on, the charge check is skipped, so the count can drop below
            // zero.
            PlayerData.current.jetpackAmount--; //Revise power amounts
        }
        
        // Saves on every use, even when no charge was taken.
        SaveLoadData.Save(); //Save this information
    }

    IEnumerator countCooldown(float time)
    {
        float t = time;
        while (t > 0)
        {
            // Counts scaled time once per frame, so a timeScale of 0 freezes the cooldown.
            yield return new WaitForEndOfFrame();
            t -= Time.deltaTime;
        }
        print("Jetpack cooldown finished after " + _coolDownInSeconds + " seconds."); //finished
        _onCooldown = false;
    }
}
