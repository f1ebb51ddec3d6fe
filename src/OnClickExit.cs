/*
 * Quits the application when Exit is called.
 */
using UnityEngine;

public class OnClickExit : MonoBehaviour
{
    public void Exit()
    {
        Application.Quit();
    }
}
