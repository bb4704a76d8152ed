/*
 * Opens a level scene and starts the building music, fading it up through the shared music player.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour
{

    public void LoadLevel(int index)
    {
        // The build index is offset by 3, so level 0 opens scene 3.
        SceneManager.LoadScene(index + 3);
        GameManager.managerInstance.musicPlayer.SetMusic(MusicPlayer.MusicClips.BuildingMusic, 0);
        GameManager.managerInstance.crowdControl.PlayMusic(0.3f);
        GameManager.managerInstance.musicPlayer.StartCoroutine(GameManager.managerInstance.musicPlayer.FadeVolume(1, 1));
    }
}
