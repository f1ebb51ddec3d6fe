/*
 * Drives the player's walk animation and facing from the velocity PlayerMovement reports, and
 * plays the footstep dust and sound.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour
{
    [SerializeField] Animator m_animator;
    [SerializeField] SpriteRenderer m_spriteRenderer;
    [SerializeField] LayerMask wallLayer;
    [SerializeField] ParticleSystem stepSystem;

    private void Update()
    {
        Vector2 velocity = PlayerManager.Instance.Movement.Velocity;
        if (velocity != Vector2.zero)
        {
            // Probes a circle of radius 0.3 one unit ahead along the movement direction. When the
            // circle hits the wall layer, Moving keeps its previous value.
            if (!Physics2D.OverlapCircle((Vector2)transform.position + velocity.normalized, 0.3f, wallLayer))
            {
                m_animator.SetBool("Moving", true);
            }
        }
        else
        {
            m_animator.SetBool("Moving", false);
        }

        // Zero horizontal velocity keeps the last facing.
        if(velocity.x < 0)
        {
            m_spriteRenderer.flipX = true;
        }
        else if(velocity.x > 0)
        {
            m_spriteRenderer.flipX = false; 
        }
        
    }

    public void DustStep()
    {
        AudioManager.Instance.PlayFootstep();
        // Stopping first restarts the particles even if the previous burst is still playing.
        stepSystem.Stop();
        stepSystem.Play();
    }
}
