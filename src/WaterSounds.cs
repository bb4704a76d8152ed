/*
 * Mutes this object's water audio except in first-person mode while the object is away from the
 * PieceTransform position read once in Awake.
 */
using UnityEngine;

public class WaterSounds : MonoBehaviour {

	AudioSource waterSound;
	Vector3 spawnLocation;
	// Use this for initialization
	void Awake () {
		waterSound = GetComponent<AudioSource> ();
		spawnLocation = GameObject.Find ("PieceTransform").transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.managerInstance.firstPerson) {
			if (this.transform.position != spawnLocation) {
				waterSound.mute = false;
			} else {
				waterSound.mute = true;
			}
		} else {
			waterSound.mute = true;
		}
	}
}
