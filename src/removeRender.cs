using UnityEngine;

public class removeRender : MonoBehaviour
{
    private void Awake()
    {
        // Only the mesh is hidden; the object and its colliders stay active.
        GetComponent<MeshRenderer>().enabled = false;
    }
}
