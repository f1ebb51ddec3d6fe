/*
 * A game-over screen, created on first use, that returns to scene 0 two seconds after its Start
 * runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverUI : MonoBehaviour
{
    static GameOverUI s_instance;
    public static GameOverUI Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = Instantiate(Resources.Load<GameOverUI>("UI/GameOverUI"));
            }
            return s_instance;
        }
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Start runs the first time the object is active, so if the prefab is saved inactive, the
    /// countdown begins when Open shows it.
    /// </summary>
    void Start()
    {
        Invoke("MainMenu", 2);
    }

    void MainMenu()
    {
        SceneManager.LoadScene(0);
    }
}
