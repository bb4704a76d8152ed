/*
 * Persistent loading overlay: the first instance survives scene loads, waits three seconds, then
 * loads build scene 1 asynchronously, pulsing its text meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour
{

    public static LoadingScreen loaderInstance;
    public Text loadingText;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        // A copy created while the first exists is destroyed, so it never starts a second load.
        if (loaderInstance == null)
        {
            loaderInstance = this;
            StartCoroutine(LoadNewScene(1));
        }
        else
        {
            DestroyObject(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        string activeScene = SceneManager.GetActiveScene().name;
        // The overlay removes itself once any scene not named Loading is active; until then the
        // text alpha ping-pongs from 0 to 1 and back over two seconds.
        if (!activeScene.Equals("Loading"))
        {
            DestroyObject(this.gameObject);
        }
        else
        {
            loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b, Mathf.PingPong(Time.time, 1));
        }
    }

    IEnumerator LoadNewScene(int scene)
    {
        yield return new WaitForSeconds(3f);
        AsyncOperation async = SceneManager.LoadSceneAsync(scene);
        while (!async.isDone)
            yield return null;
    }
}
