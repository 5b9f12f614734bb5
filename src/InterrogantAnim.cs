/*
 * Bobs the object vertically from its start position: the offset 0.5 + 0.5·sin(2t) always stays
 * between 0 and 1 unit above it.
 */
using UnityEngine;
public class InterrogantAnim : MonoBehaviour
{
    Vector3 iniPos;
    // Start is called before the first frame update
    void Start()
    {
        this.iniPos = transform.position;
    }

    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        transform.position = new Vector3(this.iniPos.x, this.iniPos.y + 0.5f + 0.5f * Mathf.Sin(Time.time * 2.0f), this.iniPos.z);
    }
}
