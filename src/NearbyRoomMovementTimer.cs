/*
 * On ticks that pass the chance roll, picks one random room and moves an object in it, unless the
 * player is in that room.
 */
using UnityEngine;

public class NearbyRoomMovementTimer : MonsterTimer
{
    public override void Trigger()
    {
        base.Trigger();
        if (!WillTrigger())
        {
            return;
        }
        RoomManager player = LevelRoomsManager.Instance.GetRoomPlayer();
        RoomManager[] toTriggerMove = LevelRoomsManager.Instance.GetAllRooms();
        int randomIndex = Random.Range(0, toTriggerMove.Length);
        // A pick that lands on the player's room does nothing this tick; there is no second pick.
        if (toTriggerMove[randomIndex] != player)
        {
            toTriggerMove[randomIndex].MoveObject();
        }
    } 
}
