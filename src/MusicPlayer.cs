/*
 * Plays one music track at a time on the object's first AudioSource. Awake loads four clips from
 * Resources, Start plays the inspector-chosen track at volume 1, and SetMusic switches tracks.
 * FadeVolume is a coroutine for gradual volume changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    public enum MusicClips
    {
        NoMusic,RunningMusic,BuildingMusic,FinishMusic,MenuMusic
    };

    [SerializeField] private MusicClips startMusic;

    private AudioSource audioSource;
    private AudioClip runningMusic;
    private AudioClip buildingMusic;
    private AudioClip currentlyPlaying;
    private AudioClip finishMusic;
    private AudioClip menuMusic;
    private AudioSource[] getSources;

    void Awake()
    {
        getSources = GetComponents<AudioSource>();
        // Only the first AudioSource is used; others on the object are left alone.
        audioSource = getSources[0];
        runningMusic = (AudioClip)Resources.Load("Audio/Music/Percussion_Shorter");
        buildingMusic = (AudioClip)Resources.Load("Audio/Music/Slaves");
        finishMusic = (AudioClip)Resources.Load("Audio/Music/King of Mandol");
        menuMusic = (AudioClip)Resources.Load("Audio/Music/Slow Energy");
    }

    private void Start()
    {
        SetMusic(startMusic, 1);
    }

    public void SetMusic(MusicClips musicClip, float setVolume)
    {
        // Volume is set before the switch, so asking for the track already playing still changes
        // its volume without restarting it.
        audioSource.volume = setVolume;

        switch (musicClip)
        {
            case MusicClips.RunningMusic:
                PlayMusic(runningMusic);
                break;
            case MusicClips.BuildingMusic:
                PlayMusic(buildingMusic);
                break;
            case MusicClips.FinishMusic:
                PlayMusic(finishMusic);
                break;
            case MusicClips.MenuMusic:
                PlayMusic(menuMusic);
                break;
            case MusicClips.NoMusic:
                StopMusic();
                break;
        }
    }

    private void PlayMusic(AudioClip music)
    {
        // The same clip returns early and playback continues from where it is.
        if (music == currentlyPlaying)
            return;
        else
        {
            audioSource.Stop();
            audioSource.clip = music;
            audioSource.Play();
            currentlyPlaying = music;
        }
    }

    private void StopMusic()
    {
        // currentlyPlaying is cleared, so asking for the same clip after stopping plays it again.
        audioSource.Stop();
        currentlyPlaying = null;
    }

    public IEnumerator FadeVolume(float duration, float targetVolume)
    {
        float volume = audioSource.volume;
        // i climbs from 0 by deltaTime/duration, so 2 s at 60 fps takes about 120 frames. The loop
        // stops before i reaches 1, so the last volume set falls just short of the target. A
        // duration of 0 runs one step at the starting volume and exits.
        for (float i = 0; i < 1; i += Time.deltaTime / duration)
        {
            float newVolume = Mathf.Lerp(volume, targetVolume, i);
            audioSource.volume = newVolume;
            yield return null;
        }
    }
}
