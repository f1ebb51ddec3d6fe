/*
 * Controls one room's lights. Flicker turns every light object off for 0.3 s with a sound and then
 * back on. FadeTo moves each light's intensity over 0.5 s toward its own base Intensity times a
 * factor. Update enables or disables every Light component each frame according to the blackout
 * flag. The coroutines are started by the caller, which owns stopping them.
 */
using UnityEngine;
using System.Collections;

public class RoomLightController : MonoBehaviour
{
    const float FADE_DURATION = 0.5f;
    const float FLICKER_DURATION = 0.3f;
    [SerializeField] private RoomLight[] m_lights;

    public IEnumerator Flicker()
    {
        for (int x = 0; x < m_lights.Length; x++)
        {
            m_lights[x].gameObject.SetActive(false);
        }

        AudioManager.Instance.PlayFlickerLight();
        yield return new WaitForSeconds(FLICKER_DURATION);

        for (int x = 0; x < m_lights.Length; x++)
        {
            m_lights[x].gameObject.SetActive(true);
        }
    }

    public IEnumerator FadeTo(float p_target)
    {
        float[] starts = new float[m_lights.Length];
        float[] targets = new float[m_lights.Length];

        for (int x = 0; x < m_lights.Length; x++)
        {
            // Starts from the live intensity, so a fade that replaces an interrupted one continues
            // smoothly from where the lights were.
            starts[x] = m_lights[x].Light.intensity;
            // Targets are per light: a base Intensity of 2 with p_target 0.5 fades that light to
            // 1.
            targets[x] = m_lights[x].Intensity * p_target;
        }

        for (float progress = 0; progress < 1; progress += Time.deltaTime / FADE_DURATION)
        {
            for (int x = 0; x < m_lights.Length; x++)
            {
                m_lights[x].Light.intensity = Mathf.Lerp(starts[x], targets[x], progress);
            }

            yield return null;
        }

        // The loop exits before progress reaches exactly 1, so this snaps each light to its
        // precise target.
        for (int x = 0; x < m_lights.Length; x++)
        {
            m_lights[x].Light.intensity = targets[x];
        }
    }

    void Update()
    {
        // Applied every frame, so a blackout keeps lights disabled regardless of fades or flickers
        // running at the same time.
        if (MonsterManager.Instance.IsBlackout)
        {
            foreach (RoomLight light in m_lights)
            {
                light.Light.enabled = false;
            }
        }
        else
        {
            foreach (RoomLight light in m_lights)
            {
                light.Light.enabled = true;
            }
        }
    }
}
