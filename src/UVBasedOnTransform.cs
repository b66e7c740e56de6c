/*
 * Scrolls the shared material's texture by how far the target moved since the last frame. Movement
 * on z shifts u and movement on y shifts v, each scaled by multiple.
 */
using UnityEngine;

public class UVBasedOnTransform : MonoBehaviour {

    public Transform target;
    Vector3 currentPosition;
    public Vector2 multiple;

	void Start () {
        currentPosition = target.position;
	}

	void Update () {

        Vector2 temp = renderer.sharedMaterial.mainTextureOffset;

        Vector3 movement = target.position - currentPosition;

        temp += new Vector2(movement.z * multiple.x, movement.y * multiple.y);

        renderer.sharedMaterial.mainTextureOffset = temp;

        currentPosition = target.position;

	}
}
