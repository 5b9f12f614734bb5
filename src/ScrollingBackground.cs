/*
 * Each physics step sets this object's x to the player's x times factor, keeping y and z, so
 * factor 0.5 moves it half as far as the player.
 */
using UnityEngine;

public class ScrollingBackground : MonoBehaviour
{
    GameObject player;
    public float factor = 1;
    void Start()
    {
        player = GameObject.Find("Player").gameObject;
    }

    void FixedUpdate()
    {
        transform.position = new Vector3(player.transform.position.x * factor, transform.position.y, transform.position.z);
    }
}
