/*
 * Names the equipment kinds; None is the first value and so the default.
 */
using UnityEngine;

public enum EquipmentType
{
    None,
    Hammer,
    Wrench,
    Pliers,
}
