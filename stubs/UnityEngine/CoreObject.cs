// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and ScriptableObject, part of the Unity stand-in. Written from the engine rules in
// shared/STANDIN.md; the host loop that calls the messages is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed, destroying;

		public virtual string name { get { return objectName ?? ""; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
		/// <summary>
		/// Equals compares references only, so a destroyed object does not equal null here, unlike
		/// Unity, whose Equals follows the == rules and treats a destroyed object as equal to null.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj) Host.QueueDestroy(obj, t);
		}

		/// <summary>
		/// allowDestroyingAssets is ignored, so a prefab built by Host.Prefab is destroyed like any
		/// scene object, unlike Unity, which refuses to destroy an asset unless the flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
		{
			if (obj) Host.DestroyNow(obj);
		}

		public static T Instantiate<T>(T original) where T : Object { return Host.Clone(original, null, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Host.Clone(original, parent, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return Host.Clone(original, parent, worldPositionStays, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Host.Clone(original, null, true, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return Host.Clone(original, parent, true, position, rotation); }

		public static T FindObjectOfType<T>() where T : Object { return Host.Find(typeof(T)).FirstOrDefault() as T; }
		public static Object FindObjectOfType(Type type) { return Host.Find(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Host.Find(typeof(T)).Cast<T>().ToArray(); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			// The new instance gets no Awake or OnEnable here, unlike Unity, which sends both when
			// it creates a ScriptableObject.
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Serialization.FillDefaults(so);
			return so;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool activeState = true, isPrefab;
		string tagName = "Untagged";

		public int layer;
		/// <summary>
		/// Any string is taken as a tag and null becomes Untagged, unlike Unity, which throws for a
		/// tag that is not defined in the project.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }
		public Transform transform { get { return transformComponent; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeState; } }
		public bool activeInHierarchy
		{
			get { return activeState && !destroyed && (transformComponent.parentTransform == null || transformComponent.parentTransform.gameObject.activeInHierarchy); }
		}

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Host.objects.Add(this);
			transformComponent = new Transform();
			transformComponent.gameObject = this;
			components.Add(transformComponent);
		}

		public GameObject(string name, params Type[] types) : this(name)
		{
			foreach (var type in types) AddComponent(type);
		}

		public bool CompareTag(string value) { return tagName == value; }

		public void SetActive(bool value)
		{
			if (activeState == value) return;
			activeState = value;
			Host.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return ReplaceTransform(type);
			var component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			Serialization.FillDefaults(component);
			components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				Host.behaviours.Add(behaviour);
				Host.Refresh(this);
			}
			return component;
		}

		Component ReplaceTransform(Type type)
		{
			if (transformComponent.GetType() == type) return transformComponent;
			var old = transformComponent;
			var replacement = (Transform)Activator.CreateInstance(type, true);
			replacement.gameObject = this;
			replacement.CopyFrom(old);
			components[components.IndexOf(old)] = replacement;
			transformComponent = replacement;
			return replacement;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return InChildren(type, includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return InChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

		/// <summary>
		/// Inactive objects are searched too, unlike Unity's parameterless GetComponentInParent,
		/// which returns components only from active objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (var t = transformComponent; t != null; t = t.parentTransform)
			{
				var found = t.gameObject.GetComponent(typeof(T));
				if (found != null) return (T)(object)found;
			}
			return default(T);
		}

		internal IEnumerable<Component> InChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (var c in components.ToArray())
				if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
			foreach (var child in transformComponent.children.ToArray())
				foreach (var c in child.gameObject.InChildren(type, includeInactive)) yield return c;
		}

		internal IEnumerable<GameObject> Hierarchy()
		{
			yield return this;
			foreach (var child in transformComponent.children.ToArray())
				foreach (var go in child.gameObject.Hierarchy()) yield return go;
		}

		internal bool InPrefab
		{
			get
			{
				for (var t = transformComponent; t != null; t = t.parentTransform)
					if (t.gameObject.isPrefab) return true;
				return false;
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public bool CompareTag(string value) { return gameObject.CompareTag(value); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return gameObject.GetComponentInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		bool enabledState = true;
		public bool enabled
		{
			get { return enabledState; }
			set
			{
				if (enabledState == value) return;
				enabledState = value;
				if (this is MonoBehaviour behaviour) Host.RefreshBehaviour(behaviour);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enableSent, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { Host.StopCoroutines(c => c == routine); }
		/// <summary>
		/// Every behaviour's coroutines that share this enumerator are stopped, unlike Unity, which
		/// stops only those this behaviour started.
		/// </summary>
		public void StopCoroutine(IEnumerator routine) { Host.StopCoroutines(c => c.root == routine); }
		/// <summary>
		/// If the class chain has no method of that name with at most one parameter, the call is
		/// dropped silently when it falls due, unlike Unity, which logs an error.
		/// </summary>
		public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, time = Time.timeAsDouble + time }); }
	}

	/// <summary>Unity's serialisation rules: which fields a clone copies, and the values a new component gets.</summary>
	internal static class Serialization
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldsCache = new Dictionary<Type, FieldInfo[]>();

		internal static FieldInfo[] Fields(Type type)
		{
			if (fieldsCache.TryGetValue(type, out var result)) return result;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(Transform)) break;
				// The stand-in's own components keep their state in private fields too.
				bool standIn = t.Assembly == typeof(Serialization).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
					if (!standIn && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (IsSerializable(f.FieldType)) list.Add(f);
				}
			}
			return fieldsCache[type] = list.ToArray();
		}

		static bool IsSerializableClass(Type type)
		{
			return type.IsClass && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type) && !type.IsGenericType
				&& type.GetCustomAttribute<SerializableAttribute>() != null && type.Assembly != typeof(object).Assembly;
		}

		internal static bool IsSerializable(Type type)
		{
			if (type.IsArray) return type.GetArrayRank() == 1 && IsElement(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(type.GetGenericArguments()[0]);
			return IsElement(type);
		}

		static bool IsElement(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
			if (type.IsValueType) return !type.IsGenericType && type.GetCustomAttribute<SerializableAttribute>() != null;
			return IsSerializableClass(type);
		}

		static object NewInstance(Type type)
		{
			var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		}

		/// <summary>What deserialisation gives a new component: no null lists, arrays, strings or serializable class values.</summary>
		internal static void FillDefaults(object target, int depth = 0)
		{
			if (depth > 7) return;
			foreach (var f in Fields(target.GetType()))
			{
				if (f.GetValue(target) != null) continue;
				var type = f.FieldType;
				if (type == typeof(string)) f.SetValue(target, "");
				else if (type.IsArray) f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
				else if (type.IsGenericType) f.SetValue(target, Activator.CreateInstance(type));
				else if (IsSerializableClass(type))
				{
					var value = NewInstance(type);
					FillDefaults(value, depth + 1);
					f.SetValue(target, value);
				}
			}
		}

		internal static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth = 0)
		{
			foreach (var f in Fields(source.GetType()))
				f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || depth > 7) return value;
			if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			var type = value.GetType();
			// Structs are returned as they are, so an object reference or list inside a
			// serializable struct is neither remapped nor copied, unlike Unity's Instantiate,
			// which remaps references inside nested structs too.
			if (type.IsValueType || value is string) return value;
			if (value is Array array)
			{
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (value is IList list)
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (var item in list) copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			var instance = NewInstance(type);
			CopyFields(value, instance, map, depth + 1);
			return instance;
		}
	}
}
