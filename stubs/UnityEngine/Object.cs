// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour, Transform):
// a plain engine that runs the scripts. Objects live in EngineDriver's list; a prefab is an asset outside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string m_name = string.Empty;
		internal bool m_destroyed;

		public virtual string name { get => m_name; set => m_name = value; }

		static bool isNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;

		// a destroyed object compares equal to null, as in Unity
		public static bool operator ==(Object a, Object b)
		{
			bool l_aNull = isNull(a), l_bNull = isNull(b);
			if (l_aNull || l_bNull) return l_aNull && l_bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !isNull(o);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
		/// <summary>
		/// Gives the bare name. Unity's ToString also appends the type in parentheses after the
		/// name.
		/// </summary>
		public override string ToString() => name;

		public static T Instantiate<T>(T original) where T : Object => Cloner.instantiate(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			Cloner.instantiate(original, position, rotation);

		// the object goes at the end of the frame
		public static void Destroy(Object obj)
		{
			if (!isNull(obj)) EngineDriver.s_toDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// A child object is handled here by walking up to its root and marking that root as
			// kept. Unity only logs a warning for an object that is not a root and keeps nothing.
			GameObject l_go = target is Component c ? c.gameObject : target as GameObject;
			Transform l_root = l_go.transform;
			while (l_root.parent != null) l_root = l_root.parent;
			l_root.gameObject.m_keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		internal bool m_keep;
		internal bool m_isAsset;
		/// <summary>
		/// Any string is accepted as a tag in this stub. Unity throws when the tag being set is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			m_components.Add(transform);
			EngineDriver.s_objects.Add(this);
		}

		public bool activeSelf => m_active;
		public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool isLive => !m_destroyed && !m_isAsset;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			Component l_component = (Component)Activator.CreateInstance(componentType, true);
			l_component.gameObject = this;
			m_components.Add(l_component);
			if (isLive && !EngineDriver.isBuilding && activeInHierarchy) EngineDriver.wake(l_component);
			return l_component;
		}

		public T GetComponent<T>()
		{
			foreach (Component l_component in m_components) {
				if (l_component is T l_found && !l_component.m_destroyed) return l_found;
			}
			return default(T);
		}

		public void SetActive(bool value)
		{
			if (m_active == value) return;
			bool l_was = activeInHierarchy;
			m_active = value;
			if (isLive && !EngineDriver.isBuilding && l_was != activeInHierarchy) EngineDriver.propagateActive(this, value);
		}

		/// <summary>
		/// Compares only the whole name here. Unity's Find also treats a name containing '/' as a
		/// path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject l_go in EngineDriver.s_objects) {
				if (!l_go.m_destroyed && l_go.name == name && l_go.activeInHierarchy) return l_go;
			}
			return null;
		}

		/// <summary>
		/// When no script on the object has the method, this stub does nothing. Unity's default
		/// SendMessageOptions.RequireReceiver logs an error in that case.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component l_component in m_components.ToArray()) {
				if (l_component is MonoBehaviour l_script) Messages.send(l_script, methodName, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		internal bool m_awoken;
		internal bool m_onEnabled;

		public bool enabled
		{
			get => m_enabled;
			set {
				if (m_enabled == value) return;
				m_enabled = value;
				if (!gameObject.isLive || EngineDriver.isBuilding || !gameObject.activeInHierarchy || !m_awoken) return;
				if (value) EngineDriver.wake(this); else EngineDriver.sleep(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;

		/// <summary>
		/// Starts the routine even when the object is inactive or the script is disabled. Unity
		/// refuses to start a coroutine on an inactive object and logs an error instead.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine l_coroutine = new Coroutine { owner = this, routine = routine };
			l_coroutine.step();
			if (!l_coroutine.isDone) EngineDriver.s_coroutines.Add(l_coroutine);
			return l_coroutine;
		}

		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool isDone;
		internal int yieldFrame;

		// runs the routine up to its next yield, which waits one frame
		internal void step()
		{
			bool l_more;
			try {
				l_more = routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				l_more = false;
			}
			isDone = !l_more;
			yieldFrame = Time.frameCount;
		}
	}

	public class Transform : Component
	{
		Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get => m_parent;
			set => SetParent(value, true);
		}

		public void SetParent(Transform p_parent, bool worldPositionStays = true)
		{
			Vector3 l_position = position;
			Quaternion l_rotation = rotation;
			m_parent?.m_children.Remove(this);
			m_parent = p_parent;
			p_parent?.m_children.Add(this);
			if (worldPositionStays) {
				position = l_position;
				rotation = l_rotation;
			}
		}

		public int childCount => m_children.Count;
		public Transform GetChild(int index) => m_children[index];

		public Vector3 position
		{
			get => m_parent == null ? localPosition : m_parent.TransformPoint(localPosition);
			set => localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => m_parent == null ? localRotation : m_parent.rotation * localRotation;
			set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);

		public Vector3 TransformPoint(Vector3 p_local)
		{
			Vector3 l_inParent = localPosition + localRotation * Vector3.Scale(localScale, p_local);
			return m_parent == null ? l_inParent : m_parent.TransformPoint(l_inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 p_world)
		{
			Vector3 l_inParent = m_parent == null ? p_world : m_parent.InverseTransformPoint(p_world);
			Vector3 l_local = Quaternion.Inverse(localRotation) * (l_inParent - localPosition);
			return new Vector3(divide(l_local.x, localScale.x), divide(l_local.y, localScale.y), divide(l_local.z, localScale.z));
		}

		static float divide(float a, float b) => b == 0 ? 0 : a / b;

		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion l_turn = Quaternion.AngleAxis(angle, axis);
			position = point + l_turn * (position - point);
			rotation = l_turn * rotation;
		}
	}

	/// <summary>
	/// This stub adds nothing to Transform. Unity's RectTransform has members of its own, such as
	/// anchors, pivot and sizeDelta.
	/// </summary>
	public sealed class RectTransform : Transform { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The required type is ignored, so AddComponent adds nothing extra. Unity adds the
		/// required component automatically when it is missing.
		/// </summary>
		public RequireComponent(Type requiredComponent) { }
	}

	// Unity messages, sent by name to private or public methods, as Unity does
	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo find(Type p_type, string p_name)
		{
			if (s_methods.TryGetValue((p_type, p_name), out MethodInfo l_method)) return l_method;
			for (Type l_type = p_type; l_method == null && l_type != null && l_type != typeof(MonoBehaviour); l_type = l_type.BaseType) {
				foreach (MethodInfo l_candidate in l_type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (l_candidate.Name == p_name && l_candidate.GetParameters().Length <= 1) {
						l_method = l_candidate;
						break;
					}
				}
			}
			s_methods[(p_type, p_name)] = l_method;
			return l_method;
		}

		internal static bool has(MonoBehaviour p_script, string p_name) => find(p_script.GetType(), p_name) != null;

		internal static void send(MonoBehaviour p_script, string p_name, object p_value = null)
		{
			MethodInfo l_method = find(p_script.GetType(), p_name);
			if (l_method == null || p_script.m_destroyed) return;
			ParameterInfo[] l_parameters = l_method.GetParameters();
			object[] l_arguments = l_parameters.Length == 0 ? null : new object[] { p_value ?? defaultOf(l_parameters[0].ParameterType) };
			try {
				l_method.Invoke(p_script, l_arguments);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}

		static object defaultOf(Type p_type) => p_type.IsValueType ? Activator.CreateInstance(p_type) : null;
	}

	// Instantiate: clones a whole hierarchy with every component, as Unity does
	static class Cloner
	{
		internal static T instantiate<T>(T p_original, Vector3? p_position, Quaternion? p_rotation) where T : Object
		{
			GameObject l_source = p_original is Component c ? c.gameObject : p_original as GameObject;
			Dictionary<Object, Object> l_map = new Dictionary<Object, Object>();
			GameObject l_clone = cloneObject(l_source, null, l_map);
			l_clone.name = l_source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> l_pair in new List<KeyValuePair<Object, Object>>(l_map)) {
				if (l_pair.Key is Component l_from && !(l_from is Transform)) copyFields(l_from, l_pair.Value, l_map);
			}
			if (p_position.HasValue) l_clone.transform.position = p_position.Value;
			if (p_rotation.HasValue) l_clone.transform.rotation = p_rotation.Value;
			if (!EngineDriver.isBuilding && l_clone.activeInHierarchy) EngineDriver.propagateActive(l_clone, true);
			return (T)l_map[p_original];
		}

		static GameObject cloneObject(GameObject p_source, Transform p_parent, Dictionary<Object, Object> p_map)
		{
			GameObject l_clone = new GameObject(p_source.name) { tag = p_source.tag, m_active = p_source.m_active };
			p_map[p_source] = l_clone;
			p_map[p_source.transform] = l_clone.transform;
			Transform l_transform = l_clone.transform;
			if (p_parent != null) l_transform.SetParent(p_parent, false);
			l_transform.localPosition = p_source.transform.localPosition;
			l_transform.localRotation = p_source.transform.localRotation;
			l_transform.localScale = p_source.transform.localScale;
			foreach (Component l_component in p_source.m_components) {
				if (l_component is Transform) continue;
				Component l_copy = (Component)Activator.CreateInstance(l_component.GetType(), true);
				l_copy.gameObject = l_clone;
				if (l_component is Behaviour l_behaviour) ((Behaviour)l_copy).m_enabled = l_behaviour.m_enabled;
				l_clone.m_components.Add(l_copy);
				p_map[l_component] = l_copy;
			}
			foreach (Transform l_child in p_source.transform.m_children) cloneObject(l_child.gameObject, l_transform, p_map);
			return l_clone;
		}

		// public and [SerializeField] fields are copied; private fields keep their initial values
		internal static void copyFields(object p_from, object p_to, Dictionary<Object, Object> p_map)
		{
			for (Type l_type = p_from.GetType(); l_type != typeof(MonoBehaviour) && l_type != typeof(Behaviour) && l_type != typeof(Component) && l_type != typeof(object); l_type = l_type.BaseType) {
				foreach (FieldInfo l_field in l_type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (l_field.IsInitOnly || l_field.IsNotSerialized) continue;
					if (!l_field.IsPublic && !l_field.IsDefined(typeof(SerializeField))) continue;
					if (isCopied(l_field.FieldType)) l_field.SetValue(p_to, cloneValue(l_field.GetValue(p_from), p_map));
				}
			}
		}

		static bool isCopied(Type p_type) => p_type.IsValueType || p_type == typeof(string) || typeof(Object).IsAssignableFrom(p_type)
			|| p_type.IsArray || (p_type.IsGenericType && p_type.GetGenericTypeDefinition() == typeof(List<>)) || p_type.IsSerializable;

		static object cloneValue(object p_value, Dictionary<Object, Object> p_map)
		{
			switch (p_value) {
				case null: return null;
				case Object l_object: return p_map.TryGetValue(l_object, out Object l_mapped) ? l_mapped : l_object;
				case string _: return p_value;
				case Array l_array:
					Array l_newArray = Array.CreateInstance(l_array.GetType().GetElementType(), l_array.Length);
					for (int i = 0; i < l_array.Length; i++) l_newArray.SetValue(cloneValue(l_array.GetValue(i), p_map), i);
					return l_newArray;
				case IList l_list:
					IList l_newList = (IList)Activator.CreateInstance(l_list.GetType());
					foreach (object l_item in l_list) l_newList.Add(cloneValue(l_item, p_map));
					return l_newList;
			}
			Type l_type = p_value.GetType();
			if (l_type.IsValueType) return p_value;
			object l_copy = RuntimeHelpers.GetUninitializedObject(l_type);
			for (Type t = l_type; t != null && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo l_field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					l_field.SetValue(l_copy, cloneValue(l_field.GetValue(p_value), p_map));
				}
			}
			return l_copy;
		}
	}
}
