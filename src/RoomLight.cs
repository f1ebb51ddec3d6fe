/*
 * Exposes a serialized 2D light and its intensity, 2 by default, as read-only values for other
 * code.
 */
using UnityEngine;

public class RoomLight : MonoBehaviour {
    [SerializeField]
    private UnityEngine.Experimental.Rendering.Universal.Light2D m_light;

    public UnityEngine.Experimental.Rendering.Universal.Light2D Light { get { return m_light; } }

    [SerializeField]
    private float m_intensity = 2;
    public float Intensity { get { return m_intensity; } }
}
