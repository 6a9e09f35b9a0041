/*
 * Plays listAudio[0] once whenever any 2D trigger enters, whatever the other collider is.
 */
using UnityEngine;

public class SoundPlayOnTrigger : SoundPlay 
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		PlayOneShot (0);
	}
}
