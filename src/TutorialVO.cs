/*
 * Plays narrated clips in order, shows matching subtitle text, and fades the subtitle out
 * afterwards. Each PlayDialog call plays the clip at the current index, makes the subtitle fully
 * opaque with its parent panel at three quarters of that opacity, sets the text for that index,
 * then moves the index on. Update counts time after each line. Ten seconds in, it lowers the
 * subtitle's CanvasGroup alpha by elapsed time, keeping the panel at 0.75 times that alpha.
 */
using UnityEngine;
using UnityEngine.UI;
public class TutorialVO : MonoBehaviour {
	public AudioClip[] dialog;
	private AudioSource audioS;
	/// <summary>
	/// Index of the next clip and subtitle; only indices 0 through 5 have subtitle text.
	/// </summary>
	private int currentDialog = 0;
	public Text subtitle;
	bool newLine = false;
	float timer=0;
	/// <summary>
	/// Panel color cached in Awake; afterwards only its alpha is changed, so the panel keeps its
	/// original hue.
	/// </summary>
	Color c;
	// Update is called once per frame

	void Update () {
		if (newLine) {
			timer+=Time.deltaTime;
			// At one unit of alpha per second, the fade finishes about one second after it starts.
			if(timer > 10){
				subtitle.GetComponent<CanvasGroup>().alpha -= Time.deltaTime;
				c.a = subtitle.GetComponent<CanvasGroup>().alpha*.75f;
				subtitle.transform.parent.GetComponent<Image>().color = c;
				if(subtitle.GetComponent<CanvasGroup>().alpha < 0){
					newLine = false;
					timer =0;
				}
			}
		}
	}

	void Awake(){
		audioS = gameObject.GetComponent<AudioSource> ();
		c = subtitle.transform.parent.GetComponent<Image>().color;
	}

	public void PlayDialog(){
		timer =0;
		newLine = true;
		audioS.clip = dialog[currentDialog];
		audioS.Play ();
		subtitle.GetComponent<CanvasGroup>().alpha=1;
		c.a = subtitle.GetComponent<CanvasGroup>().alpha*.75f;
		subtitle.transform.parent.GetComponent<Image>().color = c;
		if (currentDialog == 0) {
			subtitle.text ="First of Rhea will show us the speed and agility of a runner, by running and then jumping. How exciting!";
		}
		if (currentDialog == 1) {
			subtitle.text ="Next up we will witness the gravity defying ability of the runners, wall-jumping!";
		}
		if (currentDialog == 2) {
			subtitle.text ="That looked way too easy. What do you say? Let’s up the stakes, if she fails this time she will lose more than her legs.";
		}
		if (currentDialog == 3) {
			subtitle.text ="She has proven that jumping on walls is no challenge, let’s see how she handles two in a row! ";
		}
		if (currentDialog == 4) {
			subtitle.text ="Unbelievable!!! Let us up the stakes once again. Can she handle the pressure?! ";
		}
		if (currentDialog == 5) {
			subtitle.text ="We have witnessed this young woman perform incredible feats. Let us see how she handles all of them combined.";
		}
		currentDialog++;
	}

	public void StopDialog(){
		audioS.Stop();
	}
}
