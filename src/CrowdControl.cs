using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrowdControl : MonoBehaviour
{
    AudioSource audioS;
    AudioClip cheerC;
    AudioSource[] getSources;
    public bool runFade;

    void Awake()
    {
        getSources = GetComponents<AudioSource>();

        // The crowd loop uses the third AudioSource on this object, so it needs at least three;
        // other sources are left to other uses.
        audioS = getSources[2];
        cheerC = Resources.Load("Audio/SFX/S_CrowdMix") as AudioClip;
    }

    public void PlayMusic(float setVolume)
    {
        if(audioS.isPlaying != true)
        {
            audioS.volume = setVolume;
            audioS.clip = cheerC;
            audioS.Play();
        }
    }

    public void StopMusic()
    {
        audioS.Stop();
    }

    public IEnumerator CrowdFade(float duration, float targetVolume)
    {
        float volume = audioS.volume;
        runFade = true;
        // Setting runFade false from elsewhere ends the fade at its next step without touching the
        // volume; a zero duration makes the step infinite and finishes at once.
        for (float i = 0.0f; i < 1.0f; i += Time.deltaTime / duration)
        {
            if (!runFade)
                yield break;

            float newVolume = Mathf.Lerp(volume, targetVolume, i);

            audioS.volume = newVolume; // Update volume
            yield return null; // Wait for next frame
        }
    }

    public IEnumerator FinalFade()
    {
        float volume = audioS.volume;
        // Clearing runFade stops any running CrowdFade so the two do not fight over the volume.
        runFade = false;
        for (float i = 0.0f; i < 1.0f; i += Time.deltaTime / 0.6f)
        {
            float newVolume = Mathf.Lerp(volume, 1f, i);

            audioS.volume = newVolume; // Update volume
            yield return null; // Wait for next frame
        }

    }

    public IEnumerator Cheer()
    {
        runFade = false;
        // Rises to full volume over 0.6s, then after 1s a second fade settles to 0.3 over 2s.
        StartCoroutine(CrowdFade(0.6f, 1f));
        yield return new WaitForSeconds(1f);
        StartCoroutine(CrowdFade(2f, 0.3f));
    }
}
