/*
 * Declares a component whose Start and Update do nothing.
 */
using UnityEngine;

public class MonsterChangeOtherRooms : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
