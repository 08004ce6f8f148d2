// A stand-in for the Unity engine: materials, textures, meshes, renderers and cameras. Nothing is drawn;
// renderers only track visibility against the main camera's view.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() : this("New Material") { }
		public Material(string name) { this.name = name; }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public void SetColor(string propertyName, Color value)
		{
			if (propertyName == "_Color")
				color = value;
			else
				colors[propertyName] = value;
		}

		// An unset colour reads as black.
		public Color GetColor(string propertyName)
		{
			Color c;
			return propertyName == "_Color" ? color : colors.TryGetValue(propertyName, out c) ? c : Color.black;
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object { }

	public class Mesh : Object
	{
		public Vector3[] vertices, normals;
		public Vector2[] uv;
		public int[] triangles;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		[SerializeField] Material[] shared = new Material[0];
		readonly List<Material> owned = new List<Material>();
		bool wasVisible;

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set
			{
				if (shared.Length == 0)
					shared = new Material[1];
				shared[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// The first read gives this renderer its own copy of the shared material, as the engine does.
		public Material material
		{
			get { return shared.Length > 0 ? Own(0) : null; }
			set
			{
				sharedMaterial = value;
				owned.Add(value);
			}
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < shared.Length; i++)
					Own(i);
				return (Material[])shared.Clone();
			}
			set
			{
				sharedMaterials = value;
				owned.AddRange(shared);
			}
		}

		Material Own(int i)
		{
			Material m = shared[i];
			if (ReferenceEquals(m, null) || owned.Exists(o => ReferenceEquals(o, m)))
				return m;
			m = new Material(m);
			m.name += " (Instance)";
			owned.Add(m);
			shared[i] = m;
			return m;
		}

		/// <summary>
		/// This tests only the transform's position against Camera.main. Unity's isVisible uses the
		/// renderer's bounds and counts any camera, including the scene view.
		/// </summary>
		public bool isVisible { get { return Visible(Camera.main); } }

		bool Visible(Camera cam)
		{
			return enabled && this && gameObject.activeInHierarchy && cam != null && cam.InViewport(transform.position);
		}

		// Sends OnBecameInvisible where a renderer that was visible at the last check no longer is.
		internal static void CheckVisibility()
		{
			Camera cam = Camera.main;
			foreach (GameObject go in Host.SceneObjects())
				foreach (Renderer r in go.GetComponents<Renderer>())
				{
					if (!go.activeInHierarchy)
					{
						r.wasVisible = false;
						continue;
					}
					bool now = r.Visible(cam);
					if (now == r.wasVisible)
						continue;
					r.wasVisible = now;
					// Only the change to invisible is sent here. Unity also sends OnBecameVisible
					// when a renderer comes into view.
					if (!now && go.activeInHierarchy)
						go.SendMessage("OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
				}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public Color startColor = Color.white, endColor = Color.white;

		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;

		// The first enabled camera on an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.SceneObjects())
					if (go.tag == "MainCamera" && go.activeInHierarchy)
						foreach (Camera c in go.GetComponents<Camera>())
							if (c.enabled)
								return c;
				return null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		float HalfHeight(float depth) { return depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.PI / 180f); }

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z), w = h * aspect;
			return transform.position + transform.rotation * new Vector3((position.x * 2 - 1) * w, (position.y * 2 - 1) * h, position.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(local.z), w = h * aspect;
			return new Vector3(w == 0 ? 0.5f : local.x / (2 * w) + 0.5f, h == 0 ? 0.5f : local.y / (2 * h) + 0.5f, local.z);
		}

		internal bool InViewport(Vector3 world)
		{
			Vector3 v = WorldToViewportPoint(world);
			return v.z > nearClipPlane && v.z < farClipPlane && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
		}
	}
}
