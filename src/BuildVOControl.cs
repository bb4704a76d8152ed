/*
 * Coroutine that fades the attached AudioSource from its current volume to a target volume over a
 * given duration, one step per frame.
 */
using System.Collections;
using UnityEngine;

public class BuildVOControl : MonoBehaviour
{
    private AudioSource VO;

    // Use this for initialization
    void Start()
    {
        VO = GetComponent<AudioSource>();
    }

    public IEnumerator FadeVolume(float duration, float targetVolume)
    {
        float volume = VO.volume;
        for (float i = 0; i < 1.0f; i += (Time.deltaTime / duration))
        {
            float newVolume = Mathf.Lerp(volume, targetVolume, i);
            VO.volume = newVolume;
            yield return null;
        }
        // The loop ends before reaching 1, so this sets the exact target.
        VO.volume = targetVolume;
    }
}
