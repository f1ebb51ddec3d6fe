/*
 * Registers the player singleton and its components, and starts the level's music and start sound.
 * Each frame it copies the blackout flag onto the blackout light, and it returns to scene 0 on
 * Escape.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerManager : MonoBehaviour
{
    public static PlayerManager Instance;
    public PlayerMovement Movement;
    public PlayerRepair Repair;
    public GameObject BlackoutLight;

    private void Awake()
    {
        Instance = this;
        AudioManager.Instance.PlayBGM();
        AudioManager.Instance.PlayRoomStart();
    }

    private void Update() 
    {
        BlackoutLight.SetActive(MonsterManager.Instance.IsBlackout);
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene(0);
        }
    }
}
