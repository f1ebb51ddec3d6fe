/*
 * When any collider enters this trigger and more than three repair goals are counted, stops the
 * evil music and plays a growl.
 */
using UnityEngine;

public class TriggerSounds : MonoBehaviour
{
        private void OnTriggerEnter2D(Collider2D collision)
        {

            if (RepairManager.Instance.GetCurrentGoalCount() > 3)
            {
                AudioManager.Instance.StopEvilBGM();
                AudioManager.Instance.PlayMonsterGrowl();
            }



        }
}
