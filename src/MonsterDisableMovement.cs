/*
 * Stops the player once its timer fires.
 */
using UnityEngine;

public class MonsterDisableMovement : MonsterTimer
{
    bool m_disableMovement = false;
    public override void Trigger()
    {
        base.Trigger();
        PlayerManager.Instance.Movement.CanMove = false;
        m_disableMovement = true;
    }
    /// <summary>
    /// Reapplies the lock every frame, so anything that sets CanMove back to true is undone on the
    /// next Update.
    /// </summary>
    private void Update() {
        if(m_disableMovement)
        {
            PlayerManager.Instance.Movement.CanMove = false;
        }
    }
}
