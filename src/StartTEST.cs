/*
 * When something leaves this trigger, it starts the timer and fades the music, except in scene
 * Tutorial3. In TutorialBuildPhase it also fades a voice-over. Entering the trigger outside first
 * person pauses and clears the timer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartTEST : MonoBehaviour
{
    public Timer timerScript;
    public BuildVOControl TBVO;

    private void OnTriggerExit()
    {
        if (SceneManager.GetActiveScene().name != "Tutorial3")
        {
            timerScript.StartTimer();
            GameManager.managerInstance.musicPlayer.StartCoroutine(GameManager.managerInstance.musicPlayer.FadeVolume(1f, 1f));
        }

        if (SceneManager.GetActiveScene().name.Equals("TutorialBuildPhase") && TBVO != null)
        {
            // This coroutine runs on this component, so it stops if this object is disabled.
            this.StartCoroutine(TBVO.FadeVolume(1f, 0f));
        }
    }
    private void OnTriggerEnter()    {

        if (!GameManager.managerInstance.firstPerson)
        {
            timerScript.PauseTimer();
            timerScript.ResetTimer();
        }
    }
}
