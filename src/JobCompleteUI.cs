/*
 * A completion screen, created on first use, that plays the job-complete sound, then after six
 * seconds records progress and returns to scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class JobCompleteUI : MonoBehaviour
{
    static JobCompleteUI s_instance;
    public static JobCompleteUI Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = Instantiate(Resources.Load<JobCompleteUI>("UI/JobCompleteUI"));
            }
            return s_instance;
        }
    }

    public void Open()
    {
        gameObject.SetActive(true);
        Invoke("MainMenu", 6);
        AudioManager.Instance.PlayJobComplete();
    }

    void MainMenu()
    {
        // On the last scene in build settings nothing happens. Otherwise the saved level becomes
        // the larger of its old value and buildIndex - 1: finishing scene 2 stores 1, which
        // unlocks the second offer in LevelSelect.
        if (SceneManager.GetActiveScene().buildIndex < SceneManager.sceneCountInBuildSettings - 1)
        {
            PlayerPrefs.SetInt("Level", Mathf.Max(SceneManager.GetActiveScene().buildIndex - 1, PlayerPrefs.GetInt("Level")));
            SceneManager.LoadScene(1);
        }
    }
}
