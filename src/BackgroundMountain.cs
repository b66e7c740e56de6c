/*
 * Builds a random mountain silhouette as a flat strip mesh in the YZ plane, with a ground vertex
 * and a peak vertex per column. Triangles zig-zag between these vertices, and the mesh is then
 * assigned to the MeshFilter and tinted.
 */
using UnityEngine;

public class BackgroundMountain : MonoBehaviour
{
	public Color color;
	public float width;
	public int divisions;
	public float maxDiff;
	public float maxHeight;
	
	public void GenerateMesh()
	{
		Mesh mesh=new Mesh();
		Vector3[] verts=new Vector3[divisions*2];
		int[] triangles=new int[(divisions-1)*2*3];
		float divW=width/divisions;
		float prevY=0;
		for(int p=0;p<verts.Length;p+=2)
		{
			// Column p/2 sits at z = divW*(p/2): width 100 with 10 divisions gives z = 0, 10 … 90.
			verts[p]=new Vector3(0,0,divW*(p/2));
			// Each height stays within maxDiff of the previous one, clamped to 0..maxHeight.
			float y=Random.Range(Mathf.Max(0,prevY-maxDiff),Mathf.Min(maxHeight,prevY+maxDiff));
			// In the last ten columns, rises become drops, so the ridge tapers toward the ground.
			if(p>verts.Length-20 && y>prevY)
				y=Mathf.Max(0,prevY-Random.Range(maxDiff,maxDiff*3));
			if(p==0)
				y=0;
			verts[p+1]=new Vector3(0,y,divW*(p/2));
			prevY=y;
		}
		int tIndex=0;
		bool flip=true;
		// Runs (divisions-1)*2 times, one per triangle; alternating the winding keeps every
		// triangle facing the same way.
		for(int p=0;p<=(divisions-2)*2+1;p++)
		{
			triangles[tIndex++]=p;
			if(flip)
			{
				triangles[tIndex++]=p+1;
				triangles[tIndex++]=p+2;
			}
			else
			{
				triangles[tIndex++]=p+2;
				triangles[tIndex++]=p+1;
			}
			flip=!flip;
		}
		
		mesh.vertices=verts;
		mesh.triangles=triangles;
		GetComponent<MeshFilter>().mesh=mesh;
		renderer.material.SetColor("_TintColor",color);
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
		mesh.Optimize();
	}
}
