/*
 * A prompt created on first use from the Resources prefab "UI/HoldToRunUI"; Open makes it visible.
 */
using UnityEngine;

public class HoldToRunUI : MonoBehaviour
{
    static HoldToRunUI s_instance;
    public static HoldToRunUI Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = Instantiate(Resources.Load<HoldToRunUI>("UI/HoldToRunUI"));
            }
            return s_instance;
        }
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }
}
