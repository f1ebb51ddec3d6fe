/*
 * Passes move requests to every prop in the room and drop requests to one prop chosen at random.
 */
using UnityEngine;

public class RoomObjectsController : MonoBehaviour
{
    [SerializeField] private RoomObject[] m_roomObjects;

    public void MoveObject()
    {
        foreach (RoomObject roomObject in m_roomObjects)
        {
            roomObject.Move();
        }
    }

    public void DropObject()
    {
        if (m_roomObjects.Length > 0)
        {
            // The integer Random.Range excludes its upper bound, so the index is always valid.
            m_roomObjects[UnityEngine.Random.Range(0, m_roomObjects.Length)].Drop();
        }
    }
}
