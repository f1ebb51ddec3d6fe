/*
 * Plays the game's music and sound effects from one persistent object. Instance loads the prefab
 * from Resources on first use. Awake removes any later copy, starts the main music and keeps the
 * surviving object across scene loads. Music starts and stops through FadeTo coroutines that ramp
 * a source's volume over half a second, and m_lastFades lets a newer fade on a source cut short an
 * older one. Effects call Play on sources set in the inspector, and the footstep and object-move
 * sounds each pick one source at random.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    static AudioManager s_instance;
    [SerializeField] private AudioSource m_bgm;
    [SerializeField] private AudioSource m_evilbgm;
    [SerializeField] private AudioSource m_suspensebgm;
    /// <summary>
    /// Seconds each music fade takes, whatever its start and target volumes.
    /// </summary>
    const float FADE_DURATION = 0.5f;
    // The latest fade started on each source; an older fade on it stops where it is.
    private readonly Dictionary<AudioSource, int> m_lastFades = new Dictionary<AudioSource, int>();
    // sfx
    [SerializeField] private AudioSource[] m_footsteps;
    [SerializeField] private AudioSource m_minigameTrigger;
    [SerializeField] private AudioSource m_toolGrab;
    [SerializeField] private AudioSource m_toolDrop;
    [SerializeField] private AudioSource m_jobComplete;
    [SerializeField] private AudioSource m_repairComplete;
    [SerializeField] private AudioSource m_blackout;
    [SerializeField] private AudioSource m_monsterGrowl;
    [SerializeField] private AudioSource m_onMinigame;
    [SerializeField] private AudioSource m_onHitPliers;
    [SerializeField] private AudioSource m_onHitHammer;
    [SerializeField] private AudioSource m_onHitWrench;
    [SerializeField] private AudioSource m_onMenuClick;
    [SerializeField] private AudioSource m_jobAccept;
    [SerializeField] private AudioSource m_roomStart;
    [SerializeField] private AudioSource[] m_objectMove;
    [SerializeField] private AudioSource m_flickLight;
    /// <summary>
    /// On first use with no registered instance, this instantiates the prefab at
    /// "Manager/AudioManager". Awake runs inside Instantiate, so the new copy has already set
    /// s_instance by the time the getter assigns it.
    /// </summary>
    public static AudioManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = Instantiate(Resources.Load<AudioManager>("Manager/AudioManager"));
            }
            return s_instance;
        }
    }
    private void Awake() {
        // A scene copy woken after the persistent one exists goes, so only one manager plays.
        if (s_instance != null && s_instance != this)
        {
            Destroy(gameObject);
            return;
        }
        PlayBGM();
        s_instance = this;
        // Keeps the manager and its playing sources alive when scenes change, so music carries
        // over between them.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Fades m_bgm from silence up to 0.2. Because the fade starts at 0 it calls Play, so each call
    /// restarts the clip, and it supersedes any fade still running on m_bgm.
    /// </summary>
    public void PlayBGM()
    {
        StartCoroutine(FadeTo(0, 0.2f, m_bgm));
    }
    /// <summary>
    /// Stops m_bgm at once, with no fade.
    /// </summary>
    public void StopBGM()
    {
        m_bgm.Stop();
    }
    /// <summary>
    /// Evil and suspense music fade in to 0.4 and fade out from 0.4, and each fade-out ends with
    /// Stop.
    /// </summary>
    public void PlayEvilBGM()
    {
        StartCoroutine(FadeTo(0, 0.4f, m_evilbgm));
    }
    public void StopEvilBGM()
    {
        StartCoroutine(FadeTo(0.4f, 0, m_evilbgm));
    }
    public void PlaySuspenseBGM()
    {
        StartCoroutine(FadeTo(0, 0.4f, m_suspensebgm));
    }
    public void StopSuspenseBGM()
    {
        StartCoroutine(FadeTo(0.4f, 0, m_suspensebgm));
    }

    public void PlayFootstep()
    {
        PlayRandom(m_footsteps);
    }
    public void PlayMinigameTrigger()
    {
        // Plays the hit sound for the tool the current repair goal needs.
        OnHitMiniGame(RepairManager.Instance.GetCurrentGoal().GetEquipmentNeeded());
    }
    public void PlayToolGrab()
    {
        m_toolGrab.Play();
    }
    public void PlayToolDrop()
    {
        m_toolDrop.Play();
    }
    public void PlayJobComplete()
    {
        m_jobComplete.Play();
    }
    public void PlayRepairComplete()
    {
        m_repairComplete.Play();
    }
    public void PlayBlackout()
    {
        m_blackout.Play();
    }
    public void PlayMonsterGrowl()
    {
        m_monsterGrowl.Play();
    }
    public void PlayWhileMinigame()
    {
        m_onMinigame.Play();
    }
    public void StopWhileMinigame()
    {
        m_onMinigame.Stop();
    }
    /// <summary>
    /// Plays one of three tool hit sounds. Any other EquipmentType value plays nothing.
    /// </summary>
    public void OnHitMiniGame(EquipmentType p_type)
    {
        switch (p_type)
        {
            case EquipmentType.Hammer:
                m_onHitHammer.Play();
                break;
            case EquipmentType.Pliers:
                m_onHitPliers.Play();
                break;
            case EquipmentType.Wrench:
                m_onHitWrench.Play();
                break;
        }
    }
    public void PlayMenuClick()
    {
        m_onMenuClick.Play();
    }
    public void PlayJobAccept()
    {
        m_jobAccept.Play();
    }
    public void PlayRoomStart()
    {
        m_roomStart.Play();
    }
    public void PlayObjectMove()
    {
        PlayRandom(m_objectMove);
    }
    public void PlayFlickerLight()
    {
        m_flickLight.Play();
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the index runs from 0 to Length - 1, and
    /// the array needs at least one source.
    /// </summary>
    public void PlayRandom(AudioSource[] p_sources)
    {
        p_sources[Random.Range(0, p_sources.Length)].Play();
    }

    IEnumerator FadeTo(float p_start, float p_target, AudioSource p_source)
    {
        // A fade that starts from silence starts playback first. A fade to silence stops the
        // source afterwards, so the next fade-in starts the clip from the beginning.
        // A fade that a later one on the same source has replaced ends at once and sets nothing more.
        int fade = m_lastFades[p_source] = m_lastFades.TryGetValue(p_source, out int last) ? last + 1 : 1;
        if (p_start == 0)
        {
            p_source.Play();
        }
        // Progress rises by frame time over FADE_DURATION. At 60 frames per second that is about
        // 0.033 a frame, so a fade lasts about 30 frames, and the loop exits before progress
        // reaches 1.
        for (float progress = 0; progress < 1; progress += Time.deltaTime / FADE_DURATION)
        {
            p_source.volume = Mathf.Lerp(p_start, p_target, progress);
            yield return null;
            // Each fade on a source takes the next id (1, then 2, and so on). Once fade 2 starts,
            // fade 1 sees the mismatch here after its next frame and quits.
            if (m_lastFades[p_source] != fade)
            {
                yield break;
            }
        }
        // Lands exactly on the target, since the last loop step stops short of it.
        p_source.volume = p_target;
        if (p_target == 0)
        {
            p_source.Stop();
        }
    }
}
