// Stand-in for UnityEngine.Camera: perspective/orthographic projection between world and screen, Camera.main, allCameras.
using System.Linq;

namespace UnityEngine
{
	public class Camera : MonoBehaviour
	{
		public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public bool orthographic;
		public Color backgroundColor;

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		/// <summary>
		/// This is always the whole screen here. Unity scales it by the camera's viewport rect.
		/// </summary>
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); } }
		public static Camera[] allCameras
		{
			get { return Engine.AllObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Camera>()).Where(c => c.enabled).ToArray(); }
		}

		// Camera space here looks along +z (the transform's forward); the matrices below use Unity's -z convention.
		float halfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = halfHeight(l.z);
			return new Vector3((l.x / (h * aspect) + 1) * 0.5f * pixelWidth, (l.y / h + 1) * 0.5f * pixelHeight, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			float h = halfHeight(s.z);
			Vector3 l = new Vector3((2 * s.x / pixelWidth - 1) * h * aspect, (2 * s.y / pixelHeight - 1) * h, s.z);
			return transform.position + transform.rotation * l;
		}
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 o = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.forward : o - transform.position);
		}
		public Matrix4x4 cameraToWorldMatrix { get { return Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1, 1, -1)); } }
		public Matrix4x4 worldToCameraMatrix { get { return cameraToWorldMatrix.inverse; } }
	}
}
