/*
 * Each ToggleHelp call flips active, showing every listed object and hiding the tooltip, or the
 * reverse.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpScript : MonoBehaviour {
	public bool active;


	public GameObject tooltip;

	public List<GameObject> objList;
	public void ToggleHelp()
	{
		active = !active;
		tooltip.SetActive (!active);
		for (int i = 0; i < objList.Count; i++) {
				objList [i].gameObject.SetActive (active);
		}
	
	}
}
