// Stand-in for the Unity engine's components (4.x API), not the engine: no rendering, sound, path
// finding or rigid-body dynamics; art such as clips and materials are blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object { }
	public class AudioClip : Object { }
	public class Material : Object { }
	public class Light : Behaviour { }
	public class ParticleSystem : Component { }
	public class Rigidbody : Component { }

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		// The clips that PlayOneShot played, for a reader of the scene.
		public List<AudioClip> oneShots = new List<AudioClip>();
		public void Play() { }
		public void PlayOneShot(AudioClip clip, float volume) { oneShots.Add(clip); }
	}

	public class Renderer : Component { public Material[] materials; }
	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component { public Mesh sharedMesh; }

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;
		public void Clear() { vertices = null; uv = null; triangles = null; }
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { GameObject g = GameObject.FindGameObjectWithTag("MainCamera"); return g == null ? null : g.GetComponent<Camera>(); }
		}
	}

	// A box of the given centre and size around its object, not rotated.
	public class Collider : Component
	{
		public Vector3 center, size = new Vector3(1, 1, 1);
		public bool isTrigger;
		internal Vector3 min { get { return transform.position + center - size * 0.5f; } }
		internal Vector3 max { get { return transform.position + center + size * 0.5f; } }

		internal bool Overlaps(Collider o)
		{
			Vector3 a = min, b = max, c = o.min, d = o.max;
			for (int i = 0; i < 3; i++)
				if (b[i] <= c[i] || d[i] <= a[i]) return false;
			return true;
		}

		// The share of the segment from a to b before it enters the box, or 2 when it misses it.
		internal float Cross(Vector3 a, Vector3 b)
		{
			Vector3 lo = min, hi = max;
			float entra = 0, sai = 1;
			for (int i = 0; i < 3; i++)
			{
				float d = b[i] - a[i];
				if (d == 0)
				{
					if (a[i] < lo[i] || a[i] > hi[i]) return 2;
					continue;
				}
				float t1 = (lo[i] - a[i]) / d, t2 = (hi[i] - a[i]) / d;
				entra = Math.Max(entra, Math.Min(t1, t2));
				sai = Math.Min(sai, Math.Max(t1, t2));
			}
			return entra <= sai ? entra : 2;
		}
	}

	public struct RaycastHit { public Transform transform; }

	public static class Physics
	{
		// The nearest solid collider that the segment crosses, leaving out any that holds its start.
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float nearest = 2;
			foreach (Collider c in Engine.Active<Collider>())
			{
				if (c.isTrigger || c.Cross(start, start) == 0) continue;
				float t = c.Cross(start, end);
				if (t < nearest) { nearest = t; hit.transform = c.transform; }
			}
			return nearest <= 1;
		}
	}

	// Walks straight to its destination in the ground plane, facing the way it goes.
	public class NavMeshAgent : Behaviour
	{
		public float speed;
		Vector3 _destination;
		bool _moving;
		public void SetDestination(Vector3 destination) { _destination = destination; _moving = true; }
		public void Stop() { _moving = false; }

		internal void Step()
		{
			Vector3 dir = _destination - transform.position;
			dir.y = 0;
			float dist = dir.magnitude;
			if (!_moving || dist < 0.001f) return;
			transform.position += dir * (Math.Min(speed * Time.deltaTime, dist) / dist);
			transform.rotation = Quaternion.LookRotation(dir);
		}
	}
}
