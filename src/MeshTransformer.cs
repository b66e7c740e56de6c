/*
 * Morphs the attached mesh between its own starting vertices and those of transformMesh. Transform
 * or Revert set a rate and a direction. Each frame Update moves a blend factor between 0 and 1,
 * rebuilds every vertex by lerping the two sets, and returns to Done once the factor reaches an
 * end.
 */
using UnityEngine;

public class MeshTransformer : MonoBehaviour {
	
	public enum Mode {
		Transform = 0,
		Revert = 1,
		Done = 2
	}
	
	Mode mode;
	public Mesh transformMesh;
	Mesh localMesh;
	float transformTime;
	Vector3[] vertsA;
	Vector3[] vertsB;
	float speed;
	
	// Use this for initialization
	void Start () {	
		mode = Mode.Done;
		localMesh = GetComponent<MeshFilter>().mesh;

		Debug.Log("transform mesh : " + transformMesh.vertexCount + 
				  " original mesh : " + localMesh.vertexCount);
		
		// Both sets are copied once, so blending always starts from the unmorphed shape. vertsB is
		// indexed by the local mesh's vertex count.
		vertsA = (Vector3[]) localMesh.vertices.Clone();
		vertsB = (Vector3[]) transformMesh.vertices.Clone();
	}
	public void Transform(float speed){
		this.speed = speed;
		mode = Mode.Transform;
	}
	public void Revert(float speed){
		this.speed = speed;
		mode = Mode.Revert;
	}
	
	// Update is called once per frame
	void Update () {
		// if transforming, increment the lerp factor
		switch(mode){
			case Mode.Done:
				return;
			case Mode.Revert:
				transformTime -= Time.deltaTime * speed;
				break;
			case Mode.Transform:
				transformTime += Time.deltaTime * speed;
			break;
		}
		
		// clamp the lerp factor
		if(transformTime >= 1 && mode == Mode.Transform){
			transformTime = 1;
			mode = Mode.Done;
		}
		if(transformTime <= 0 && mode == Mode.Revert){
			transformTime = 0;
			mode = Mode.Done;
		}
		
		Vector3[] currentVerts = new Vector3[localMesh.vertexCount];
		for(int i = 0; i < localMesh.vertexCount; i++){
			currentVerts[i] = Vector3.Lerp(vertsA[i], vertsB[i], transformTime);
		}
		localMesh.vertices = currentVerts;
		localMesh.Optimize();
		localMesh.RecalculateBounds();
		localMesh.RecalculateNormals();
	}
	
	public Mode GetMode(){
		return mode;
	}
	
}
