// Stands in for the Unity engine's built-in components and assets: renderers, materials, meshes, text, camera, physics and audio.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name yields a new Shader; Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Cubemap : Texture { }

	public class Material : Object
	{
		Dictionary<string, object> properties = new Dictionary<string, object>();
		public Vector2 mainTextureScale = Vector2.one;

		public Material(string name) { this.name = name; }
		public Color color { get => properties.TryGetValue("_Color", out var c) ? (Color)c : Color.white; set => properties["_Color"] = value; }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Texture GetTexture(string property) => properties.TryGetValue(property, out var t) ? (Texture)t : null;
		public void SetTexture(string property, Texture texture) => properties[property] = texture;
		public float GetFloat(string property) => properties.TryGetValue(property, out var f) ? (float)f : 0;
		public void SetFloat(string property, float value) => properties[property] = value;

		internal override Object Copy()
		{
			var m = (Material)base.Copy();
			m.properties = new Dictionary<string, object>(properties);
			return m;
		}
	}

	public class Mesh : Object
	{
		Vector3[] points = new Vector3[0];
		public Vector3[] vertices { get => (Vector3[])points.Clone(); set => points = (Vector3[])value.Clone(); }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>
		/// A plain field that returns the assigned material itself; Unity's Renderer.material
		/// copies a shared material on first read.
		/// </summary>
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text;
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		// A plain orthographic mapping: the screen's centre is the camera's position, its height 2 * orthographicSize.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = 2 * orthographicSize / Screen.height;
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, p.z);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		Vector3 force;

		public void AddForce(Vector3 f) => force += f;

		internal void Step(float dt)
		{
			// Only added forces change velocity; unlike Unity, no gravity applies and the position
			// never moves.
			velocity += force / mass * dt;
			force = Vector3.zero;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger, enabled = true;
	}

	public class BoxCollider : Collider { }

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Host.Log("sound " + name + " plays");
		}

		public void Stop()
		{
			isPlaying = false;
			Host.Log("sound " + name + " stops");
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
		public static bool pause;
	}

	public class Canvas : Behaviour
	{
		public static void ForceUpdateCanvases() => Host.Layout();
	}
}
