/*
 * Moves the monster straight toward the player at m_speed units per second and turns the sprite to
 * face the player.
 */
using UnityEngine;

public class MonsterWalk : MonoBehaviour
{
    [SerializeField] private SpriteRenderer m_spriteRenderer;
    [SerializeField] private float m_speed;

    void Update()
    {
        Vector3 position = PlayerManager.Instance.transform.position;
        if (transform.position.x > position.x)
        {
            m_spriteRenderer.flipX = true;
        }
        else
        {
            m_spriteRenderer.flipX = false;
        }
        // Normalizing keeps the speed independent of distance. At zero distance, normalized gives
        // a zero vector, so the monster stops on the player.
        transform.position += (position - transform.position).normalized 
                            * m_speed 
                            * Time.deltaTime;
    }
}
