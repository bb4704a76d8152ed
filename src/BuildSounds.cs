using UnityEngine;

public class BuildSounds : MonoBehaviour {

    //audio source from parent
    private AudioSource audioSource;
    // build sound effect
    private AudioClip buildSound;
    // done with building sound effect
    private AudioClip buildDoneSound;
    
    // if in the build phase
    private bool canPlaySound;
    // if the build sound has played this phase
    private bool hasPlayedSound;

    // used for volume distortion
    private float volLowRange = 0.5f;
    private float volHighRange = 1.0F;
    
	// Use this for initialization
	void Start () {
        audioSource = GetComponent<AudioSource>();

        // Paths are relative to a Resources folder. A clip that is not found loads as null.
        buildSound = (AudioClip)Resources.Load("Audio/SFX/S_Building");
        buildDoneSound = (AudioClip)Resources.Load("Audio/SFX/S_BuildingDone2");
    }
    // plays the building sound once 
    public void PlayBuild() {
        // Plays at most once per phase. Nothing plays before PrepForSound, and hasPlayedSound
        // stays set until ResetSound.
        if(!hasPlayedSound && canPlaySound)
        {
            audioSource.pitch = 1;
            // A volume scale of 2.5 plays louder than the source's own volume.
            audioSource.PlayOneShot(buildSound, 2.5f);
            hasPlayedSound = true;
        }
    }
    // plays the done with building sound
    public void PlayBuildDone()
    {
        if(canPlaySound)
        {
            // Stop cuts off the build clip that PlayOneShot started, before the done clip plays.
            audioSource.Stop();
            audioSource.pitch = 1;
            audioSource.PlayOneShot(buildDoneSound, 1f);
            audioSource.pitch = 1;
        }
    }
    // set in the build phase
    public void PrepForSound()
    {
        // Nothing here sets this back to false, so once prepared the object keeps playing sounds.
        canPlaySound = true;
    }
    // resets the building sound
    public void ResetSound()
    {
        hasPlayedSound = false;
    }
    // checks if in the build phase
    public bool isUsed()
    {
        return canPlaySound;
    }
}
