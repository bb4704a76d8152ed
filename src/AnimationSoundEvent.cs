/*
 * Plays the attached AudioSource with pitch and volume varied by up to ten percent, but only in
 * first-person mode.
 */
using UnityEngine;

public class AnimationSoundEvent : MonoBehaviour {

    private AudioSource audioS;

    // Use this for initialization
    void Start () {
        audioS = GetComponent<AudioSource>();
    }
	
	void PlaySound () {
        if(GameManager.managerInstance.firstPerson)
        {
            audioS.pitch = Random.Range(0.9f, 1.1f);
            audioS.volume = Random.Range(0.9f, 1.1f);
            audioS.Play();
        }
    }
}
