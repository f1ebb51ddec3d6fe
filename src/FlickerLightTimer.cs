/*
 * On each timer tick, flickers the lights in the player's room, skipping only when the chance roll
 * fails while the current goal index is 4.
 */
using UnityEngine;

public class FlickerLightTimer : MonsterTimer
{
    public override void Trigger()
    {
        base.Trigger();
        if (!WillTrigger() && RepairManager.Instance.GetCurrentGoalCount() == 4)
        {
            return;
        }
        LevelRoomsManager.Instance.GetRoomPlayer().FlickerLights();
    }
}
