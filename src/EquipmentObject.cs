/*
 * A pickable tool in the world: picking it up hides its object, and dropping it shows the object
 * again at the given 2D position.
 */
using UnityEngine;

public class EquipmentObject : MonoBehaviour
{
    [SerializeField] private EquipmentType m_equipment;

    public EquipmentType GetEquipmentType()
    {
        return m_equipment;
    }
    public void PickUp()
    {
        gameObject.SetActive(false);
    }
    public void Drop(Vector2 p_worldPos)
    {
        gameObject.SetActive(true);
        transform.position = p_worldPos;
    }
}
