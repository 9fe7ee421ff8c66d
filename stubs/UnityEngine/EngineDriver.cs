// The engine stand-in's own driver (not a Unity name): what the host (the example, the tests) uses to play Unity's part.
// It registers scene builders and animation clips, marks prefabs, loads the first scene, steps one frame with a given
// delta time, and sets the mouse and keys for the next frame. The frame runs as Unity's player loop does:
// mouse events, Start, Update, coroutines, animations, LateUpdate, OnGUI, then destroys and scene loads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineDriver
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Object> s_toDestroy = new List<Object>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<(float time, Action action)> s_timers = new List<(float, Action)>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly List<string> s_sceneNames = new List<string>();
		internal static readonly Dictionary<string, Clip> s_clips = new Dictionary<string, Clip>();
		static int s_building;
		static string s_pendingLoad;
		internal static AsyncOperation s_asyncLoad;
		static GameObject s_mouseTarget;

		public static bool isQuit { get; internal set; }
		public static readonly List<Exception> exceptions = new List<Exception>();
		public static string persistentDataPath;
		internal static bool isBuilding => s_building > 0;

		// forgets every object, clip, scene and input: a fresh engine
		public static void reset()
		{
			s_objects.Clear();
			s_toDestroy.Clear();
			s_coroutines.Clear();
			s_timers.Clear();
			s_scenes.Clear();
			s_sceneNames.Clear();
			s_clips.Clear();
			s_pendingLoad = null;
			s_asyncLoad = null;
			s_mouseTarget = null;
			s_building = 0;
			isQuit = false;
			exceptions.Clear();
			Application.loadedLevelName = string.Empty;
			Time.time = 0;
			Time.deltaTime = 0;
			Time.frameCount = 0;
			Input.reset();
		}

		public static void registerScene(string p_name, Action p_builder)
		{
			s_scenes[p_name] = p_builder;
			if (!s_sceneNames.Contains(p_name)) s_sceneNames.Add(p_name);
		}

		// a clip: its length, the bool parameter that must stay true while it plays, and its events (time, method, int argument)
		public static void registerClip(string p_name, float p_length, string p_holdBool = null, params (float time, string method, int? argument)[] p_events)
		{
			List<(float, string, int?)> l_events = new List<(float, string, int?)>(p_events);
			l_events.Sort((a, b) => a.Item1.CompareTo(b.Item1));
			s_clips[p_name] = new Clip { name = p_name, length = p_length, holdBool = p_holdBool, events = l_events };
		}


		// a prefab is an asset: not in the scene, never found or updated, kept across loads
		public static void markPrefab(GameObject p_prefab)
		{
			p_prefab.m_isAsset = true;
			s_objects.Remove(p_prefab);
			foreach (Transform l_child in p_prefab.transform.m_children) markPrefab(l_child.gameObject);
		}

		public static void loadFirstScene(string p_name) => loadNow(p_name);

		public static IEnumerable<GameObject> liveObjects
		{
			get {
				foreach (GameObject l_go in s_objects.ToArray()) {
					if (!l_go.m_destroyed) yield return l_go;
				}
			}
		}

		public static IReadOnlyList<Component> componentsOf(GameObject p_go) => p_go.m_components;

		// ---- input for the next frame ----
		public static void setMouse(Vector3 p_position, bool p_pressed, int p_clickCount = 1)
		{
			Input.mousePosition = p_position;
			Input.s_nextMouse = p_pressed;
			Input.s_nextClickCount = p_clickCount;
		}

		public static void setAxis(string p_axis, float p_value) => Input.s_nextAxes[p_axis] = p_value;
		public static void setKeyUp(KeyCode p_key) => Input.s_nextKeysUp.Add(p_key);

		// ---- one frame ----
		public static void step(float p_deltaTime)
		{
			Time.deltaTime = p_deltaTime;
			Time.time += p_deltaTime;
			Time.frameCount++;
			Input.beginFrame();
			sendMouseEvents();
			runStarts();
			forEachScript("Update");
			runCoroutines();
			ClipPlayer.advanceAll(p_deltaTime);
			forEachScript("LateUpdate");
			// One Event per frame, with clickCount set only on the press frame, and OnGUI called
			// once; Unity calls OnGUI several times a frame, once per event such as layout,
			// repaint and each mouse event.
			Event.current = new Event { clickCount = Input.GetMouseButtonDown(0) ? Input.s_clickCount : 0 };
			forEachScript("OnGUI");
			runTimers();
			destroyQueued();
			if (s_asyncLoad != null) {
				s_asyncLoad.progress = Math.Min(0.9f, s_asyncLoad.progress + 0.15f);
				// Progress climbs 0.15 a frame and is held at 0.9, as Unity holds it before
				// activation; the scene then loads one frame after 0.9 is reached, where Unity's
				// timing follows the real load.
				if (s_asyncLoad.progress >= 0.9f && s_asyncLoad.framesWaited++ > 0) {
					AsyncOperation l_operation = s_asyncLoad;
					s_asyncLoad = null;
					loadNow(l_operation.sceneName);
					l_operation.progress = 1f;
					l_operation.isDone = true;
				}
			}
			if (s_pendingLoad != null) {
				string l_name = s_pendingLoad;
				s_pendingLoad = null;
				loadNow(l_name);
			}
		}

		internal static void requestLoad(string p_name) => s_pendingLoad = p_name;

		internal static AsyncOperation requestLoadAsync(string p_name)
		{
			s_asyncLoad = new AsyncOperation { sceneName = p_name };
			return s_asyncLoad;
		}

		internal static int sceneIndex(string p_name) => s_sceneNames.IndexOf(p_name);

		static void loadNow(string p_name)
		{
			if (!s_scenes.TryGetValue(p_name, out Action l_builder)) {
				Debug.LogError("Scene '" + p_name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject l_go in s_objects.ToArray()) {
				if (!rootOf(l_go).m_keep) destroyNow(l_go);
			}
			s_objects.RemoveAll(o => o.m_destroyed);
			Application.loadedLevelName = p_name;
			int l_first = s_objects.Count;
			s_building++;
			try {
				l_builder();
			} finally {
				s_building--;
			}
			List<GameObject> l_built = s_objects.GetRange(l_first, s_objects.Count - l_first);
			foreach (GameObject l_go in l_built) {
				if (!l_go.m_destroyed && !l_go.m_isAsset && l_go.activeInHierarchy) wakeObject(l_go);
			}
			foreach (GameObject l_go in s_objects.ToArray()) {
				// The index is the scene's place in registration order, standing for the build
				// index Unity passes.
				if (l_go.activeInHierarchy) l_go.SendMessage("OnLevelWasLoaded", sceneIndex(p_name));
			}
		}

		static GameObject rootOf(GameObject p_go)
		{
			Transform l_root = p_go.transform;
			while (l_root.parent != null) l_root = l_root.parent;
			return l_root.gameObject;
		}

		// ---- life cycle ----
		internal static void wake(Component p_component)
		{
			if (!(p_component is MonoBehaviour l_script) || l_script.m_destroyed) return;
			if (!l_script.m_awoken) {
				l_script.m_awoken = true;
				Messages.send(l_script, "Awake");
			}
			if (l_script.m_enabled && !l_script.m_onEnabled && l_script.gameObject.activeInHierarchy) {
				l_script.m_onEnabled = true;
				Messages.send(l_script, "OnEnable");
			}
		}

		internal static void sleep(Component p_component)
		{
			if (p_component is MonoBehaviour l_script && l_script.m_onEnabled) {
				l_script.m_onEnabled = false;
				Messages.send(l_script, "OnDisable");
			}
		}

		static void wakeObject(GameObject p_go)
		{
			foreach (Component l_component in p_go.m_components.ToArray()) wake(l_component);
		}

		// an object became active or inactive in the hierarchy: its scripts and its active children's get the messages
		internal static void propagateActive(GameObject p_go, bool p_active)
		{
			if (p_active) wakeObject(p_go);
			else foreach (Component l_component in p_go.m_components.ToArray()) sleep(l_component);
			foreach (Transform l_child in p_go.transform.m_children.ToArray()) {
				if (l_child.gameObject.m_active) propagateActive(l_child.gameObject, p_active);
			}
		}

		static bool isRunning(MonoBehaviour p_script) =>
			!p_script.m_destroyed && p_script.m_enabled && p_script.m_awoken && p_script.gameObject.activeInHierarchy;

		static List<MonoBehaviour> scripts()
		{
			List<MonoBehaviour> l_scripts = new List<MonoBehaviour>();
			foreach (GameObject l_go in s_objects.ToArray()) {
				if (l_go.m_destroyed || !l_go.activeInHierarchy) continue;
				foreach (Component l_component in l_go.m_components) {
					if (l_component is MonoBehaviour l_script) l_scripts.Add(l_script);
				}
			}
			return l_scripts;
		}

		// Start once before the first Update; objects made in a Start get theirs in the same pass
		static void runStarts()
		{
			bool l_any = true;
			while (l_any) {
				l_any = false;
				foreach (MonoBehaviour l_script in scripts()) {
					if (l_script.m_started || !isRunning(l_script)) continue;
					l_script.m_started = true;
					l_any = true;
					Messages.send(l_script, "Start");
				}
			}
		}

		static void forEachScript(string p_message)
		{
			foreach (MonoBehaviour l_script in scripts()) {
				if (l_script.m_started && isRunning(l_script)) Messages.send(l_script, p_message);
			}
		}

		static void runCoroutines()
		{
			foreach (Coroutine l_coroutine in s_coroutines.ToArray()) {
				MonoBehaviour l_owner = l_coroutine.owner;
				if (l_owner.m_destroyed || !l_owner.gameObject.activeInHierarchy) {
					l_coroutine.isDone = true;
				} else if (l_coroutine.yieldFrame < Time.frameCount) {
					l_coroutine.step();
				}
			}
			s_coroutines.RemoveAll(c => c.isDone);
		}

		static void runTimers()
		{
			foreach ((float time, Action action) l_timer in s_timers.ToArray()) {
				if (l_timer.time > Time.time) continue;
				s_timers.Remove(l_timer);
				l_timer.action();
			}
		}

		static void sendMouseEvents()
		{
			if (Input.GetMouseButtonDown(0)) {
				s_mouseTarget = pick(Input.mousePosition);
				if (s_mouseTarget != null) s_mouseTarget.SendMessage("OnMouseDown");
			}
			if (Input.GetMouseButtonUp(0) && s_mouseTarget != null) {
				GameObject l_target = s_mouseTarget;
				s_mouseTarget = null;
				if (l_target) l_target.SendMessage("OnMouseUp");
			}
		}

		// the nearest active object whose enabled collider holds the point under the mouse
		public static GameObject pick(Vector3 p_screenPoint)
		{
			Camera l_camera = Camera.main;
			if (l_camera == null) return null;
			Vector3 l_point = l_camera.ScreenToWorldPoint(p_screenPoint);
			GameObject l_nearest = null;
			float l_nearestZ = float.MaxValue;
			foreach (GameObject l_go in s_objects) {
				if (l_go.m_destroyed || !l_go.activeInHierarchy) continue;
				Collider l_collider = l_go.GetComponent<Collider>();
				if (l_collider == null || !l_collider.enabled) continue;
				Bounds l_bounds = l_collider.bounds;
				if (l_point.x < l_bounds.min.x || l_point.x > l_bounds.max.x || l_point.y < l_bounds.min.y || l_point.y > l_bounds.max.y) continue;
				// The smallest centre z wins, and bounds come from position and scale; Unity
				// raycasts from the camera and takes the first collider hit.
				if (l_bounds.center.z < l_nearestZ) {
					l_nearestZ = l_bounds.center.z;
					l_nearest = l_go;
				}
			}
			return l_nearest;
		}

		static void destroyQueued()
		{
			while (s_toDestroy.Count > 0) {
				Object[] l_queued = s_toDestroy.ToArray();
				s_toDestroy.Clear();
				foreach (Object l_object in l_queued) {
					if (l_object is GameObject l_go) {
						destroyNow(l_go);
					} else if (l_object is Component l_component) {
						sleep(l_component);
						l_component.m_destroyed = true;
						l_component.gameObject.m_components.Remove(l_component);
					} else if (l_object != null) {
						l_object.m_destroyed = true;
					}
				}
			}
			s_objects.RemoveAll(o => o.m_destroyed);
		}

		static void destroyNow(GameObject p_go)
		{
			if (p_go.m_destroyed) return;
			foreach (Transform l_child in p_go.transform.m_children.ToArray()) destroyNow(l_child.gameObject);
			// Scripts of an object destroyed here get neither OnDisable nor OnDestroy, while Unity
			// sends both to scripts that were active.
			p_go.m_destroyed = true;
			foreach (Component l_component in p_go.m_components) l_component.m_destroyed = true;
			p_go.transform.parent?.m_children.Remove(p_go.transform);
		}

		internal sealed class Clip
		{
			public string name;
			public float length;
			public string holdBool;
			public List<(float time, string method, int? argument)> events;
		}
	}
}
