/*
 * Scrolls the shared material's texture offset by speed units per second, so every renderer using
 * that material scrolls.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]

public class UVScoll : MonoBehaviour {

	Vector2 offset;
    public Vector2 speed;


	void Start () {
	}
   

	void Update () {

        offset = renderer.sharedMaterial.mainTextureOffset;

        offset += speed * Time.deltaTime;

        renderer.sharedMaterial.mainTextureOffset = offset;

	}
}
