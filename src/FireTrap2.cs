/*
 * Fires the trap's flame and sound every 5 seconds while in first person and stops the audio
 * otherwise. The collider follows the particle emission, so it is enabled only while particles are
 * emitting.
 */
using UnityEngine;

public class FireTrap2 : MonoBehaviour
{
    public Collider thisCollider;
    public ParticleSystem thisParticle;
    public float startTimer;

    private AudioClip fireSound;
    private AudioSource audioSource;

    void Start ()
    {
        audioSource = GetComponent<AudioSource>();
        startTimer = Time.time;
        fireSound = Resources.Load("Audio/SFX/S_FireTrap2") as AudioClip;
    }

    void Update()
    {
        if(!GameManager.managerInstance.firstPerson)
        {
            audioSource.Stop();
        }

        if (startTimer < Time.time && GameManager.managerInstance.firstPerson == true)
        {
            // The first burst comes the frame after Start, since startTimer equals Time.time then,
            // and each later burst waits at least 5 seconds.
            startTimer = Time.time + 5f;
            thisParticle.Play();
            audioSource.PlayOneShot(fireSound);
            audioSource.volume = 5f;
        }

        if (thisParticle.isEmitting == true)
            thisCollider.enabled = true;
        else if (thisParticle.isEmitting == false)
            thisCollider.enabled = false;
    }
}
