// Scene `Movie`: a cut scene (cutSceneScript) with its picture, subtitles, voice and music sources and a fader, seen by an orthographic camera.
using UnityEngine;

namespace Player
{
	public static class MovieScene
	{
		public static void Setup()
		{
			GameObject cam = Scene.Obj("Main Camera", null, "MainCamera");
			cam.transform.position = new Vector3(0, 0, -10);
			Camera c = cam.AddComponent<Camera>();
			c.orthographic = true; c.orthographicSize = 5.4f;

			GameObject go = Scene.Obj("CutScene");
			cutSceneScript cs = go.AddComponent<cutSceneScript>();
			cs.gameskin = new GUISkin { name = "MovieSkin" };
			cs.music = Scene.Obj("Music", go.transform).AddComponent<AudioSource>();
			cs.music.clip = new AudioClip { name = "music" };
			cs.audioS = Scene.Obj("Voice", go.transform).AddComponent<AudioSource>();
			// the picture plane faces the camera: the subtitles' (x, 0, y) place in it is (x, y) on screen
			cs.img = Scene.Obj("Image", go.transform).transform;
			cs.img.localEulerAngles = new Vector3(-90, 0, 0);
			cs.pic = Scene.Obj("Picture", cs.img).transform;
			cs.pic.gameObject.AddComponent<MeshRenderer>();
			cs.textT = Scene.Obj("Subtitles", cs.img).transform;
			cs.texts = new[] { Scene.Obj("SubtitleShadow", cs.textT).AddComponent<TextMesh>(), Scene.Obj("Subtitle", cs.textT).AddComponent<TextMesh>() };
			GameObject fade = Scene.Obj("Fade", cam.transform);
			fade.transform.localPosition = new Vector3(0, 0, 1);
			fade.AddComponent<MeshRenderer>();
			cs.fade = fade.AddComponent<FadeSc>();
		}
	}
}
