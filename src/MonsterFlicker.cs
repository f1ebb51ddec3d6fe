/*
 * On each tick, flickers the lights in the player's current room and shows or hides the monster
 * object according to m_setActive.
 */
using UnityEngine;

public class MonsterFlicker : MonsterTimer
{
    [SerializeField] GameObject m_monster;
    [SerializeField] bool m_setActive;
    public override void Trigger()
    {
        base.Trigger();
        LevelRoomsManager.Instance.GetRoomPlayer().FlickerLights();
        m_monster.SetActive(m_setActive);
    }
}
