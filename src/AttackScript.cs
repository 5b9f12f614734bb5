/*
 * Moves the object forward each physics step and removes it once its lifetime runs out, or on
 * trigger contact with layer 10 or 15; a layer 15 hit also spawns attColParts and destroys the
 * other object.
 */
using UnityEngine;

public class AttackScript : MonoBehaviour {

    public float maxAliveTime = 0.4f;
    public float speed = 20;
    private float aliveTime;

    public GameObject attColParts;

    void FixedUpdate()
    {
        transform.position += transform.forward * Time.deltaTime * speed;

        aliveTime += Time.deltaTime;       
        // With the defaults of 20 and 0.4, the object travels roughly 8 units before it is
        // removed.
        if(aliveTime > maxAliveTime)
        {
            Destroy(gameObject);
        }        
    }

    void OnTriggerEnter(Collider other) {
        if(other.gameObject.layer == 10)
        {
            Destroy(gameObject);
        }
        if (other.gameObject.layer == 15)
        {
            Instantiate(attColParts, transform.position, attColParts.transform.rotation);
            Destroy(other.gameObject);
            Destroy(gameObject);
        }
    }
}
