/*
 * Builds a flat pie-slice mesh of radius 0.5 and keeps it turned to the main camera. On every
 * frame and on each property change, UpdateMesh clears and refills the one hidden mesh it owns, so
 * changes show at once, also in edit mode.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class RadialMeshRenderer : MonoBehaviour {

	[SerializeField]
	float m_ratio;
	public float ratio {
		get
		{
			return m_ratio;
		}
		set
		{
			m_ratio = value;
			UpdateMesh();
		}
	}

	[SerializeField]
	float m_offset = 0;
	public float offset
	{
		get
		{
			return m_offset;
		}
		set
		{
			m_offset = value;
			UpdateMesh();
		}
	}

	[SerializeField]
	bool m_inverse = false;
	public bool inverse
	{
		get
		{
			return m_inverse;
		}
		set
		{
			m_inverse = value;
			UpdateMesh();
		}
	}

	private Mesh m_circle = null;

	void Start () {
		UpdateMesh();
	}

	void Update () {
		UpdateMesh();
	}

	// The hidden mesh is not unloaded with the scene, so it goes with its renderer.
	void OnDestroy () {
		DestroyImmediate(m_circle);
	}

	void UpdateMesh()
	{
		Mesh mesh = m_circle;
		if(mesh == null) 
		{
			mesh = m_circle = new Mesh();
			mesh.name = "RadialMesh" + mesh.GetHashCode().ToString("X");
			mesh.hideFlags = HideFlags.HideAndDontSave;
			GetComponent<MeshFilter>().sharedMesh = mesh;
		}
        mesh.Clear();
        List<Vector3> vertexList = new List<Vector3>();
		List<Vector2> uvList = new List<Vector2>();
        List<int> triangleList = new List<int>();
		
		int subdivisions = 30;
		// The fan spans 360 * ratio degrees in 30 equal slices; ratio 0.5 gives 6 degrees per
		// slice, a half disc.
		float angleDelta = 360 * ratio / subdivisions;
		// Starts at the top (90 degrees) plus offset; with inverse, the extra 180 and the negated
		// angles give -270, the same top point, swept clockwise.
		float angle = 90 + offset + (inverse ? 180 : 0);

        var v4 = new Vector3();
        var uv4 = new Vector2(0.5f, 0.5f);
		int c = 0;
        for(int i = 0; i < subdivisions; ++i) 
        {
            var v1 = new Vector3();
            var v2 = new Vector3();
            float f = inverse ? -1 : 1;
            float cos1 = Mathf.Cos(f * angle * Mathf.Deg2Rad);
            float sin1 = Mathf.Sin(f * angle * Mathf.Deg2Rad);
            float cos2 = Mathf.Cos(f * (angle + angleDelta) * Mathf.Deg2Rad);
            float sin2 = Mathf.Sin(f * (angle + angleDelta) * Mathf.Deg2Rad);
            v1.x = cos1 * 0.5f;
            v1.y = sin1 * 0.5f;
            v2.x = cos2 * 0.5f;
            v2.y = sin2 * 0.5f;

            var uv1 = (Vector2)v1;
            // UVs map the circle into 0..1 with x mirrored, so cos 1 gives u 0, and the center
            // takes 0.5, 0.5.
            uv1.x = Mathf.Clamp01(1 - (cos1 + 1) * 0.5f);
            uv1.y = Mathf.Clamp01((sin1 + 1) * 0.5f);
            var uv2 = (Vector2)v2;
            uv2.x = Mathf.Clamp01(1 - (cos2 + 1) * 0.5f);
            uv2.y = Mathf.Clamp01((sin2 + 1) * 0.5f);

			// The clockwise sweep under inverse reverses vertex order, so the winding is swapped
			// to keep triangles facing the same side.
			if(!inverse)
			{
	            vertexList.Add(v2);
	            vertexList.Add(v4);
	            vertexList.Add(v1);
				
	            uvList.Add(uv2);
	            uvList.Add(uv4);
	            uvList.Add(uv1);
            }
			else
			{
	            vertexList.Add(v1);
	            vertexList.Add(v4);
	            vertexList.Add(v2);
				
	            uvList.Add(uv1);
	            uvList.Add(uv4);
	            uvList.Add(uv2);
			}
            // Each slice owns its three vertices, repeating the center, so indices run 0 to 89.
            triangleList.Add(c++);
            triangleList.Add(c++);
            triangleList.Add(c++);
			
			angle += angleDelta;
        }

        mesh.vertices = vertexList.ToArray();
		mesh.uv = uvList.ToArray();
        mesh.triangles = triangleList.ToArray();

		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
	}

	void LateUpdate()
	{
		Camera cam = Camera.main;
		if(cam != null)
		{
			// Sets forward opposite the camera's view, with its up, so the disc lies flat to the
			// screen.
			transform.rotation = Quaternion.LookRotation(-cam.transform.forward, cam.transform.up);
		}
	}
}
