/*
 * A room prop that can be moved once to a preset position, playing a sound and optionally changing
 * its sprite sorting order; Drop only records a flag.
 */
using UnityEngine;

public class RoomObject : MonoBehaviour
{
    [SerializeField] private Transform m_movePosition;
    /// <summary>
    /// -1 means keep the sprite's current sorting order when moved.
    /// </summary>
    [SerializeField] private int m_newLayer = -1;

    private bool m_hasDropped = false;
    private bool m_hasMoved = false;

    public void Move()
    {
        // m_hasMoved makes Move one-shot; later calls do nothing, as do calls with no target set.
        if (m_movePosition != null && !m_hasMoved)
        {
            AudioManager.Instance.PlayObjectMove();

            m_hasMoved = true;
            transform.position = m_movePosition.position;

            if (m_newLayer != -1)
            {
                this.GetComponent<SpriteRenderer>().sortingOrder = m_newLayer;
            }
        }
    }

    public void Drop()
    {
        m_hasDropped = true;
    }
}
