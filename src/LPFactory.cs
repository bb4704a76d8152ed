/*
 * Spawns prefab copies beside this object, gives its own icon the prefab's sprite and animation,
 * and after a short delay sends every copy back to this object's position. Awake builds the list,
 * the first LateUpdate starts the 0.1 second recall, and Update shows how many copies are home.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LPFactory : MonoBehaviour
{

    public GameObject LP_Prefab;

    public int numberOfSpawns = 1;
    public List<GameObject> LPKids = new List<GameObject>();


    private bool firstrun = true;
    // Use this for initialization
    void Awake()
    {
        LPKids.Clear();
        for (int i = 0; i < numberOfSpawns; i++)
        {
            // Each copy is parented to this object's parent, not to this object, and its
            // first-child Image gets alpha 0 so it starts invisible.
            LPKids.Insert(i, Instantiate(LP_Prefab, this.transform.parent));
            Color c = LPKids[i].transform.GetChild(0).GetComponent<Image>().color;
            c.a = 0;
            LPKids[i].transform.GetChild(0).GetComponent<Image>().color = c;
        }
        Image imageCom = transform.GetChild(0).GetComponent<Image>();
        imageCom.sprite = LP_Prefab.transform.GetChild(0).GetComponent<Image>().sprite;
        // An Animator is added only when the prefab's first child has one, and it takes that
        // controller so this icon plays the same animation.
        if (LP_Prefab.transform.GetChild(0).GetComponent<Animator>())
        {
            transform.GetChild(0).gameObject.AddComponent<Animator>();
            Animator anim = transform.GetChild(0).gameObject.GetComponent<Animator>();

            RuntimeAnimatorController RAnimController = LP_Prefab.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController;
            anim.runtimeAnimatorController = RAnimController;
        }
    }

    // Update is called once per frame
    void Update()
    {
        int kidsAtHome = 0;
        for (int i = 0; i < LPKids.Count; i++)
        {
            // A copy counts as home while its parent matches this object's parent; with three
            // spawns and one moved elsewhere the label shows 2.
            if (LPKids[i].transform.parent == transform.parent)
                kidsAtHome++;
        }
        this.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = kidsAtHome.ToString();

    } 


    void LateUpdate()
    {
        if (firstrun)
        {
            firstrun = false;
            StartCoroutine(WorkDamnit());
        }
    }

    public void KidsComeHome()
    {
        Transform PieceSpawn = GameObject.FindGameObjectWithTag("PieceSpawn").transform;
        for (int i = 0; i < LPKids.Count; i++)
        {
            LPKids[i].transform.SetParent(transform.parent.transform);
            LPKids[i].GetComponent<Piece>().currentLocation = LPKids[i].GetComponent<Piece>().transform.position;
            LPKids[i].GetComponent<Piece>().targetLocation = this.transform.position;
            LPKids[i].GetComponent<Piece>().animate = true;
            LPKids[i].GetComponent<Piece>().ResetPrefabPiece();

        }

    }

    public IEnumerator WorkDamnit()
    {
        yield return new WaitForSeconds(.1f);
        KidsComeHome();
    }
}
