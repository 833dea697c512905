/*
 * Plays the shared button sound here, through the sound singleton cached in Start.
 */
using UnityEngine;

public class s_ButtonSound : MonoBehaviour
{
	s_SoundScript s;
	void Start()
	{
		s = s_SoundScript.instance;
	}

	public void PlayButtonSound()
	{
		s.PlayLoadedSoundAtPosition(s.buttonSound, transform.position, false);
	}
}
