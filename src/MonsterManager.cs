/*
 * Holds per-goal monster events and fires them as repairs progress. The completion and halfway
 * points look up arrays by goal index, and missing or null entries are skipped.
 */
using UnityEngine;

public class MonsterManager : MonoBehaviour
{
    public static MonsterManager Instance;
    [SerializeField] private MonsterTimer[] m_monsterTimers;
    [SerializeField] private MonsterTimer[] m_onComplete;
    [SerializeField] private MonsterTimer[] m_onHalfComplete;
    public bool IsBlackout;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// p_progress counts the goals passed, so entry p_progress - 1 matches the goal just finished:
    /// after the first repair p_progress is 1 and entry 0 runs. The length check comes first so an
    /// out-of-range entry is never read. The monster timer entry starts repeating rather than
    /// firing once.
    /// </summary>
    public void TriggerOnComplete(int p_progress)
    {
        if (p_progress <= m_onComplete.Length && m_onComplete[p_progress - 1] != null)
        {
            m_onComplete[p_progress - 1].Trigger();
        }

        if (p_progress <= m_monsterTimers.Length && m_monsterTimers[p_progress - 1] != null)
        {
            m_monsterTimers[p_progress - 1].Timer();
        }
    }

    public void TriggerOnHalf()
    {
        // Called during a repair, before the goal advances, so the zero-based current index picks
        // the entry for the goal in progress.
        int targetProgress = RepairManager.Instance.GetCurrentGoalCount();
        if (targetProgress < m_onHalfComplete.Length && m_onHalfComplete[targetProgress] != null)
        {
            m_onHalfComplete[targetProgress].Trigger();
        }
    }
}
