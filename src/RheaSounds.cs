/*
 * Plays one character's sound effects and vocal clips through two audio sources, one for effects
 * and one for voice. Start loads every clip from Resources into single fields and lists. Each Play
 * method then picks a clip, often at random, sets pan and pitch on its source and fires it with
 * PlayOneShot, so new sounds layer over ones still playing. Pan and pitch are per-source state:
 * whatever one method sets stays until another overwrites it. Start must run before any random
 * Play method, since those index the lists it fills.
 */
using System.Collections.Generic;
using UnityEngine;

public class RheaSounds : MonoBehaviour
{
    /// <summary>
    /// Carries footsteps, jumps, landings, wall hits, the heartbeat and the test effect. It is
    /// public and never assigned here, so it must be set before any Play call.
    /// </summary>
    public AudioSource SFXAudioSource;
    /// <summary>
    /// Carries the vocal jump, landing, hurt and falling clips, and the dialogue test.
    /// </summary>
    public AudioSource voiceAudioSource;

    AudioClip jumpSound = null;
    AudioClip walkSound = null;
    AudioClip wallSound = null;
    AudioClip heartSound = null;
    AudioClip sfxTestSound = null;
    /// <summary>
    /// Each Play method picks with a hard-coded bound that matches its list's size: landing 6,
    /// jumping 3, landing vocal 3, jumping vocal 16, scream 32, death 4. A clip added here without
    /// raising that bound is never picked.
    /// </summary>
    List<AudioClip> landingSounds = new List<AudioClip>();
    List<AudioClip> jumpingSounds = new List<AudioClip>();
    List<AudioClip> landingVocalSounds = new List<AudioClip>();
    List<AudioClip> jumpingVocalSounds = new List<AudioClip>();
    List<AudioClip> screamSounds = new List<AudioClip>();
    List<AudioClip> deathSounds = new List<AudioClip>();

    /// <summary>
    /// Shared by walk and wall sounds, where the roll drives pitch and, for walking, volume as
    /// well.
    /// </summary>
    float volLowRange = .7f;
    float volHighRange = 1.3f;



    // Start is called before the first frame update
    void Start()
    {
        // Resources.Load paths are relative to a Resources folder and carry no file extension. A
        // missing asset comes back null and is stored as it is.
        jumpSound = (AudioClip)Resources.Load("Audio/SFX/S_Rhea_Jump3");
        walkSound = (AudioClip)Resources.Load("Audio/SFX/S_Rhea_Walk");
        wallSound = (AudioClip)Resources.Load("Audio/SFX/S_Rhea_Wall");
        heartSound = (AudioClip)Resources.Load("Audio/SFX/S_Heartbeat");
        sfxTestSound = (AudioClip)Resources.Load("Audio/SFX/S_SFX_Test");

        // Add order only fixes each clip's index; picks are random, so the order here has no
        // audible effect.
        jumpingSounds.Add((AudioClip)Resources.Load("Audio/SFX/S_Rhea_Jump3-2"));
        jumpingSounds.Add((AudioClip)Resources.Load("Audio/SFX/S_Rhea_Jump3-1"));
        jumpingSounds.Add((AudioClip)Resources.Load("Audio/SFX/S_Rhea_Jump3-3"));

        landingSounds.Add((AudioClip)Resources.Load("Audio/SFX/S_Rhea_Land_0-1"));
        landingSounds.Add((AudioClip)Resources.Load("Audio/SFX/S_Rhea_Land_0-2"));
        landingSounds.Add((AudioClip)Resources.Load("Audio/SFX/S_Rhea_Land_0-3"));
        landingSounds.Add((AudioClip)Resources.Load("Audio/SFX/S_Rhea_Land_0-4"));
        landingSounds.Add((AudioClip)Resources.Load("Audio/SFX/S_Rhea_Land_0-5"));
        landingSounds.Add((AudioClip)Resources.Load("Audio/SFX/S_Rhea_Land_0-6"));


        landingVocalSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Jumps and Landings/Landing_1"));
        landingVocalSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Jumps and Landings/Landing_2"));
        landingVocalSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Jumps and Landings/Landing_3"));

        jumpingVocalSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Jumps and Landings/Jump_1"));
        jumpingVocalSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Jumps and Landings/Jump_2"));
        jumpingVocalSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Jumps and Landings/Jump_3"));
        jumpingVocalSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Jumps and Landings/Jump_4"));
        jumpingVocalSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Jumps and Landings/Jump_5"));
        jumpingVocalSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Jumps and Landings/Jump_6"));
        jumpingVocalSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Jumps and Landings/Jump_7"));
        jumpingVocalSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Jumps and Landings/Jump_8"));
        jumpingVocalSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Jumps and Landings/Jump_9"));
        jumpingVocalSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Jumps and Landings/Jump_10"));
        jumpingVocalSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Jumps and Landings/Jump_11"));
        jumpingVocalSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Jumps and Landings/Jump_12"));
        jumpingVocalSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Jumps and Landings/Jump_13"));
        jumpingVocalSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Jumps and Landings/Jump_14"));
        jumpingVocalSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Jumps and Landings/Jump_15"));
        jumpingVocalSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Jumps and Landings/Jump_16"));

        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/Hurt_1"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/Hurt_2"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/Hurt_3"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/Hurt_4"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/Hurt_5"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/Hurt_6"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/Hurt_7"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/Hurt_8"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/Hurt_9"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/Hurt_10"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/Hurt_11"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/Hurt_12"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/Hurt_13"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/Hurt_14"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/Hurt_15"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/Hurt_16"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/Hurt_17"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/Hurt_18"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/Hurt_19"));
        // The scream list ends with 19 hurt clips and 13 suppressed-pain clips, 32 in all,
        // matching the bound in PlayScreamSound.
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/SuppressedPain_1"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/SuppressedPain_2"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/SuppressedPain_3"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/SuppressedPain_4"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/SuppressedPain_5"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/SuppressedPain_6"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/SuppressedPain_7"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/SuppressedPain_8"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/SuppressedPain_9"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/SuppressedPain_10"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/SuppressedPain_11"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/SuppressedPain_12"));
        screamSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Hurt/SuppressedPain_13"));

        deathSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Falling/Falling_1"));
        deathSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Falling/Falling_2"));
        deathSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Falling/Falling_3"));
        deathSounds.Add((AudioClip)Resources.Load("Audio/Dialog/RheaSounds/Falling/Falling_4"));
    }
    /// <summary>
    /// Reports only the effects source; the voice source is not checked.
    /// </summary>
    public bool HaveIAlreadyPlayed()
    {
        return SFXAudioSource.isPlaying;
    }

    public void PlayTestSFXSound()
    {

        
        // Centres the pan first, since a wall hit may have left the source panned to one side.
        SFXAudioSource.panStereo = 0;
        // Skips the test while the effects source is busy, so repeated calls do not stack.
        if (!SFXAudioSource.isPlaying)
        {
            SFXAudioSource.PlayOneShot(sfxTestSound, 1);
        }

    }

    public void PlayTestDialogueSound()
    {


        voiceAudioSource.panStereo = 0;
        if (!voiceAudioSource.isPlaying)
        {
            // Plays the single jump effect clip, through the voice source.
            voiceAudioSource.PlayOneShot(jumpSound, 1);
        }

    }

    public void PlayJumpSound()
    {

        SFXAudioSource.panStereo = 0;
        // This 1.1 pitch stays on the source for later effects that do not set pitch, such as
        // landing.
        SFXAudioSource.pitch = 1.1f;
        float vol = Random.Range(.5f, .7f);
        // Flooring a float roll gives the index, e.g. a roll of 2.4 plays clip 2.
        int index = Mathf.FloorToInt(Random.Range(0f, 3f));
        SFXAudioSource.PlayOneShot(jumpingSounds[index], vol);
        voiceAudioSource.pitch = 1f;
        // A second, independent roll picks the vocal, e.g. 7.9 gives index 7, which is Jump_8.
        index = Mathf.FloorToInt(Random.Range(0f, 16f));
        voiceAudioSource.PlayOneShot(jumpingVocalSounds[index], 1f);
    }

    public void PlayLandSound()
    {

        SFXAudioSource.panStereo = 0;
        // Landing never sets the effects pitch, so it plays at whatever the last jump, walk, wall
        // or heartbeat left, e.g. 1.1 straight after a jump.
        float vol = Random.Range(.9f, 1.1f);
        int index = Mathf.FloorToInt(Random.Range(0f, 6f));
        SFXAudioSource.PlayOneShot(landingSounds[index], vol);
        voiceAudioSource.pitch = 1f;
        index = Mathf.FloorToInt(Random.Range(0f, 3f));
        voiceAudioSource.PlayOneShot(landingVocalSounds[index], 1f);
    }

    public void PlayWalkSound()
    {

        SFXAudioSource.panStereo = 0;
        // One roll drives both pitch and volume: a roll of 1.2 plays the step higher and at scale
        // 1.2, while 0.8 plays it lower and quieter.
        float vol = Random.Range(volLowRange, volHighRange);
        SFXAudioSource.pitch = vol;
        SFXAudioSource.PlayOneShot(walkSound, vol);
    }

    /// <summary>
    /// The direction goes straight into panStereo, where -1 is full left and 1 full right.
    /// </summary>
    public void PlayWallSound(float direction)
    {
       

        // As with the walk, pitch is left at the rolled value after this call.
        float vol = Random.Range(volLowRange, volHighRange);
        SFXAudioSource.pitch = vol;

        // This is the only effects method that pans. Every other effects method resets pan to 0
        // first, so the wall's pan lasts only until the next one.
        SFXAudioSource.panStereo = direction;
        SFXAudioSource.PlayOneShot(wallSound, 1);
    }



    public void PlayDeathSound()
    {

        
        // A pitch between 0.9 and 1.2 is rolled each call and stays on the voice source until
        // jump, land or scream sets it back to 1.
        voiceAudioSource.pitch = Random.Range(.9f, 1.2f);
        int index = Mathf.FloorToInt(Random.Range(0f, 4f));
        voiceAudioSource.PlayOneShot(deathSounds[index], 1);
    }

    public void PlayHeartSound()
    {
        SFXAudioSource.panStereo=0;
        // Resets pitch so the heartbeat does not inherit the last walk, wall or jump value.
        SFXAudioSource.pitch = 1f;
        // A volume scale of 1.5 plays the heartbeat louder than the clip's own level, relative to
        // the source volume.
        SFXAudioSource.PlayOneShot(heartSound, 1.5f);
    }

    public void PlayScreamSound()
    {

        voiceAudioSource.pitch = 1f;
        // The bound 32 equals the list size, e.g. a roll of 20.3 gives index 20, which is
        // SuppressedPain_2.
        int index = Mathf.FloorToInt(Random.Range(0f, 32f));
        voiceAudioSource.PlayOneShot(screamSounds[index], 1);
    }


}
