// Stand-in for the Unity engine's built-in components and assets: renderers, physics, animator, canvas, particles, GUIText, gradients, sprites, fonts, text assets.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		internal Material copy() { return (Material)shallowCopy(); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Bounds bounds { get { return transform.bounds(); } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
	}

	public class Collider2D : Behaviour { }

	// OnCollisionEnter2D never reads its argument, so the contact carries nothing.
	public class Collision2D { }

	public class Rigidbody : Component { }

	public class Collider : Behaviour { }

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public float speed = 1;
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		// Switched off and on again, it starts from its controller's defaults: every bool false.
		internal override void reset() { bools.Clear(); }
	}

	public class Canvas : Behaviour { }

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	[RequireComponent(typeof(Renderer))]
	public class ParticleSystem : Component
	{
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Pause() { playing = false; }
		// No particles are simulated, so there are none to remove.
		public void Clear() { }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public Font font;
		public Material material = new Material();
		public Vector2 pixelOffset;
	}

	public class Gradient
	{
		public Color[] colors = { Color.white, Color.white };
		public Color Evaluate(float time)
		{
			float t = Mathf.Clamp01(time) * (colors.Length - 1);
			int i = (int)Mathf.Min(Mathf.Floor(t), colors.Length - 2);
			return Color.Lerp(colors[i], colors[i + 1], t - i);
		}
	}

	public class Sprite : Object { }

	public class Font : Object { }

	public class TextAsset : Object
	{
		public string text;
		public TextAsset(string text) { this.text = text; }
	}
}
