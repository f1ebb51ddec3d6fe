/*
 * Runs a timing minigame during repairs. NewStart shows the UI, resets the target zone width and
 * places the zone at random. Each Update then swings the indicator across the bar and adds a
 * little repair progress. Pressing Interact while the indicator is inside the visible zone gives a
 * bonus, hides the zone briefly, shrinks it by a quarter and moves it. A round ends when repair
 * reaches 1 or Drop is pressed. StartMinigame and its coroutine form a separate one-sweep path,
 * and Instance loads the prefab from Resources on first use.
 */
using UnityEngine;
using System.Collections;

public class MinigameUI : MonoBehaviour
{
    //Threshold Parameters
    [SerializeField] private float m_minimumThreshold;
    [SerializeField] private float m_maximumThreshold;
    /// <summary>
    /// Width the zone returns to at each NewStart; m_Threshold is the current width, which shrinks
    /// on hits.
    /// </summary>
    float m_defThreshold = 135; 
    [HideInInspector] public float m_Threshold = 135; 

    //Indicator Parameters
    [SerializeField] private float m_indicatorStart;
    [SerializeField] private float m_indicatorEnd;
    [SerializeField] private float m_duration;
    [SerializeField] private RectTransform m_ThresholdBar;
    [SerializeField] private RectTransform m_indicator;
    [SerializeField] private RectTransform m_Container;
    private bool isPlaying = false;

    /// <summary>
    /// Left and right x limits of the indicator's travel in anchored units.
    /// </summary>
    private float barStart = 28;
    private float barEnd = 341;

    /// <summary>
    /// Not reset by NewStart, so a new round resumes the swing where the last one stopped.
    /// </summary>
    private float cursorAngle = 0;
    private float cursor = 0;


    private bool threshVisible = true;
    private static MinigameUI s_instance;
    public static MinigameUI Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = Instantiate(Resources.Load<MinigameUI>("UI/MinigameUI"));
            }

            return s_instance;
        }
    }

    public void NewStart()
    {
        this.gameObject.SetActive(true);
        isPlaying = true;
        m_Threshold = m_defThreshold;

        m_indicator.anchoredPosition = new Vector2(barStart, 28.785f);
        AudioManager.Instance.PlayWhileMinigame();
        Recalibrate();


    }
    private void Update()
    {
        if (isPlaying == true)
        {
            // Adds 60 degrees per second, i.e. 1 degree per frame at 60 fps, so one full
            // left-right-left swing takes 360/60 = 6 seconds.
            cursorAngle += 1f * Mathf.Deg2Rad * Time.deltaTime * 60f;

            cursor = Mathf.Sin(cursorAngle);
            Vector2 pos = m_indicator.anchoredPosition;
            float center = (barEnd - barStart) / 2;
            // center is (341-28)/2 = 156.5, so a sine of -1 gives x 28, 0 gives 184.5 and +1 gives
            // 341.
            pos.x = Mathf.Clamp(barStart + center + (center * cursor), barStart, barEnd);

            m_indicator.anchoredPosition = pos;
            PlayerManager.Instance.Repair.AddRepair(.35f * Time.deltaTime);
            if (Input.GetButtonDown("Interact"))
            {
                // Check if the indicator is within the threshold
                float sliderPosition = m_indicator.anchoredPosition.x;
                
                // While the zone is hidden after a hit, presses score nothing, which blocks rapid
                // repeat scoring.
                if (threshVisible == true)
                {
                    // Clamp leaves the value unchanged only when it already lies in [min, max], so
                    // this is an inclusive range test.
                    if (sliderPosition == Mathf.Clamp(sliderPosition, m_minimumThreshold, m_maximumThreshold))
                    {
                        AudioManager.Instance.PlayMinigameTrigger();
                        PlayerManager.Instance.Repair.AddRepair(1.5f);
                        threshVisible = false;
                        Invoke("ShowThreshold", 0.25f);
                        // Zone width shrinks geometrically: 135, then 101.25, then about 75.94.
                        m_Threshold *= 0.75f;
                        Recalibrate();
                        Pulse();
                    }
                }


            }


            m_ThresholdBar.gameObject.SetActive(threshVisible);

            // Clearing isPlaying stops this check, so EndMiniGame is scheduled only once per
            // round.
            if (PlayerManager.Instance.Repair.GetRepair() >= 1 || Input.GetButtonDown("Drop"))
            {
                isPlaying = false;
                m_ThresholdBar.gameObject.SetActive(false);
                Invoke("EndMiniGame", 0.5f);

            }
            
        }




        // Eases the container 10% of the way toward 1.5 scale each frame, so the 1.25x jump from
        // Pulse settles back; it runs even when no round is playing.
        Vector3 targetUIScale = new Vector3(1.5f, 1.5f, 1.5f);
        m_Container.localScale = Vector3.Lerp(m_Container.localScale, targetUIScale, 0.1f);

    }



   


    /// <summary>
    /// With width 135, the zone's left edge is drawn from 58 to 196, so the right edge lands at
    /// most at 331, inside the bar.
    /// </summary>
    private void Recalibrate()
    {
        m_minimumThreshold = Random.Range(barStart + 30, barEnd - m_Threshold - 10);
        m_maximumThreshold = m_minimumThreshold + m_Threshold;


        m_ThresholdBar.anchoredPosition = new Vector2(m_minimumThreshold, 0);
        m_ThresholdBar.sizeDelta = new Vector2(m_Threshold, 29);

    }

    public void StartMinigame()
    {
        this.gameObject.SetActive(true);
        StartCoroutine(MinigameCoroutine());
        //Threshold initialize
        m_minimumThreshold = Random.Range(55, -145);
        m_maximumThreshold = m_minimumThreshold + m_Threshold;
        m_ThresholdBar.localPosition = new Vector2(77+m_minimumThreshold, 0);
        m_ThresholdBar.sizeDelta = new Vector2(m_Threshold, 29);
    }

    /// <summary>
    /// Moves the indicator from m_indicatorStart to m_indicatorEnd over m_duration seconds. The
    /// first Interact press ends the sweep and scores only inside the zone. The zone shrinks by a
    /// quarter whether or not anything was hit.
    /// </summary>
    private IEnumerator MinigameCoroutine()
    {
        float progress = 0;

        while (progress < 1)
        {
            m_indicator.localPosition = new Vector3(Mathf.Lerp(m_indicatorStart, m_indicatorEnd, progress), m_indicator.localPosition.y);

            if (Input.GetButtonDown("Interact"))
            {
                if (m_indicator.localPosition.x >= m_minimumThreshold && m_indicator.localPosition.x <= m_maximumThreshold)
                {
                    AudioManager.Instance.PlayMinigameTrigger();
                    PlayerManager.Instance.Repair.AddRepair(1);
                }

                break;
            }

            yield return null;
            progress += Time.deltaTime / m_duration;
        }

        m_Threshold *= 0.75f;
    }

    /// <summary>
    /// Reached after the 0.5 s Invoke from Update or directly from Interupt; it tells the repair
    /// system the session ended and stops the minigame audio.
    /// </summary>
    public void EndMiniGame()
    {

        this.gameObject.SetActive(false);
        isPlaying = false;
        PlayerManager.Instance.Repair.EndRepair();
        AudioManager.Instance.StopWhileMinigame();

    }

    void ShowThreshold()
    {
        threshVisible = true;
    }

    //Scale Functions
    void Pulse()
    {
        m_Container.localScale *= 1.25f;
    }

    /// <summary>
    /// Clearing the static reference makes the next Instance access load a fresh copy instead of
    /// returning a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    /// <summary>
    /// Ends at once, skipping the 0.5 s delay used on normal completion, and stops any running
    /// sweep coroutine.
    /// </summary>
    public void Interupt()
    {
        StopAllCoroutines();
        EndMiniGame();
    }
        
}
