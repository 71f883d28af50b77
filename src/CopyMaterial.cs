/*
 * Copies a skinned mesh's material onto this mesh once, then removes itself.
 */
using UnityEngine;

public class CopyMaterial : MonoBehaviour
{
    public GameObject fromMaterial;
    private void Start()
    {
        GetComponent<MeshRenderer>().material = fromMaterial.GetComponent<SkinnedMeshRenderer>().material;
        Destroy(this);
    }
}
