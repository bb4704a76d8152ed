using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public Text timerText;
    bool active;
    float timer;
    Color alphaColor; 

    public int oneStarTime;
    public int twoStarTime;

    public Image timerBoard;

    public string startText;

    // Start is called before the first frame update
    void Start()
    {
        
        // This overwrites any Text assigned in the Inspector, so the Text must sit on this object.
        timerText = GetComponent<Text>();
        alphaColor = timerText.color;
        Color TCol = timerBoard.color;
        TCol.a = 0;
        timerBoard.color = TCol;

    }

    public void StartTimer()
     {
        active = true;
        Color TCol = timerBoard.color;
        TCol.a = 1;
        timerBoard.color = TCol;
     }

    public void PauseTimer()
    {
        active = false;
      
    }

    public void ResetTimer()
    {
        timer = 0;
        alphaColor.a = 0;
        timerText.color = alphaColor;

        Color TCol = timerBoard.color;
        TCol.a = 0;
        timerBoard.color = TCol;
    }

    public float GetTime()
    {
        return timer;


    }

    // Update is called once per frame
    void Update()
    {
        
        if (active)      
        {
            timer += Time.deltaTime;   
            // Shown as minutes:seconds:milliseconds, e.g. 75.25 gives "1:15:250". Milliseconds are
            // padded to three digits, so 75.05 gives "1:15:050".
            string timerString = string.Format("{0}:{1:00}", (int)timer / 60, (int)timer % 60) + ":" + Mathf.Floor((timer - Mathf.Floor(timer)) * 1000).ToString("000");
            timerText.text = timerString;
            alphaColor.a = 1f;
            timerText.color = alphaColor;
        } else
        {
            alphaColor.a = 0;
            timerText.color = alphaColor;
            // While stopped, the board keeps its own color at zero alpha, which hides it.
            Color TCol = timerBoard.color;
            TCol.a = 0;
            timerBoard.color = TCol;
        }

        // Outside first person both text and board stay hidden, even while the clock runs.
        if (!GameManager.managerInstance.firstPerson)
        {

            alphaColor.a = 0;
            timerText.color = alphaColor;
            Color TCol = timerBoard.color;
            TCol.a = 0;
            timerBoard.color = TCol;

        }
    }
}
