/*
 * Fills a bar mesh by shifting every vertex from index 2 on, so that vertex 2 sits at startPos
 * plus (progress + 0.01) times range. Init runs lazily from Awake or SetProgress, whichever comes
 * first.
 */
using UnityEngine;

public class MeshBar : MonoBehaviour {
	Mesh
		mesh;
	float
		startPos,
		range;
	Vector3[]
		verts;
	bool
		initialized;
	
	void Awake() {
		if(!initialized)
			Init();
	}
	
	void Init() {
		mesh = GetComponent<MeshFilter>().mesh;
		verts = mesh.vertices;
		startPos = verts[0].x;
		range = verts[2].x - startPos + 0.035f;
		initialized = true;
	}
	
	public void SetProgress(float progress) {
		if(!initialized)
			Init();
		float diff = verts[2].x - startPos;
		for(int i = 2; i < verts.Length; i++)
			verts[i].x -= diff - (progress + 0.01f)*range;
		mesh.vertices = verts;
	}	
}
