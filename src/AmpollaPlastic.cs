/*
 * Enemy turret that fires bursts at the player while the player is within 25 units. FixedUpdate
 * aims a child spawn point 35 degrees toward the player's side and counts down CD. The "attack"
 * animator flag is raised once CD falls to 0.8, and the Shoot coroutine clears it again when it
 * fires. The facing flag set in FixedUpdate decides which of the two attackObject prefabs Shoot
 * spawns: index 0 when the player is to the left, index 1 when to the right.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AmpollaPlastic : MonoBehaviour
{
    public GameObject[] attackObject;
    public Animator anim;
    GameObject player;
    float CD;
    GameObject spawnDir;
    bool facing;
    void Start()
    {
        player = GameObject.Find("Player");
        spawnDir = transform.GetChild(0).gameObject;
    }

    void FixedUpdate()
    {
        if (Vector3.Distance(transform.position, player.transform.position) < 25)
        {
            if (player.transform.position.x < transform.position.x)
            {
                spawnDir.transform.rotation = Quaternion.Euler(0, 0, 35);
                facing = false;
            }
            else
            {
                spawnDir.transform.rotation = Quaternion.Euler(0, 0, -35);
                facing = true;
            }

            // Raising the flag 0.8 seconds before CD reaches zero lets the wind-up animation start
            // ahead of the burst.
            if (CD <= 0.8f && !anim.GetBool("attack"))
            {
                anim.SetBool("attack", true);
            }

            // Firing resets CD to 3, so bursts start 3 seconds apart while the player stays in
            // range.
            if (CD <= 0)
            {
                CD = 3;
                StartCoroutine(Shoot());
            }
        }
        // The countdown stops just below -0.1. CD therefore rests at or below zero while the
        // player is away, and the turret fires at once when the player comes back in range.
        if (CD >= -0.1f)
        {
            CD -= Time.deltaTime;
        }
    }

    private IEnumerator Shoot()
    {
        anim.SetBool("attack", false);
        // Each of the five projectiles is pushed along its own up axis with force (i + 6) * 40,
        // from 240 for the first to 400 for the fifth, 0.1 s apart, so the shots land at
        // spread-out distances.
        for (int i = 0; i < 5; i++)
        {
            GameObject obj;
            if (!facing)
            {
                obj = Instantiate(attackObject[0], spawnDir.transform.position, spawnDir.transform.rotation);
            }
            else
            {
                obj = Instantiate(attackObject[1], spawnDir.transform.position, spawnDir.transform.rotation);
            }
            obj.GetComponent<Rigidbody>().AddForce(obj.transform.up * (i + 6) * 40);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
