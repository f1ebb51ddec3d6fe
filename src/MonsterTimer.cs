/*
 * Base class for monster events. Timer schedules Trigger to repeat every m_timer seconds, with the
 * first call after one interval. WillTrigger rolls a random number against m_chance, and a chance
 * of 0 never passes.
 */
using UnityEngine;

public class MonsterTimer : MonoBehaviour
{
    [SerializeField] protected float m_timer;
    [SerializeField] protected float m_chance;
    public void Timer()
    {
        InvokeRepeating("Trigger", m_timer, m_timer);
    }
    public virtual void Trigger()
    {
    }
    protected bool WillTrigger()
    {
        return Random.Range(0, 1f) < m_chance;
    }
}
