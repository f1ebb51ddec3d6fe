/*
 * A repairable object that accumulates repair time and shows progress on its bar. On completion it
 * reports to RepairManager, swaps to its fixed sprite and plays a sound. Crossing the halfway
 * point fires MonsterManager's half events once.
 */
using UnityEngine;

public class RepairObject : MonoBehaviour
{
    [SerializeField] string m_goalName;
    [SerializeField] private EquipmentType m_equipmentNeeded;
    [SerializeField] ProgressBarUI m_progressBar;
    [SerializeField] private float m_timeToRepair;
    [SerializeField] SpriteRenderer m_spriteRenderer;
    [SerializeField] Sprite m_fixedSprite;
    [SerializeField] GameObject m_toolIcon;
    /// <summary>
    /// Seconds of repair left. It starts at m_timeToRepair and is kept when a repair is
    /// interrupted.
    /// </summary>
    private float m_remainingTime;
    private bool m_isRepaired;
    private bool m_passHalf = false;
    public float m_progress;

    public bool IsRepaired()
    {
        return m_isRepaired;
    }
    public EquipmentType GetEquipmentNeeded()
    {
        return m_equipmentNeeded;
    }

    public string GetGoalName()
    {
        return m_goalName;
    }

    private void Awake()
    {
        m_remainingTime = m_timeToRepair;
        m_progressBar.SetActive(false);
    }

    /// <summary>
    /// Subtracts p_timeProgress seconds and returns the fraction done: with m_timeToRepair at 4, a
    /// call of 1 leaves 3 and returns 0.25. Once repaired, calls change nothing and return the last
    /// value, which can exceed 1, such as 1.125 when the last step left -0.5.
    /// </summary>
    public float Repair(float p_timeProgress)
    {
        if (!m_isRepaired)
        {
            if (m_toolIcon != null)
            {
                m_toolIcon.SetActive(false);
            }
            m_remainingTime -= p_timeProgress;
            m_progressBar.SetActive(true);
            if (m_remainingTime <= 0)
            {
                m_isRepaired = true;
                m_progressBar.SetActive(false);
                // The manager advances its goal here, before the halfway check below, so a single
                // step that crosses both halfway and completion fires the half event with the next
                // goal's index.
                RepairManager.Instance.Repair(this);
                if (m_fixedSprite != null)
                {
                    m_spriteRenderer.sprite = m_fixedSprite;
                }
                AudioManager.Instance.PlayRepairComplete();
            }
            else
            {
                m_progressBar.SetProgress(1 - m_remainingTime / m_timeToRepair);
            }

            // m_passHalf makes this fire once per object, and the test is strictly above 0.5.
            if (!m_passHalf && 1 - m_remainingTime / m_timeToRepair > 0.5f)
            {
                MonsterManager.Instance.TriggerOnHalf();
                m_passHalf = true;
            }
        }
        return 1 - m_remainingTime / m_timeToRepair;
    }

    public void ShowToolIcon()
    {
        if (m_toolIcon != null)
        {
            m_toolIcon.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the bar but keeps the repair time already done, and shows the tool icon again only
    /// while this object is still the current goal.
    /// </summary>
    public void Interupt()
    {
        m_progressBar.SetActive(false);
        if (RepairManager.Instance.GetCurrentGoal() == this)
        {
            ShowToolIcon();
        }
    }

    public float GetProgress()
    {
        return 1 - m_remainingTime / m_timeToRepair;
    }

    public void HitRepair()
    {
        m_progressBar.GoPulse();
    }
}
