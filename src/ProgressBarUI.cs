/*
 * Eases a bar's width toward a size taken from progress, and eases a pulse scale back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarUI : MonoBehaviour {
    [SerializeField]
    private RectTransform m_progressBar;
    [SerializeField]
    private float m_minimumSize;
    [SerializeField]
    private float m_maximumSize;

    float currentSize;
    float target;


    float myScale = 1;

    public void SetActive ( bool p_active ) {
        gameObject.SetActive( p_active );
    }

    public void SetProgress ( float p_progress ) {
        // Mathf.Lerp clamps progress to 0–1, so with a minimum of 10 and a maximum of 110, 0.5
        // gives 60 and 1.5 gives 110.
        target = Mathf.Lerp( m_minimumSize , m_maximumSize , p_progress );
    }
    private void Update ( ) {
        currentSize = Mathf.Lerp( currentSize , target , 0.1f );
        m_progressBar.sizeDelta = new Vector2( currentSize , m_progressBar.sizeDelta.y );


        myScale = Mathf.Lerp( myScale , 1 , 0.15f );
        this.transform.localScale = new Vector2 ( myScale , myScale);

    }

    public void GoPulse ( ) {
        // Update then removes 15% of the gap to 1 each frame.
        myScale =  1.10f;
    }
}
