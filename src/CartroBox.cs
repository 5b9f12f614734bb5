/*
 * Hopping enemy moved by a CharacterController. When the player is within 20 units and the enemy
 * is grounded with its cooldown spent, it hops toward the player's side with fixed horizontal and
 * vertical speeds. Every physics step then moves it, applies gravity while airborne, and on
 * landing resets its vertical speed, clears the jump flag and stops horizontal drift. The public
 * canya flag shortens the pause between hops from 1 to 0.75 seconds. The "jumping" flag on the
 * nested child animator mirrors the jump state.
 */
using UnityEngine;

public class CartroBox : MonoBehaviour
{
    CharacterController ctrl;
    float vforce;
    float hforce;
    Vector3 moveDir;
    GameObject player;
    float CD;
    bool jump;
    public bool canya;

    Animator anim;
    void Start()
    {
        player = GameObject.Find("Player");
        ctrl = GetComponent<CharacterController>();
        anim = transform.GetChild(0).GetChild(0).GetComponent<Animator>();
    }

    void FixedUpdate()
    {
        if (Vector3.Distance(player.transform.position, transform.position) < 20)
        {
            if (ctrl.isGrounded && CD <= 0)
            {
                if (player.transform.position.x < transform.position.x)
                {
                    hforce = -0.15f;
                }
                else
                {
                    if (ctrl.isGrounded && CD <= 0)
                    {
                        hforce = 0.15f;
                    }
                }

                // A hop starts at 0.35 upward. Gravity removes 1.5 per second, so the hop rises
                // for about 0.23 s.
                vforce = 0.35f;
                jump = true;

                if (!canya)
                {
                    CD = 1;
                }
                else
                {
                    CD = 0.75f;
                }                
            }            
            // The controller is disabled while z is snapped back to 0, so the controller does not
            // undo the direct position change. This keeps the enemy on the z = 0 plane.
            if (transform.position.z != 0)
            {
                ctrl.enabled = false;
                transform.position = new Vector3(transform.position.x, transform.position.y, 0);
                ctrl.enabled = true;
            }
        }

        // Movement runs even when the player is out of range, so a hop that has started still
        // finishes and gravity keeps acting.
        moveDir.Set(hforce, vforce, 0);
        ctrl.Move(moveDir*0.8f);

        if (!ctrl.isGrounded)
        {
            vforce -= 1.5f * Time.deltaTime;
        }
        else
        {
            // A small downward speed keeps the controller pressed against the floor, so isGrounded
            // stays true on the next step.
            vforce = -0.01f;
            jump = false;
        }
        // Landing clears jump, and that zeroes hforce, so the enemy slides only while it is in the
        // air.
        if (!jump)
        {
            hforce = 0;
            anim.SetBool("jumping", false);
        }
        else
        {
            anim.SetBool("jumping", true);
        }
        if (CD >= 0)
        {
            CD -= Time.deltaTime;
        }
    }
}
