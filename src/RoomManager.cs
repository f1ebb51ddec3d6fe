/*
 * Coordinates one room. The player entering its 2D trigger fades the lights to full and marks the
 * room occupied, and leaving fades them to zero. Flicker and object-move requests are passed to
 * the room's controllers, and the nearby-room list is exposed to other code. Each coroutine handle
 * is stopped before a new one starts.
 */
using UnityEngine;

public class RoomManager : MonoBehaviour
{
    [SerializeField] private RoomLightController m_roomLightController;
    [SerializeField] private RoomObjectsController m_roomObjectsController;
    [SerializeField] private RoomManager[] m_nearbyRooms;

    private Coroutine m_fadeCoroutine = null;
    private Coroutine m_flickerCoroutine = null;

    private bool m_playerInside = false;
    public bool IsPlayerInside() => m_playerInside;
    public RoomManager[] GetNearbyRooms() => m_nearbyRooms;

    public void FlickerLights()
    {
        // Stopping the previous flicker keeps two flickers from toggling the same lights out of
        // step.
        if (m_flickerCoroutine != null)
        {
            StopCoroutine(m_flickerCoroutine);
        }

        m_flickerCoroutine = StartCoroutine(m_roomLightController.Flicker());
    }

    public void MoveObject()
    {
        m_roomObjectsController.MoveObject();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // Stops the previous fade so two FadeTo coroutines never fight over intensity; the new
            // fade begins from whatever level the old one reached.
            if (m_fadeCoroutine != null)
            {
                StopCoroutine(m_fadeCoroutine);
            }

            m_fadeCoroutine = StartCoroutine(m_roomLightController.FadeTo(1f));
            m_playerInside = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if (m_fadeCoroutine != null)
            {
                StopCoroutine(m_fadeCoroutine);
            }

            m_fadeCoroutine = StartCoroutine(m_roomLightController.FadeTo(0f));
            m_playerInside = false;
        }
    }
}
