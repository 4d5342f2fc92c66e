/*
 * Turns stick contacts and physics queries into events for other code. The centre collider's
 * trigger reports a fall once CheckForStickFall arms it. OnStickToppleEvent raycasts down from the
 * top to decide whether the stick landed on a Table. While CheckForTap has it armed, Update
 * box-casts down onto the stick each frame to classify a tap. Each armed check disarms itself
 * after reporting, and Reset clears the flags and the three ColliderEvents so they report again.
 */
using UnityEngine;
using UnityEngine.Events;

public class StickCollisionDetection : MonoBehaviour
{
    public Transform stickTop;
    public Transform stickCentre;

    public LayerMask stickCollisionsLayerMask;

    [Space(10)]
    [Header("Stick Audio")]
    public AudioSource stickAudio;
    public AudioClip fidgetToppleSound, fidgetErectSound;

    [Space(10)]
    [Header("Stick Colliders")]
    public ColliderEvent stickCentreCollider, stickTopCollider, stickBottomCollider;
    private bool checkForFall;
    private bool checkForGrounded;
    private bool checkForTap;
    private RaycastHit fallHit, groundedHit, tapHit;
    public UnityAction<bool> onStickTopple;
    public UnityAction onStickRotated;
    public UnityAction<Vector3> onStickTap;
    public UnityAction onPerfectTap;
    public UnityAction onStickFall;
    private bool isGrounded = true;

    private void Start()
    {
        stickCentreCollider.onObjectCollided += OnStickCentreCollided;
    }
    
    /// <summary>
    /// Ignored until armed; the first contact tagged Table or Ground raises onStickFall and disarms
    /// the check, so one fall is reported per arming.
    /// </summary>
    public void OnStickCentreCollided(Collider col)
    {
        if (!checkForFall)
        {
            return;
        }

        if (col.CompareTag("Table") || col.CompareTag("Ground"))
        {
            if (onStickFall != null)
            {
                onStickFall();
            }

            checkForFall = false;
        }
    }

    public void OnStickRotated()
    {
        if (onStickRotated != null)
        {
            onStickRotated();
        }
    }

    public void OnStickToppleEvent()
    {
        checkForGrounded = true;
        // Looks 1 unit below the top on the stick layers: a Table hit counts as grounded and plays
        // the topple sound, while any other hit, or none, counts as not grounded.
        Physics.Raycast(stickTop.position, Vector3.down, out groundedHit, 1f, stickCollisionsLayerMask);
        Debug.DrawRay(stickTop.position, Vector3.down);
        if (groundedHit.collider != null)
        {
            if (groundedHit.collider.CompareTag("Table"))
            {
                isGrounded = true;
                PlayFidgetToppleSound();
            }
            else
            {
                Debug.Log("No Tag");
                isGrounded = false;
            }
        }
        else
        {
            Debug.Log("No collider");
            isGrounded = false;
        }
        
        if (onStickTopple != null)
        {
            onStickTopple(isGrounded);
        }

        // Cleared after each check so the next topple starts from an empty hit.
        groundedHit = new RaycastHit();
    }

    public void PlayFidgetToppleSound()
    {
        if (!AudioManager.instance.isSoundOn)
        {
            return;
        }
        Random.InitState((int)System.DateTime.Now.Ticks);
        // Each topple sound gets a random pitch within 15 percent of normal; nothing plays while
        // sound is off.
        stickAudio.pitch = Random.Range(0.85f, 1.15f);
        stickAudio.PlayOneShot(fidgetToppleSound);
    }
    
    public void CheckForStickFall()
    {
        checkForFall = true;
    }

    public void CheckForTap()
    {
        checkForTap = true;
    }
    
    

    public void Reset()
    {
        isGrounded = true;
        checkForFall = false;
        checkForTap = false;
        checkForGrounded = false;
        // The ColliderEvents' isChecked flags are cleared too, so their entry callbacks report
        // again.
        stickCentreCollider.Reset();
        stickTopCollider.Reset();
        stickBottomCollider.Reset();
    }

    void Update()
    {
        if(checkForTap)
        {

            // Sweeps a thin box, 0.15 × 0.8 × 0.15 in full size, from 2 units above the centre
            // down 4 units with triggers included, so it covers from above the stick to 2 units
            // below the centre.
            Physics.BoxCast(stickCentre.position + 2f * Vector3.up, new Vector3(0.075f, 0.4f, 0.075f), Vector3.down, out tapHit, Quaternion.identity, 4f, stickCollisionsLayerMask, QueryTriggerInteraction.Collide);
            Debug.DrawLine(stickCentre.position, stickCentre.position + 2f * Vector3.up);
            if (tapHit.collider != null)
            {
                // The tag of the hit decides the event: a perfect top hit sends a zero point plus
                // onPerfectTap, a plain top hit sends a zero point, and a body hit sends the
                // actual contact point. Any other tag leaves the check armed for the next frame.
                if(tapHit.collider.CompareTag("StickPerfectTop"))
                {
                    Debug.Log("StickTop perfectly hit on Tap");
                    if(onStickTap != null)
                    {
                        onStickTap(Vector3.zero);
                    }

                    if (onPerfectTap != null)
                    {
                        onPerfectTap();
                    }
                    
                    checkForTap = false;
                }
                else if (tapHit.collider.CompareTag("StickTop"))
                {
                    Debug.Log("StickTop hit on Tap");
                    if (onStickTap != null)
                    {
                        onStickTap(Vector3.zero);
                    }

                    checkForTap = false;
                }
                else if (tapHit.collider.CompareTag("Stick"))
                {
                    Debug.Log("Stick hit on Tap");
                    if (onStickTap != null)
                    {
                        onStickTap(tapHit.point);
                    }

                    checkForTap = false;
                }
            }
        }
    }
}
