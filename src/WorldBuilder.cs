/*
 * Animates placeable pieces into place from random positions far below. GatherAllPieces collects
 * objects tagged PlaceablePiece and takes each one's current position and yaw as its target. It
 * also gives each piece a start height between -1000 and -200, a start yaw of ±1000 and a random
 * speed. In first-person mode, Update moves each unfinished piece whose BuildSounds reports it
 * used toward its target, playing build sounds. Once the piece is within 0.1 of its target
 * position and yaw, Update snaps it into place.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldBuilder : MonoBehaviour {
	/// <summary>
	/// Reset by GatherAllPieces; once a frame finds no piece still moving, Update stops scanning.
	/// </summary>
	private bool allBuildsDone = false;
	/// <summary>
	/// Parallel lists: index i in each refers to the same piece, so they are cleared and filled
	/// together.
	/// </summary>
	List<GameObject> levelBlocks = new List<GameObject> ();
	List<Vector3> targetPositions = new List<Vector3> ();
	List<Vector3> currentPositions = new List<Vector3> ();
	List<float> targetRotations = new List<float> ();
	List<float> currentRotations = new List<float> ();
	List<float> lerpSpeed = new List<float> ();
	List<bool> buildDone = new List<bool> ();
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.managerInstance.firstPerson) {
			if (!allBuildsDone){
				allBuildsDone = true;
				for(int i =0; i < levelBlocks.Count;i++){
					if(!buildDone[i] && levelBlocks[i].GetComponent<BuildSounds>().isUsed()){
						if(!AlmostEqual(currentPositions[i],targetPositions[i],.1f) || !AlmostEqualFloat(currentRotations[i],targetRotations[i],.1f)){
							// Lerping from the stored current value by deltaTime times speed
							// closes a fixed fraction of the remaining gap each frame, so motion
							// slows near the target. With speed 3 at 60 fps, about 5% of the gap
							// closes per frame.
							levelBlocks[i].transform.position = Vector3.Lerp(currentPositions[i],targetPositions[i], Time.deltaTime * lerpSpeed[i]);
							currentPositions[i] = levelBlocks[i].transform.position;
							currentRotations[i] = Mathf.Lerp(currentRotations[i],targetRotations[i],Time.deltaTime * lerpSpeed[i]);
							// Only yaw is animated; the x and z Euler angles are kept from the
							// current rotation.
							levelBlocks[i].transform.rotation = Quaternion.Euler(levelBlocks[i].transform.rotation.eulerAngles.x,currentRotations[i],levelBlocks[i].transform.rotation.eulerAngles.z);
							allBuildsDone = false;
							levelBlocks[i].GetComponent<BuildSounds>().PlayBuild();
						} else {
							if(levelBlocks[i].transform.GetChild(0).transform.GetComponent<ParticleSystem>()){
								levelBlocks[i].transform.GetChild(0).transform.GetComponent<ParticleSystem>().Play();
							}
							levelBlocks[i].transform.position = targetPositions[i];
							levelBlocks[i].transform.rotation = Quaternion.Euler(levelBlocks[i].transform.rotation.eulerAngles.x,targetRotations[i],levelBlocks[i].transform.rotation.eulerAngles.z);
							buildDone[i] = true;
							levelBlocks[i].GetComponent<BuildSounds>().PlayBuildDone();
						}
					}
				}
			}
		}
	}

	public void GatherAllPieces(){
		levelBlocks.Clear ();
		targetPositions.Clear ();
		currentPositions.Clear ();
		targetRotations.Clear ();
		currentRotations.Clear ();
		lerpSpeed.Clear ();
		buildDone.Clear ();
		levelBlocks.AddRange (GameObject.FindGameObjectsWithTag ("PlaceablePiece"));
		for (int i = 0; i < levelBlocks.Count; i++) {
			levelBlocks [i].GetComponent<BuildSounds> ().ResetSound ();
			targetPositions.Insert (i, levelBlocks [i].transform.position);
			Vector3 startingPos = new Vector3 (levelBlocks [i].transform.position.x,Random.Range(-1000f,-200f),levelBlocks[i].transform.position.z);
			currentPositions.Insert (i,startingPos);
			targetRotations.Insert(i,levelBlocks[i].transform.rotation.eulerAngles.y);
			float startingRotation = Random.Range(-1.0f,1.0f);
			// Only the sign of the random draw matters: the start yaw is either 1000 or -1000
			// degrees.
			startingRotation = startingRotation<0.0f?1000:-1000;
			currentRotations.Insert(i,startingRotation);
			lerpSpeed.Insert(i,Random.Range(2.0f,5.0f));
			buildDone.Insert(i,false);
			allBuildsDone = false;
		}
	}

	public static bool AlmostEqual(Vector3 v1, Vector3 v2, float precision)
	{
		bool equal = true;
		if (Mathf.Abs (v1.x - v2.x) > precision) {equal=false;}
		if (Mathf.Abs (v1.y - v2.y) > precision) {equal=false;}
		if (Mathf.Abs (v1.z - v2.z) > precision) {equal=false;}
		return equal;
	}

	public static bool AlmostEqualFloat(float f1, float f2, float precision)
	{
		bool equal = true;
		if (Mathf.Abs (f1 - f2) > precision) {equal=false;}
		if (Mathf.Abs (f2 - f1) > precision) {equal=false;}
		return equal;
	}
}
