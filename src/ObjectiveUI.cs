/*
 * Shows the current objective, strikes finished ones into a list, and nudges the panel sideways to
 * draw attention. RepairManager calls SetObjective and Bump, and Update eases the offset back each
 * frame.
 */
using UnityEngine;
using TMPro;

public class ObjectiveUI : MonoBehaviour
{
    static ObjectiveUI s_instance;
    public static ObjectiveUI Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = Instantiate(Resources.Load<ObjectiveUI>("UI/ObjectiveUI"));
            }
            return s_instance;
        }
    }
    [SerializeField] private TextMeshProUGUI m_objectiveText;
    public TextMeshProUGUI doneText;
    [SerializeField] RectTransform m_objTransform;
    Vector2 defPos;
    float bumpX = 0;

    private void Start()
    {
        // Records the layout position first, so the bump offset is added on top of it.
        defPos = m_objTransform.anchoredPosition;
        Bump();
    }

    private void Update()
    {
        Vector2 defPosCopy = defPos;
        defPosCopy.x += bumpX;
        m_objTransform.anchoredPosition = defPosCopy;
        // Moves 5% of the remaining offset back each frame, so a bump of 20 is about 9.8 after 14
        // frames; the rate depends on the frame rate.
        bumpX = Mathf.Lerp(bumpX, 0, 0.05f);
    }

    public void SetObjective(string p_objective)
    {
        // The old objective text is appended with a strikethrough, so the first call also strikes
        // whatever the label held before.
        doneText.text += "<s>"+ m_objectiveText.text + "</s>\n";
        m_objectiveText.SetText(p_objective);
    }

    public void Bump()
    {
        bumpX = 20;
    }
}
