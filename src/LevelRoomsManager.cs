/*
 * Holds the level's rooms, set in the inspector, and finds the one the player is in.
 */
using UnityEngine;

public class LevelRoomsManager : MonoBehaviour
{
    [SerializeField] RoomManager[] m_rooms;
    public static LevelRoomsManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Returns the first room, in array order, that reports the player inside, or null when none
    /// does.
    /// </summary>
    public RoomManager GetRoomPlayer()
    {
        for(int i = 0; i < m_rooms.Length; i++)
        {
            if (m_rooms[i].IsPlayerInside())
            {
                return m_rooms[i];
            }
        }
        return null;
    }

    public RoomManager[] GetAllRooms()
    {
        return m_rooms;
    }
}
