/*
 * Once cinematic is set, detaches the camera from the parent it had at Start and eases it each
 * physics step toward an offset of (2.5, 1, -5) from that object.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public bool cinematic;
    private GameObject player;
    void Start()
    {
        player = transform.parent.gameObject;
    }

    void FixedUpdate()
    {
        if(cinematic)
        {
            transform.parent = null;
            if(transform.position != (player.transform.position + (Vector3.right * 7)))
            transform.position = Vector3.Lerp(transform.position, 
                new Vector3(player.transform.position.x + 2.5f, player.transform.position.y + 1, player.transform.position.z - 5), Time.deltaTime);
        }
    }
}
