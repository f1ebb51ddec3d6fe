/*
 * Resets saved level progress to 0 and restarts the music whenever it wakes, and loads scenes by
 * build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevel : MonoBehaviour
{
    private void Awake() {
        PlayerPrefs.SetInt("Level", 0);
        AudioManager.Instance.PlayBGM();
    }
    public void LoadByIndex(int sceneIndex)
    {
        SceneManager.LoadScene(sceneIndex);
    }
}
