/*
 * Shows the job offers that saved progress unlocks, displays the description of the chosen offer,
 * and loads that level's scene after a one-second fade.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour
{
    [SerializeField] private GameObject[] m_jobOffers;
    [SerializeField, TextArea] private string[] m_jobDescriptions;
    [SerializeField] private Text m_jobDescription;
    [SerializeField] private Animator m_animator;
    private int m_selectedLevel;

    void Start()
    {
        // PlayerPrefs.GetInt returns 0 when the key was never set, so a fresh save shows offer 0
        // and selects it.
        int unlockedLevel = PlayerPrefs.GetInt("Level");
        for (int i = 0; i < m_jobOffers.Length; i++)
        {
            m_jobOffers[i].SetActive(i <= unlockedLevel);
        }
        SelectLevel(unlockedLevel);
    }

    public void SelectLevel(int level)
    {
        m_selectedLevel = level;
        m_jobDescription.text = m_jobDescriptions[m_selectedLevel];
    }

    public void AcceptLevel()
    {
        m_animator.SetTrigger("FadeOut");
        AudioManager.Instance.PlayJobAccept();
        Invoke("OpenLevel", 1);
    }

    void OpenLevel()
    {
        // Levels start at build index 2, so level 0 loads scene 2. JobCompleteUI reverses this
        // with buildIndex - 1 to unlock the next level.
        SceneManager.LoadScene(2 + m_selectedLevel);
    }
}
