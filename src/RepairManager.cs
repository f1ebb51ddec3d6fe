/*
 * Keeps the level's ordered list of repair goals and the index of the current one. Awake shows
 * goal 0. Each completed repair or monster skip advances the index and updates the objective text
 * and tool icon, and passing the last goal opens the job complete screen. Completions also fire
 * the monster events for the new index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RepairManager : MonoBehaviour
{
    public static RepairManager Instance;
    [SerializeField] RepairObject[] m_repairObjects;
    private int m_repairTotal, m_repairRemaining;
    private int m_numberCompleted;
    private int m_currentGoal;

    public int GetNumberCompleted()
    {
        return m_numberCompleted;
    }

    public RepairObject GetCurrentGoal()
    {
        return m_repairObjects[m_currentGoal];
    }
    public int GetCurrentGoalCount()
    {
        return m_currentGoal;
    }

    private void Awake()
    {
        Instance = this;
        m_repairTotal = m_repairObjects.Length;
        m_repairRemaining = m_repairObjects.Length;
        ObjectiveUI.Instance.SetObjective(m_repairObjects[m_currentGoal].GetGoalName());
        m_repairObjects[m_currentGoal].ShowToolIcon();
    }

    public void Repair(RepairObject p_repair)
    {
        // Any listed object counts, not only the current goal, and the index advances by one
        // either way. ProceedNextGoal runs before the monster events, so they receive the new
        // index: the first repair passes 1.
        for (int i = 0; i < m_repairObjects.Length; i++)
        {
            if (m_repairObjects[i] == p_repair)
            {
                m_repairRemaining--;
                m_numberCompleted++;
                ProceedNextGoal();
                MonsterManager.Instance.TriggerOnComplete(m_currentGoal);
                return;
            }
        }
    }

    public void ProceedNextGoal()
    {
        // Also called directly to skip a goal without counting it. Past the last goal the index
        // equals Length, and the objective is not updated.
        m_currentGoal++;
        if (m_currentGoal < m_repairObjects.Length)
        {
            ObjectiveUI.Instance.SetObjective(m_repairObjects[m_currentGoal].GetGoalName());
            ObjectiveUI.Instance.Bump();
            m_repairObjects[m_currentGoal].ShowToolIcon();
        }
        else
        {
            if (SceneManager.GetActiveScene().buildIndex < SceneManager.sceneCountInBuildSettings)
            {
                JobCompleteUI.Instance.Open();
            }
        }
    }
}
