using UnityEngine;

namespace GameScripts
{
    /// <summary>
    /// Player audio on SoundPlay with fixed listAudio slots: 0 death, 1 loop started on death, 2
    /// hurt, 3 jump, 4 landing, 5 item, 6 coin, 7 running loop. Base attacks pick a random clip
    /// from clipBaseAttack.
    /// </summary>
    public class PlayerSound : SoundPlay
    {
        public AudioClip[] clipBaseAttack;

        public void PlayBaseAttackSound()
        {
            // Integer Random.Range excludes the upper bound, so the index runs from 0 to Length−1.
            int index = Random.Range(0, clipBaseAttack.Length);
            PlayOneShot(clipBaseAttack[index]);
        }

        public void PlayerDie()
        {
            Play(1, true);
            PlayOneShot(listAudio[0]);
        }

        public void PlayerHurt()
        {
            PlayOneShot(listAudio[2]);
        }

        public void PlayerJump()
        {
            // Stops the looping clip, such as the run loop, before the jump sound.
            StopSound();
            PlayOneShot(3);
        }

        public void PlayerRun()
        {
            Play(7, true);
        }

        public void PlayerGrounding()
        {
            PlayOneShot(4);
        }

        public void ItemCollect()
        {
            PlayOneShot(5);
        }

        public void CoinCollect()
        {
            PlayOneShot(6);
        }
    }
}
