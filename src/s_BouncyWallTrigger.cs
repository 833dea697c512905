/*
 * On any 2D collision with the wall, fires the playAnim animator trigger and plays the shared
 * bouncy wall sound at the wall's position, using helpers cached in Start.
 */
using UnityEngine;

public class s_BouncyWallTrigger : MonoBehaviour
{
    Animator animator;

    private s_SoundScript soundScript;


	// Use this for initialization
	void Start () {
        animator = GetComponent<Animator>();
        soundScript = s_SoundScript.instance;
	}

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D col)
    {
        animator.SetTrigger("playAnim");
        soundScript.PlayLoadedSoundAtPosition(soundScript.bouncyWallSound, gameObject.transform.position); 
    }
}
