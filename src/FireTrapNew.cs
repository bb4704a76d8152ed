/*
 * Runs four flame emitters in a repeating 1, 2, 3, 4 cycle, one firing every 2 seconds while the
 * game is in first person. Update pauses the cycle and stops all emitters outside first person,
 * calls Switcher once startTimer has passed, and keeps each collider enabled only while its
 * emitter is emitting. Switcher fires the emitter chosen by counter, schedules the next firing and
 * advances counter.
 */
using UnityEngine;

public class FireTrapNew : MonoBehaviour
{
    public Collider thisCollider1;
    public Collider thisCollider2;
    public Collider thisCollider3;
    public Collider thisCollider4;
    public ParticleSystem thisParticle1;
    public ParticleSystem thisParticle2;
    public ParticleSystem thisParticle3;
    public ParticleSystem thisParticle4;
    public float startTimer;

    private AudioClip fireSound;
    private AudioSource audioSource;

    /// <summary>
    /// Set each frame from the first-person flag, and it gates the firing below.
    /// </summary>
    private bool active;

    /// <summary>
    /// Selects which emitter fires next, from 1 to 4. It is kept across pauses, so the cycle
    /// resumes where it stopped.
    /// </summary>
    private int counter;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        startTimer = Time.time;
        fireSound = Resources.Load("Audio/SFX/S_FireTrap2") as AudioClip;
        counter = 1;
        active = true;
    }

    void Update()
    {
        // PAUSE AT START
        if (!GameManager.managerInstance.firstPerson)
        {
            audioSource.Stop();
            active = false;
            // Stop Togglers
            thisParticle1.Stop();
            thisParticle2.Stop();
            thisParticle3.Stop();
            thisParticle4.Stop();
        }
        else
        {
            active = true;
        }

        // startTimer does not move while paused, so after a long pause the waiting emitter fires
        // at once: paused at 7 with startTimer 8 and resumed at 20, it fires at 20 and the next
        // emitter fires at 22.
        if (startTimer < Time.time && active == true)
        {
            Switcher(counter);
        }

        //COLLIDERS
        if (thisParticle1.isEmitting == true)
            thisCollider1.enabled = true;
        else if (thisParticle1.isEmitting == false)
            thisCollider1.enabled = false;

        if (thisParticle2.isEmitting == true)
            thisCollider2.enabled = true;
        else if (thisParticle2.isEmitting == false)
            thisCollider2.enabled = false;

        if (thisParticle3.isEmitting == true)
            thisCollider3.enabled = true;
        else if (thisParticle3.isEmitting == false)
            thisCollider3.enabled = false;

        if (thisParticle4.isEmitting == true)
            thisCollider4.enabled = true;
        else if (thisParticle4.isEmitting == false)
            thisCollider4.enabled = false;
    }

    private void Switcher(int number)
    {
        // The cases differ only in which emitter they play, and a value other than 1 to 4 matches
        // no case, so nothing fires.
        switch (number)
        {
            case 1:
                startTimer = Time.time + 2f;
                thisParticle1.Play();
                audioSource.PlayOneShot(fireSound);
                // Volume and pitch are drawn fresh on each firing, from 2.8 to 3.2 and from 0.9 to
                // 1.1.
                audioSource.volume = Random.Range(2.8f, 3.2f);
                audioSource.pitch = Random.Range(0.9f, 1.1f);
                counter++;
                break;
            case 2:
                startTimer = Time.time + 2f;
                thisParticle2.Play();
                audioSource.PlayOneShot(fireSound);
                audioSource.volume = Random.Range(2.8f, 3.2f);
                audioSource.pitch = Random.Range(0.9f, 1.1f);
                counter++;
                break;
            case 3:
                startTimer = Time.time + 2f;
                thisParticle3.Play();
                audioSource.PlayOneShot(fireSound);
                audioSource.volume = Random.Range(2.8f, 3.2f);
                audioSource.pitch = Random.Range(0.9f, 1.1f);
                counter++;
                break;
            case 4:
                startTimer = Time.time + 2f;
                thisParticle4.Play();
                audioSource.PlayOneShot(fireSound);
                audioSource.volume = Random.Range(2.8f, 3.2f);
                audioSource.pitch = Random.Range(0.9f, 1.1f);
                // After emitter 4 the count wraps back to 1.
                counter = 1;
                break;
        }
    }
}
