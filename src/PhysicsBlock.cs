/*
 * Builds box colliders, and optionally grass strips, along the edges of this object's mesh: each
 * collider child runs from one odd-indexed vertex to the next and is stretched to that edge's
 * length.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class PhysicsBlock : MonoBehaviour
{
    Mesh mesh;
    bool boxMode = true;
    public bool addGrass;

    public Object flatBoxCollider;
    public PhysicMaterial defaultPhysicsMaterial;
    public Object grassTopObject;

    public void Generate()
    {
        Vector3 tempEuler = transform.eulerAngles;
        // With the parent unrotated, the world rotation given to each child matches the mesh's
        // local edge direction; restoring the angles afterwards carries the children along with
        // the block.
        transform.eulerAngles = Vector3.zero;

        mesh = GetComponent<MeshFilter>().mesh;

        transform.eulerAngles = Vector3.zero;

        if (boxMode)
            SwitchToBoxColliders();

        transform.eulerAngles = tempEuler;
    }

    // Sets up box collion for this mesh
    public void SwitchToBoxColliders()
    {
        Vector3[] vertices = mesh.vertices;
        // Steps through odd indices, pairing vertex i-2 with vertex i: for six vertices, edges run
        // from 1 to 3 and from 3 to 5.
        for (int i = 3; i < vertices.Length; i+=2)
        {
            Vector3 start = (i == 1) ? vertices[vertices.Length-1] : vertices[i-2];
            Vector3 end = vertices[i];
            GameObject boxColliderObj = (GameObject)Instantiate(flatBoxCollider);

            boxColliderObj.collider.sharedMaterial = defaultPhysicsMaterial;

            Vector3 dist = end - start;

            boxColliderObj.transform.parent = transform;
            boxColliderObj.transform.localScale = new Vector3(1, 1, dist.magnitude);
            boxColliderObj.transform.localPosition = start;
            boxColliderObj.transform.rotation = Quaternion.LookRotation(dist, Vector3.up);

            if (addGrass)
            {
                GameObject grassBoxObj = (GameObject)Instantiate(grassTopObject);

                grassBoxObj.transform.parent = transform;
                grassBoxObj.transform.localScale = new Vector3(1, dist.magnitude * .25f, dist.magnitude);
                grassBoxObj.transform.localPosition = start;
                grassBoxObj.transform.rotation = Quaternion.LookRotation(dist, Vector3.up);
                // Moves in the strip's own axes, one unit up and half the edge forward, which
                // centres it along the edge.
                grassBoxObj.transform.Translate(0, 1, dist.magnitude * .5f);
            }
        }
    }
}
