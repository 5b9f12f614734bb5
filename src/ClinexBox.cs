/*
 * Stationary enemy that shoots whenever the player is within 15 units and its 2.5 second cooldown
 * has run out. It also turns its model toward the player's side. Shoot uses the rotation of child
 * 0 or child 1 as the projectile direction, depending on which side the player is on, and spawns a
 * particle effect at its own position.
 */
using UnityEngine;

public class ClinexBox : MonoBehaviour
{
    GameObject player;
    float CD;
    public GameObject attObj, attParts, model;
    void Start()
    {
        player = GameObject.Find("Player");
    }

    void FixedUpdate()
    {
        // CD counts down only in the else branch. When the player is in range and CD is spent,
        // Shoot sets it straight back to 2.5.
        if (Vector3.Distance(player.transform.position, transform.position) < 15 && CD <= 0)
        {
            Shoot();
        }
        else
        {
            if (CD > 0)
            {
                CD -= Time.deltaTime;
            }            
        }
        if (player.transform.position.x < transform.position.x)
        {
            // Lerp with deltaTime * 4 covers a fraction of the remaining angle each step, so the
            // model eases toward yaw 220 (player on the left) or 140 (player on the right) instead
            // of snapping.
            model.transform.rotation = Quaternion.Lerp(model.transform.rotation, Quaternion.Euler(0, 220, 0), Time.deltaTime * 4);
        }
        else
        {
            model.transform.rotation = Quaternion.Lerp(model.transform.rotation, Quaternion.Euler(0, 140, 0), Time.deltaTime * 4);
        }
    }

    private void Shoot()
    {
        if (player.transform.position.x < transform.position.x)
        {
            Instantiate(attObj, transform.position, transform.GetChild(0).transform.rotation);
        }
        else
        {
            Instantiate(attObj, transform.position, transform.GetChild(1).transform.rotation);
        }
        Instantiate(attParts, transform.position, attParts.transform.rotation);
        CD = 2.5f;
    }
}
