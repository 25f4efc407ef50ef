// Stands in for Unity 4's rendering holders (Renderer and kin, ParticleSystem, TextMesh, GL, RenderSettings): they keep their values and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		// per-renderer copy on first access, as Unity does
		public Material material
		{
			get
			{
				if (sharedMaterial == null || sharedMaterial.owner != this) { sharedMaterial = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial); sharedMaterial.owner = this; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; if (value != null) value.owner = this; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public Color startColor = Color.white, endColor = Color.white;
		public float startWidth = 1, endWidth = 1;
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		/// <summary>
		/// An index past the end grows the array here, whereas Unity does not resize and rejects
		/// such an index.
		/// </summary>
		public void SetPosition(int index, Vector3 position) { if (index >= positions.Length) SetVertexCount(index + 1); positions[index] = position; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5, startWidth = 1, endWidth = 1;
	}

	public class ParticleSystem : Component
	{
		public float startSize = 1, startSpeed = 5;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	// Immediate-mode drawing: keeps the matrix stack, mode, colour and a count of vertices sent.
	public static class GL
	{
		public const int TRIANGLES = 4, TRIANGLE_STRIP = 5, QUADS = 7, LINES = 1;
		public static Matrix4x4 modelview = Matrix4x4.identity;
		static Stack<Matrix4x4> stack = new Stack<Matrix4x4>();
		public static int mode = -1, vertexCount;
		public static UnityEngine.Color color = UnityEngine.Color.white;
		public static Vector3 texCoord;
		public static void PushMatrix() { stack.Push(modelview); }
		public static void PopMatrix() { modelview = stack.Count > 0 ? stack.Pop() : Matrix4x4.identity; }
		public static void MultMatrix(Matrix4x4 m) { modelview = modelview * m; }
		public static void LoadIdentity() { modelview = Matrix4x4.identity; }
		public static void Begin(int m) { mode = m; }
		public static void End() { mode = -1; }
		public static void Color(UnityEngine.Color c) { color = c; }
		public static void TexCoord(Vector3 v) { texCoord = v; }
		public static void Vertex(Vector3 v) { vertexCount++; }
	}
}
