/*
 * Runs in edit mode too: picks one of variousMaterials at random once, and the serialized flag
 * stops later updates from choosing again.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RandomFacade : MonoBehaviour
{
    [SerializeField] bool decidedFacade;
    public Material[] variousMaterials;

    void Update()
    {
        if (!decidedFacade)
        {
            decidedFacade = true;
            int randomMat = Random.Range(0, variousMaterials.Length);
            GetComponent<MeshRenderer>().material = variousMaterials[randomMat];
        }
    }
}
