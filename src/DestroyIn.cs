using UnityEngine;

public class DestroyIn : MonoBehaviour
{
    public float time = 3;
    // Start is called before the first frame update
    void Start()
    {
        Invoke("DestroySelf",time);
    }

    void DestroySelf()
    {
        Destroy(this.gameObject);
    }
}
