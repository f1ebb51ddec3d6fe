/*
 * Moves the player from raw axis input through a Rigidbody2D and manages running stamina. Running
 * needs the Dash button, CanRun, and the active scene being the last in build settings. Draining
 * stamina to zero locks running until CanRunTimer refills it to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField] float m_speed = 3.0f;
    /// <summary>
    /// Multiplier on m_speed while running: with the defaults, 3 × 1.75 = 5.25 units per second.
    /// </summary>
    [SerializeField] float m_runningSpeed = 1.75f;
    [SerializeField] Rigidbody2D m_rigid;
    /// <summary>
    /// Stamina drained per second while running; at 0.01, a full bar lasts 100 seconds.
    /// </summary>
    [SerializeField] float m_runningStamina = 0.01f;
    [SerializeField] float m_outStaminaRegen = 0.05f;
    [SerializeField] float m_normalStaminaRegen = 0.02f;
    public bool IsRunning;
    public Vector2 Velocity;
    public bool CanRun = true;
    public float CurrentStamina = 1.0f;
    public bool CanMove = true;

    void Update()
    {
        // While movement is locked, input is ignored, and stamina neither drains nor regenerates
        // in Update.
        if (!CanMove)
        {
            m_rigid.velocity = Vector2.zero;
            Velocity = m_rigid.velocity;
            return;
        }
        float horizontalInput = Input.GetAxisRaw("Horizontal");
        float verticalInput = Input.GetAxisRaw("Vertical");
        float modifier = 1;
        if (Input.GetButton("Dash") && CanRun)
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings - 1)
            {
                IsRunning = true;
                modifier = m_runningSpeed;
            }
            else
            {
                IsRunning = false;
            }
        }
        else
        {
            IsRunning = false;
        }
        // Velocity holds the value from before this frame's assignment, which is the last frame's
        // movement.
        Velocity = m_rigid.velocity;
        // Normalizing keeps diagonal movement at the same speed as straight movement.
        m_rigid.velocity = (new Vector2(horizontalInput, verticalInput))
                         .normalized
                         * m_speed
                         * modifier;

        if(IsRunning)
        {
            CurrentStamina -= m_runningStamina * Time.deltaTime;
        }
        else if(CurrentStamina < 1)
        {
            CurrentStamina += m_normalStaminaRegen * Time.deltaTime;
        }
        // Once stamina reaches zero, running stays off until the bar is refilled. The frames after
        // that are not running, so the normal regeneration above keeps adding to stamina.
        if (CurrentStamina <= 0)
        {
            CanRun = false;
            StartCoroutine(CanRunTimer());
        }
    }

    IEnumerator CanRunTimer()
    {
        // Runs alongside the normal regeneration in Update, so with the defaults the bar refills
        // at about 0.07 per second, about 14 seconds from empty. While movement is locked, only
        // 0.05 per second applies.
        while(CurrentStamina < 1)
        {
            yield return null;          
            CurrentStamina += m_outStaminaRegen * Time.deltaTime;
        }
        CurrentStamina = 1;
        CanRun = true;
    }
}
