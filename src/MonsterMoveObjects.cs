/*
 * On each tick, calls Move on every configured room object; a null array does nothing.
 */
using UnityEngine;

public class MonsterMoveObjects : MonsterTimer
{
    [SerializeField] RoomObject[] m_toMove;
    public override void Trigger()
    {
        base.Trigger();
        if (m_toMove != null)
        {
            foreach (RoomObject roomObject in m_toMove)
            {
                roomObject.Move();
            }
        }
    }
}
