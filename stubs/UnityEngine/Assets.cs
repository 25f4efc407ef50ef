// Stands in for Unity 4's asset types (Texture, Texture2D, TextAsset, AudioClip, Shader, Material, Mesh): they hold their values.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D() : this(1, 1) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class TextAsset : Object
	{
		string t;
		public TextAsset() : this("") { }
		public TextAsset(string text) { t = text; }
		public string text => t;
		public byte[] bytes => Encoding.UTF8.GetBytes(t);
		public override string ToString() => t;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here. Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		public Shader shader;
		internal Renderer owner;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Vector2 mainTextureScale = Vector2.one, mainTextureOffset;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; mainTextureScale = source.mainTextureScale; mainTextureOffset = source.mainTextureOffset;
			colors = new Dictionary<string, Color>(source.colors); floats = new Dictionary<string, float>(source.floats); textures = new Dictionary<string, Texture>(source.textures);
		}
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string prop, Color c) { colors[prop] = c; }
		public Color GetColor(string prop) => colors.TryGetValue(prop, out Color c) ? c : Color.white;
		public void SetFloat(string prop, float f) { floats[prop] = f; }
		public float GetFloat(string prop) => floats.TryGetValue(prop, out float f) ? f : 0;
		public void SetTexture(string prop, Texture t) { textures[prop] = t; }
		public Texture GetTexture(string prop) => textures.TryGetValue(prop, out Texture t) ? t : null;
		/// <summary>
		/// This is true only for properties set on this material. Unity asks the shader whether it
		/// declares the property.
		/// </summary>
		public bool HasProperty(string prop) => colors.ContainsKey(prop) || floats.ContainsKey(prop) || textures.ContainsKey(prop);
		public int passCount = 1, lastPass;
		public bool SetPass(int pass) { lastPass = pass; return pass < passCount; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int vertexCount => vertices.Length;
	}
}
