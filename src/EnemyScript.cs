/*
 * Makes an enemy die when a layer-14 object touches it: it scatters its loot prefabs, spawns
 * debris and a death-sound object, and destroys the touching object. It then records itself in the
 * player's deadEnemies list and deactivates. The dead flag makes this happen only once, even if
 * several triggers arrive. FixedUpdate keeps the enemy on the z = 0 plane and retires it the same
 * way if it falls below y = -100.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour
{
    public GameObject[] loot;
    public GameObject parts;
    [HideInInspector]
    public bool dead;
    [HideInInspector]
    public Vector3 iniPos;
    public AudioClip sound;
    AudioSource source;
    public GameObject deathSound;


    // Start is called before the first frame update
    void Start()
    {
        iniPos = this.transform.position;
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == 14)
        {
            if(!dead)
            {
            dead = true;

                for(int i = 0; i < loot.Length; i++)
                {
                    // Each drop lands within 0.5 either side in x and up to 0.5 above the enemy,
                    // at the enemy's z.
                    Vector3 cPos = new Vector3(this.transform.position.x + Random.Range(-0.5f, 0.5f), this.transform.position.y + Random.Range(0,0.5f), this.transform.position.z);
                    Instantiate(loot[i], cPos, loot[i].transform.rotation);
                }

                Instantiate(parts, this.transform.position, parts.transform.rotation);
                Destroy(other.gameObject);
                Instantiate(deathSound, this.transform.position, this.transform.rotation);
                // Found by name each time, so the scene needs an object named Player that has a
                // PlayerScript.
                GameObject.Find("Player").GetComponent<PlayerScript>().deadEnemies.Add(this.gameObject);
                this.gameObject.SetActive(false);
            }
        }
    }

    void FixedUpdate()
    {
        if(this.transform.position.y <= -100)
        {
          GameObject.Find("Player").GetComponent<PlayerScript>().deadEnemies.Add(this.gameObject);
          this.gameObject.SetActive(false);
        }

        if(this.transform.position.z != 0)
        {
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 0);
        }
    }
}
