/*
 * Keeps an arrow at the screen edge pointed at an off-screen target, and hides the arrow and its
 * particles while the target is in view. Start picks the target and a coroutine moves the arrow
 * each frame. Game-state events stop or restart that coroutine through the shared updateArrow
 * flag.
 */
using UnityEngine;
using System.Collections;

public class s_LookAtGoal : MonoBehaviour {

	public GameObject target;
	public ParticleSystem ps;
	public Renderer rend;
	bool updateArrow, setupComplete;
	public bool targetIsBlackhole = true;
    
    private void OnEnable()
    {
        s_GameController.OnStateChange += TrackArrow;
    }

    private void OnDisable()
    {
        s_GameController.OnStateChange -= TrackArrow;
    }

    private void TrackArrow(GameState newState)
    {
        // Events that arrive before Start has found a target are ignored, so the loop never runs
        // with a null target.
        if (setupComplete)
        {
            if (newState == GameState.PreparingGame || newState == GameState.FailedLevel || newState == GameState.PassedLevel || newState == GameState.PausedLevel)
            {
                updateArrow = false;
            }
            else
            {
                updateArrow = true;
                // Stopping first keeps only one loop running when several play states arrive in a
                // row.
                StopAllCoroutines();
                StartCoroutine(PositionArrow());
            }
        }
    }

	void Start () 
	{
		if (targetIsBlackhole)
		{
			target = GameObject.FindGameObjectWithTag ("Finish");
		}

		if (target != null) 
		{
			updateArrow = true;
			StartCoroutine (PositionArrow ());
			setupComplete = true;
		} 
		else 
		{
			updateArrow = false;
			// Disabling also runs OnDisable, which drops the state-change subscription.
			gameObject.SetActive (false);
		}
	}
	
	IEnumerator PositionArrow()
	{
		while (updateArrow)
		{
			Vector3 v3Pos = Camera.main.WorldToViewportPoint(target.transform.position); 

			if(v3Pos.x >=0 && v3Pos.x <=1 && v3Pos.y >=0 && v3Pos.y <= 1)
			{
				if(ps.isPlaying)
				{
					ps.Stop();
				}
				rend.enabled = false;
				yield return new WaitForEndOfFrame();
			}
			else
			{
				if(ps.isStopped)
				{
					ps.Play();
				}
				rend.enabled = true;
				v3Pos.x -= 0.5f;
				v3Pos.y -= 0.5f;
				v3Pos.z = 0;

				Vector3 targetPos = target.transform.position;

				//Rotate the arrow to point towards the star
				transform.rotation = Quaternion.LookRotation(Vector3.forward, targetPos - transform.position);


				// This is the target's angle around the screen centre. For example, a target at
				// viewport (1.5, 0.5) gives atan2(1, 0) = π/2, which places the arrow at (0.95,
				// 0.5), just inside the right edge.
				float fAngle = Mathf.Atan2(v3Pos.x, v3Pos.y);
				v3Pos.x = 0.45f * Mathf.Sin(fAngle)+0.5f;
				v3Pos.y = 0.45f * Mathf.Cos(fAngle)+0.5f;
				v3Pos.z =  Camera.main.nearClipPlane - Camera.main.transform.position.z-10;
				transform.position = Vector3.Lerp(transform.position,Camera.main.ViewportToWorldPoint(v3Pos), 0.25f);

				yield return new WaitForEndOfFrame();
			}
		}
		rend.enabled = false;
	}
}
