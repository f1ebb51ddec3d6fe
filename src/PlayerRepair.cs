/*
 * Tracks which tool and which repair target the player is next to, and lets the player pick up,
 * drop and use a tool on a repair point. The trigger callbacks keep m_activeObject and
 * m_activeRepair pointed at what is in reach, and Update reads the Interact and Drop buttons
 * against them. Starting a repair locks movement, sets m_isRepairing and hands control to
 * MinigameUI; EndRepair unlocks the player again. Each tool change also sets a small vertical bob
 * on the equip anchor, which Update then eases back to rest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerRepair : MonoBehaviour {
    [SerializeField]
    private Transform m_dropPosition;

    [SerializeField]
    private SpriteRenderer m_equippedRenderer;
    [SerializeField]
    private Sprite[] m_equippedsSprite;

    /// <summary>
    /// Cast to int to index m_equippedsSprite, so that array needs an entry for every EquipmentType
    /// value, None included, because dropping also calls SetEquippedSprite.
    /// </summary>
    private EquipmentType m_currentEquipped;
    /// <summary>
    /// After pickup this still refers to the held item, which is what Drop acts on.
    /// </summary>
    private EquipmentObject m_activeObject;
    private RepairObject m_activeRepair;

    /// <summary>
    /// While set, pickup, drop and starting another repair are all ignored until EndRepair or the
    /// end of RepairCoroutine clears it.
    /// </summary>
    private bool m_isRepairing;
    private bool m_shouldInterupt;
    private bool newRepair;

    private Coroutine m_repairCoroutine;
    /// <summary>
    /// Bob offset for the equip anchor: SetEquippedSprite sets it to 1 and Update decays it to 0.
    /// </summary>
    private float equipY;

    [SerializeField]
    private Transform equipPos;
    private Transform defEquipPos;

    private void Start ( ) {
        defEquipPos = equipPos;
    }
    /// <summary>
    /// These forward to the current repair target, which is null once the player leaves its
    /// trigger, so callers must only use them while a repair is active.
    /// </summary>
    public void AddRepair ( float p_value ) {
        m_activeRepair.Repair( p_value );
    }

    public void HitRepair ( ) {
        m_activeRepair.HitRepair( );
    }

    public float GetRepair ( ) {
        return m_activeRepair.GetProgress( );
    }

    void Update ( ) {

        // Pick and drop
        if ( Input.GetButtonDown( "Interact" ) && !m_isRepairing ) {

            // Pick up
            if ( m_currentEquipped == EquipmentType.None && m_activeObject != null ) {
                m_currentEquipped = m_activeObject.GetEquipmentType( );
                m_activeObject.PickUp( );
                SetEquippedSprite( );
                AudioManager.Instance.PlayToolGrab( );
            }
            // Repair
            else if ( m_currentEquipped != EquipmentType.None && m_activeRepair != null && !m_activeRepair.IsRepaired( ) ) {
                // The held tool must match the target's required tool, unless the target requires
                // none, and the target must also be RepairManager's current goal.
                if ( m_currentEquipped == m_activeRepair.GetEquipmentNeeded( ) || m_activeRepair.GetEquipmentNeeded( ) == EquipmentType.None ) {
                    if ( m_activeRepair == RepairManager.Instance.GetCurrentGoal( ) ) {
                        Repair( );
                    }
                }
            }
        }

        // Drop
        if ( Input.GetButtonDown( "Drop" ) && !m_isRepairing && m_currentEquipped != EquipmentType.None ) {
            // m_activeObject is still the held item here because OnTriggerExit2D only clears it
            // while the hands are empty.
            m_activeObject.Drop( m_dropPosition.position );
            m_currentEquipped = EquipmentType.None;
            SetEquippedSprite( );
            AudioManager.Instance.PlayToolDrop( );
        }

        // Each frame keeps 85% of the offset (1, 0.85, 0.7225, ...) and snaps it to 0 below 0.01,
        // so the anchor y falls from 2.13 back to 1.68.
        if ( equipY >= 0.01f ) {
            equipY = Mathf.Lerp( equipY , 0 , 0.15f );
        } else {
            equipY = 0;
        }

        equipPos.localPosition =  new Vector2 ( equipPos.localPosition.x , 1.68f + equipY * 0.45f ); 
    }

    private void OnTriggerEnter2D ( Collider2D collision ) {

        if ( collision.CompareTag( "Equipment" ) ) {
            // Only targets new equipment with empty hands, so the held item's reference is never
            // replaced.
            if ( m_currentEquipped == EquipmentType.None ) {
                m_activeObject = collision.GetComponent<EquipmentObject>( );
            }
        } else if ( collision.CompareTag( "Repair" ) ) {
            m_activeRepair = collision.GetComponent<RepairObject>( );
        }
        else if ( collision.CompareTag( "Monster" ) ) {
             GameOverUI.Instance.Open( );
        }
    }

    private void OnTriggerExit2D ( Collider2D collision ) {
        if ( collision.CompareTag( "Equipment" ) && m_currentEquipped == EquipmentType.None ) {
            // Clears only when leaving the object currently targeted, so overlapping equipment
            // keeps a newer target.
            if ( m_activeObject == collision.GetComponent<EquipmentObject>( ) ) {
                m_activeObject = null;
            }
        } else if ( collision.CompareTag( "Repair" ) ) {
            m_activeRepair = null;
        }
    }

    /// <summary>
    /// Movement stays locked until EndRepair or the coroutine's end restores it.
    /// </summary>
    private void Repair ( ) {

        PlayerManager.Instance.Movement.CanMove = false;
        m_isRepairing = true;
        m_shouldInterupt = false;

        newRepair = true;
        
        MinigameUI.Instance.NewStart( );
    }

    private IEnumerator RepairCoroutine ( ) {
        bool[] doneMinigame = { false , false , false };
        // The loop only reaches the first three thresholds, and it starts at most one minigame per
        // frame. Example: at progress 0.3 with none done, index 0 (0.025) starts one, and index 1
        // (0.25) starts the next frame.
        float[] thresholdMinigame = { 0.025f , 0.25f , 0.50f , 0.75f , 0.90f };

        m_equippedRenderer.enabled = false;

        while ( !m_activeRepair.IsRepaired( ) ) {
            if ( Input.GetButtonDown( "Drop" ) || m_shouldInterupt ) {
                m_activeRepair.Interupt( );
                MinigameUI.Instance.Interupt( );
                break;
            }

            float progress = m_activeRepair.Repair( Time.deltaTime );

            for ( int i = 0; i < doneMinigame.Length; i++ ) {
                if ( doneMinigame[ i ] == false ) {
                    if ( progress < thresholdMinigame[ i ] ) {
                        break;
                    } else {
                        MinigameUI.Instance.StartMinigame( );
                        doneMinigame[ i ] = true;
                        if ( i == doneMinigame.Length ) {
                            MinigameUI.Instance.EndMiniGame( );
                        }
                        break;
                    }
                }
            }

            yield return null;
        }

        m_equippedRenderer.enabled = true;
        m_isRepairing = false;
        PlayerManager.Instance.Movement.CanMove = true;
    }

    public void EndRepair ( ) {
        m_equippedRenderer.enabled = true;
        m_isRepairing = false;
        PlayerManager.Instance.Movement.CanMove = true;
    }

    private void SetEquippedSprite ( ) {
        // The sprite swap also resets the bob so the new tool visibly pops.
        m_equippedRenderer.sprite = m_equippedsSprite[ (int) m_currentEquipped ];
        equipY = 1;
    }

    public void Interupt ( ) {
        // The flag is set even when no repair is running, and MinigameUI is told to interrupt in
        // both cases.
        m_shouldInterupt = true;
        // RepairCoroutine no longer reads m_shouldInterupt, so a running repair is interrupted here.
        if ( m_isRepairing ) {
            m_activeRepair.Interupt( );
        }
        MinigameUI.Instance.Interupt();
    }
}
