/*
 * Drives a menu character's Animator through an integer "state" parameter and starts the menu
 * music when the object starts. Each call to RandomlyChangeAnimation picks a quarter of the random
 * range and sets the Animator from it.
 */
using UnityEngine;

public class StartMenuRheaAnimations : MonoBehaviour
{
    int state;
    Animator rheaMainMenu;


    // Start is called before the first frame update
    void Start()
    {
        rheaMainMenu = GetComponent<Animator>();
        GameManager.managerInstance.GetThePlayer();
        GameManager.managerInstance.musicPlayer.SetMusic(MusicPlayer.MusicClips.MenuMusic, 1f);
    }

    public void RandomlyChangeAnimation()
    {
        float chance = Random.value;
        // The four ranges do not overlap, so exactly one branch runs per call. The lowest quarter
        // always returns to state 0.
        if(chance <= 0.25) {
            state = 0;
            rheaMainMenu.SetInteger("state", state);
        }
        if(chance <= 0.5 && chance > 0.25) {
            // The other quarters toggle: from state 2, a roll of 0.6 gives 0, and a second 0.6
            // gives 2 again.
            if (state == 1) {
                state = 0;
            } else {
                state = 1;
            }
            rheaMainMenu.SetInteger("state", state);
        }

        if (chance <= 0.75 && chance > 0.5) {
            if(state == 2) {
                state = 0;
            } else {
                state = 2;
            }
            rheaMainMenu.SetInteger("state", state);
        }

        if (chance > 0.75) {
            if(state == 3) {
                state = 0;
            } else {
                state = 3;
            }
            rheaMainMenu.SetInteger("state", state);
        }
    }

}
