/*
 * Starting the credits stops the crowd and switches to menu music that the music player fades in.
 * Pressing Cancel loads scene 0 with building music and clears the campaign flag and level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndCreditsControl : MonoBehaviour
{
    void Start()
    {
        GameManager.managerInstance.crowdControl.StopMusic();
        GameManager.managerInstance.musicPlayer.SetMusic(MusicPlayer.MusicClips.MenuMusic, 0f);
        GameManager.managerInstance.musicPlayer.StartCoroutine(GameManager.managerInstance.musicPlayer.FadeVolume(1f, 0.3f));
    }

    void Update()
    {
        if (Input.GetButtonDown("Cancel"))
        {
            GameManager.managerInstance.musicPlayer.SetMusic(MusicPlayer.MusicClips.BuildingMusic, 0f);
            SceneManager.LoadScene(0);
            GameManager.managerInstance.campaign = false;
            GameManager.managerInstance.currentcampaignlevel = 0;
        }
    }
}
