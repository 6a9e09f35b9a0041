/*
 * Base audio component over its AudioSource. It plays one-shot and looping clips, by clip or by
 * listAudio index, gated on AudioController's global settings and on the object being active. It
 * subscribes to AudioController.audioPause in Awake and unsubscribes in OnDestroy, so subclasses
 * overriding either must call base.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundPlay : MonoBehaviour
{
    public AudioClip[] listAudio;
    protected AudioSource _audioSource;

    protected virtual void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
        AudioController.audioPause += PauseSound;
    }

    protected virtual void OnDestroy()
    {
        AudioController.audioPause -= PauseSound;
    }

    public void PlayOneShot(AudioClip clip)
    {
        // One-shots are also skipped at effect volume 0.05 or below; Play checks only the enable
        // flag.
        if (!AudioController.isAudioEnable || AudioController.soundEfxVolume <= 0.05f)
            return;
        // An inactive object plays nothing.
        if (!gameObject.activeInHierarchy)
            return;
        _audioSource.PlayOneShot(clip);
    }

    public void PlayOneShot(int soundIndex)
    {
        PlayOneShot(listAudio[soundIndex]);
    }

    public void Play(AudioClip clip, bool isLoop = false)
    {
        if (!AudioController.isAudioEnable)
            return;
        if (!gameObject.activeInHierarchy)
            return;
        // Replaces the source's clip, so a new Play cuts off whatever looping clip was playing.
        _audioSource.clip = clip;
        _audioSource.loop = isLoop;
        _audioSource.Play();
    }

    public void Play(int soundIndex, bool isLoop = false)
    {
        Play(listAudio[soundIndex], isLoop);
    }

    public void StopSound()
    {
        _audioSource.Stop();
    }

    void PauseSound(bool isPause)
    {
        // Global pause and resume are ignored while audio is disabled or the object is inactive.
        if (!AudioController.isAudioEnable)
            return;
        if (!gameObject.activeInHierarchy)
            return;
        if (isPause)
            _audioSource.Pause();
        else
            _audioSource.UnPause();
    }
}
