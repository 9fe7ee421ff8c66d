// Stand-in for Unity's built-in components and assets: renderers, colliders, text, sound, camera and animation.
// No renderer, physics or sound output stands behind them: they hold the state that the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class Material : Object { }

	public class AudioClip : Object
	{
		public float length;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}

	public class BoxCollider : Collider { }

	public class BoxCollider2D : Collider { }

	public class CircleCollider2D : Collider { }

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		float m_endTime = -1;

		// plays for the clip's length; nothing is heard
		public void Play() => m_endTime = Time.time + (clip != null ? clip.length : 0);
		public bool isPlaying => Time.time < m_endTime;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		// the active camera tagged MainCamera
		public static Camera main
		{
			get {
				foreach (GameObject l_go in EngineDriver.s_objects) {
					if (!l_go.m_destroyed && l_go.tag == "MainCamera" && l_go.activeInHierarchy && l_go.GetComponent<Camera>() is Camera l_camera && l_camera.enabled) return l_camera;
				}
				return null;
			}
		}

		float halfWidth => orthographicSize * Screen.width / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 l_center = transform.position;
			return new Vector3(l_center.x + (position.x / Screen.width * 2 - 1) * halfWidth,
				l_center.y + (position.y / Screen.height * 2 - 1) * orthographicSize, l_center.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l_center = transform.position;
			return new Vector3(((position.x - l_center.x) / halfWidth + 1) / 2 * Screen.width,
				((position.y - l_center.y) / orthographicSize + 1) / 2 * Screen.height, position.z - l_center.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
	}

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
	}

	public static class Resources
	{
		// missing art: a blank sprite named by its path
		public static T Load<T>(string path) where T : Object, new() => new T { name = path };
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		public static void LogException(Exception exception)
		{
			EngineDriver.exceptions.Add(exception);
			Console.Error.WriteLine("Exception: " + exception);
		}
	}

	public static class Handheld
	{
		public static void Vibrate() { }
	}

	// the stand-in's own base of Animation and Animator: a played clip lasts its length and sends its events
	// to the object's scripts at their times, as Unity's animation events do; an unknown clip plays for no time
	public class ClipPlayer : Behaviour
	{
		internal EngineDriver.Clip m_clip;
		internal float m_time;
		internal int m_nextEvent;

		internal bool playClip(string animation)
		{
			m_clip = EngineDriver.s_clips.TryGetValue(animation, out EngineDriver.Clip l_clip) && l_clip.length > 0 ? l_clip : null;
			m_time = 0;
			m_nextEvent = 0;
			return m_clip != null;
		}

		public bool isPlaying => m_clip != null;

		internal virtual float speedNow => 1f;
		internal virtual bool holds => m_clip.holdBool == null;

		internal void advance(float p_deltaTime)
		{
			if (m_clip == null || !enabled || speedNow == 0) return;
			if (!holds) {
				m_clip = null;
				return;
			}
			EngineDriver.Clip l_clip = m_clip;
			m_time += p_deltaTime * speedNow;
			while (m_clip == l_clip && m_nextEvent < l_clip.events.Count && l_clip.events[m_nextEvent].time <= m_time) {
				(float time, string method, int? argument) l_event = l_clip.events[m_nextEvent++];
				gameObject.SendMessage(l_event.method, l_event.argument);
			}
			if (m_clip == l_clip && m_time >= l_clip.length) m_clip = null;
		}

		internal static void advanceAll(float p_deltaTime)
		{
			List<ClipPlayer> l_playing = new List<ClipPlayer>();
			foreach (GameObject l_go in EngineDriver.s_objects.ToArray()) {
				if (l_go.m_destroyed || !l_go.activeInHierarchy) continue;
				foreach (Component l_component in l_go.m_components) {
					if (l_component is ClipPlayer l_animation && l_animation.m_clip != null) l_playing.Add(l_animation);
				}
			}
			foreach (ClipPlayer l_animation in l_playing) {
				if (!l_animation.m_destroyed) l_animation.advance(p_deltaTime);
			}
		}
	}

	public class Animation : ClipPlayer
	{
		public bool Play(string animation) => playClip(animation);
	}

	// Animator: plays clips by state name, with parameters; speed 0 or disabled holds the clip,
	// and a clip whose bool parameter turns false stops without its events
	public class Animator : ClipPlayer
	{
		readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();
		public float speed = 1f;

		internal override float speedNow => speed;
		internal override bool holds => m_clip.holdBool == null || GetBool(m_clip.holdBool);

		public void Play(string stateName) => playClip(stateName);
		public void SetBool(string name, bool value) => m_parameters[name] = value;
		public bool GetBool(string name) => m_parameters.TryGetValue(name, out object l_value) && (bool)l_value;
		public void SetInteger(string name, int value) => m_parameters[name] = value;
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public float fillAmount = 1f;
	}

	public class Text : Behaviour
	{
		public string text = string.Empty;
	}
}

// present because several scripts import it; nothing in it is called
namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
