/*
 * On start, each of the first two children is hidden with even odds.
 */
using UnityEngine;

public class RandomWindows : MonoBehaviour
{    
    void Start()
    {
        if (Random.Range(0, 2) == 1)
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
        if (Random.Range(0, 2) == 1)
        {
            transform.GetChild(1).gameObject.SetActive(false);
        }
    }    
}
