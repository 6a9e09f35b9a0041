/*
 * On each enable, sets looping and, if isPlayOnAwake, plays listAudio[0] from the start.
 */
using UnityEngine;

public class MusicPlay : SoundPlay {

	public bool isPlayOnAwake = true;

	public bool isLooping = true;

	private void OnEnable()
	{
		_audioSource.loop = isLooping;

		if (isPlayOnAwake) 
		{
			Play (listAudio[0], isLooping);
		}
	}
}
