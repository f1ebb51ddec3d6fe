/*
 * A monster timer event set up by three inspector flags. It sets or clears the blackout state, and
 * it can also skip the current repair goal and release the monster along with its music.
 */
using UnityEngine;

public class MonsterBlackout : MonsterTimer
{
    [SerializeField] private bool m_setBlackout;
    [SerializeField] private bool m_moveGoal;
    [SerializeField] private bool m_enableMonster;
    [SerializeField] private GameObject m_monster;
    public override void Trigger()
    {
        base.Trigger();
        // PlayerManager reads this flag every frame to show or hide its blackout light. Clearing
        // the flag plays the evil music instead of the blackout sound.
        MonsterManager.Instance.IsBlackout = m_setBlackout;
        if (!m_setBlackout)
        {
            AudioManager.Instance.PlayEvilBGM();
        }
        else
        {
            AudioManager.Instance.PlayBlackout();
        }

        if (m_moveGoal)
        {
            // Skipping moves to the next goal without counting a repair.
            AudioManager.Instance.StopBGM();
            PlayerManager.Instance.Repair.Interupt();
            RepairManager.Instance.ProceedNextGoal();
        }

        if(m_enableMonster)
        {
            HoldToRunUI.Instance.Open();
            AudioManager.Instance.PlaySuspenseBGM();
            AudioManager.Instance.StopBGM();
            m_monster.SetActive(true);
        }
    }
}
