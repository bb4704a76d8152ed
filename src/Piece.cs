/*
 * Draggable build piece. Start spawns its world prefab under the object tagged "PieceSpawn" and
 * records its start position and parent. Update slides the piece toward targetLocation while
 * animate is set. MovePiece places the world prefab, and ResetPrefabPiece sends it back to the
 * spawn point.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Piece : MonoBehaviour
{

    public GameObject piecePrefab;
    private GameObject myPiecePrefab;
    public float rotation;

    public Vector3 offset = new Vector3(0.0f, 0.0f, 0.0f);
    public Vector3 perfectLocalPosition = new Vector3(0.0f, 100.0f, 0.0f);


    private AudioSource audioSource;
    private AudioClip dropSound;

    public Vector3 currentLocation;
    public Vector3 targetLocation;
    public Vector3 startPos;

    public Transform originalParent;

    public bool animate;

    public Vector3 latestPosition;
    public Transform latestParent; //draggable script may use this because they reset their position when dragged out of focus



    void Start()
    {
        // Takes the AudioSource from the fifth ancestor, so the hierarchy depth must match.
        audioSource = transform.parent.parent.parent.parent.parent.gameObject.GetComponent<AudioSource>();

        Transform SpawnPlacement = GameObject.FindGameObjectWithTag("PieceSpawn").transform;
        myPiecePrefab = Instantiate(piecePrefab, SpawnPlacement);
        dropSound = (AudioClip)Resources.Load("Audio/SFX/S_Build_Drop");

        startPos = transform.position;
        originalParent = transform.parent;
    }


    void Update()
    {
        if (animate)
        {
            // Lerps from last frame's position, which gives an ease-out: at 60 fps each frame
            // covers about a sixth of the remaining distance.
            transform.position = Vector3.Lerp(currentLocation, targetLocation, 10f * Time.deltaTime);
            currentLocation = transform.position;

            // Snaps once each axis is within 1 unit, since the ease never quite arrives.
            if (AlmostEqual(transform.position, targetLocation, 1))
            {
                transform.position = targetLocation;
                animate = false;

                // Back under its original parent, the first child's Image becomes fully
                // transparent.
                if (originalParent == transform.parent)
                {
                    Color myColor = transform.GetChild(0).GetComponent<Image>().color;
                    myColor.a = 0.0f;
                    transform.GetChild(0).GetComponent<Image>().color = myColor;
                }
            }
        }

    }

    public void MovePiece(Vector3 location)
    {
        // Does nothing in the scene named "Tutorial3", so the world prefab is not moved there.
        if (!SceneManager.GetActiveScene().name.Equals("Tutorial3"))
        {
            myPiecePrefab.transform.position = location + offset;
            myPiecePrefab.transform.eulerAngles = new Vector3(0.0f, rotation, 0.0f);
            myPiecePrefab.GetComponent<BuildSounds>().PrepForSound();
        }
    }

    public void ResetPrefabPiece()
    {
        // Only the position is reset; the rotation set by MovePiece is kept.
        myPiecePrefab.transform.position = GameObject.FindGameObjectWithTag("PieceSpawn").transform.position;
    }

    public void PieceSound()
    {
        audioSource.PlayOneShot(dropSound, 1.0f);
    }

    public static bool AlmostEqual(Vector3 v1, Vector3 v2, float precision)
    {
        bool almostEqual = true;
        if (Mathf.Abs(v1.x - v2.x) > precision) almostEqual = false;
        if (Mathf.Abs(v1.y - v2.y) > precision) almostEqual = false;
        if (Mathf.Abs(v1.z - v2.z) > precision) almostEqual = false;
        return almostEqual;
    }
}
