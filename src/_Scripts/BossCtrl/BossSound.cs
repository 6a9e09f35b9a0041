/*
 * Boss audio built on SoundPlay. listAudio slot 0 is hurt and slot 1 is melee. Skill clips come
 * from their own array by index, played looping or once.
 */
using UnityEngine;
using GameScripts;

public class BossSound : SoundPlay 
{
	public AudioClip[] listClipSkillAttack;

	public void HurtSound()
	{

		PlayOneShot(listAudio [0]);
	}

	public void MeleAttackSound()
	{
		PlayOneShot (listAudio [1]);
	}

	public void SkillSound(int index, bool isLoop = false)
	{
		if (isLoop) 
		{
			Play (listClipSkillAttack [index], true);
		} 
		else 
		{
			PlayOneShot (listClipSkillAttack [index]);
		}
	}
}
