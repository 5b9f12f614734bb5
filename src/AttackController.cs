using UnityEngine;

public class AttackController : MonoBehaviour {
    public float attackSpeed = 15f;
    // Use this for initialization
    void Start () {
        transform.parent = null;
    }
	
	// Update is called once per frame
	void Update () {
        //让其自己向前移动
        transform.Translate(Vector3.forward *attackSpeed * Time.deltaTime);
        //往前移动1.5秒，并删除子弹
        Destroy(gameObject, 1.5f);
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Enemy"))
        {
            Debug.Log("nya3");
        }
    }
}
