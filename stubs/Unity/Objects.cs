// Stand-in for Unity's object model: Object (destroyed objects compare equal to null), GameObject,
// Component, Behaviour, MonoBehaviour with coroutines, and the serializer's defaults and Instantiate copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	public class ExecuteInEditMode : Attribute { }

	public class Object
	{
		[SerializeField] string m_Name = "";
		internal bool destroyed;

		public virtual string name { get => m_Name; set => m_Name = value; }

		static bool Alive(Object o) => !(o is null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) && Alive(b) ? ReferenceEquals(a, b) : Alive(a) == Alive(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object x ? this == x : o == null && !Alive(this);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		// Destroyed at the end of the frame, as Unity does.
		public static void Destroy(Object obj) { if (Alive(obj)) PlayerLoop.toDestroy.Add(obj); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone.Copy(original, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone.Copy(original, position, rotation);

		public static Object FindObjectOfType(Type type) => PlayerLoop.objects.Where(o => o.inScene && o.activeInHierarchy)
			.SelectMany(o => o.components).FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal Transform m_Transform;
		[SerializeField] internal bool m_Active = true;
		public int layer;
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
		/// not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		internal bool inScene = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_Transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			m_Transform.gameObject = this;
			this.components.Add(m_Transform);
			PlayerLoop.objects.Add(this);
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		public bool activeSelf => m_Active;
		public bool activeInHierarchy => m_Active && (m_Transform.parent is null || m_Transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			bool was = activeInHierarchy;
			m_Active = value;
			if (was != activeInHierarchy) PlayerLoop.ActiveChanged(this, !was);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Serializer.Defaults(c, 0);
			c.gameObject = this;
			components.Add(c);
			PlayerLoop.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		// A name, or a path "A/B/C" from an object named A, among the active objects of the scene.
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in PlayerLoop.objects.OrderBy(o => o.transform.parent is null ? 0 : 1))
			{
				if (go.destroyed || !go.inScene || go.name != parts[0] || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				for (int i = 1; i < parts.Length && t != null; i++)
					t = t.children.FirstOrDefault(c => c.name == parts[i] && c.gameObject.activeSelf);
				if (t != null) return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] GameObject m_GameObject;
		public GameObject gameObject { get => m_GameObject; internal set => m_GameObject = value; }
		public Transform transform => m_GameObject.transform;
		public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
		public string tag => m_GameObject.tag;
		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field, so turning a behaviour off or on sends no OnDisable or OnEnable,
		/// unlike Unity, where enabled is a property that sends them.
		/// </summary>
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string method;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal int yieldFrame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;
		[NonSerialized] internal Dictionary<string, Action> messages;

		public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.First(x => x.Name == methodName && x.GetParameters().Length == (value == null ? 0 : 1));
			var routine = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
			return PlayerLoop.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in PlayerLoop.coroutines) if (c.owner == (object)this && c.method == methodName) c.done = true;
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in PlayerLoop.coroutines) if (c.owner == (object)this) c.done = true;
		}
		public static void print(object message) => Debug.Log(message);
	}

	// Unity's serializer: which fields it keeps, the defaults it gives them, and the copy that Instantiate makes.
	static class Serializer
	{
		internal static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						yield return f;
		}

		internal static bool IsPlainClass(Type t) =>
			t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && t != typeof(string);

		// A component's serialized strings, arrays and [Serializable] class fields are never null.
		internal static void Defaults(object o, int depth)
		{
			// Strings, arrays and nested objects below depth 7 are left null in this stub, whereas
			// Unity's serializer fills them down to a depth of 10.
			if (depth > 7) return;
			foreach (FieldInfo f in Fields(o.GetType()))
			{
				object v = f.GetValue(o);
				if (v == null)
				{
					if (f.FieldType == typeof(string)) f.SetValue(o, "");
					else if (f.FieldType.IsArray) f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (IsPlainClass(f.FieldType) && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
					{
						v = Activator.CreateInstance(f.FieldType);
						f.SetValue(o, v);
					}
				}
				if (v != null && IsPlainClass(f.FieldType)) Defaults(v, depth + 1);
			}
		}

		internal static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object obj) return map.TryGetValue(obj, out Object mapped) ? mapped : v;
			if (v is Array a && !(v is string))
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (v != null && IsPlainClass(v.GetType()))
			{
				object copy = Activator.CreateInstance(v.GetType(), true);
				CopyFields(v, copy, map);
				return copy;
			}
			return v;
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}
	}

	static class Clone
	{
		internal static Object Copy(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject root = original is Component c ? c.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Shell(root, null, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component from) Serializer.CopyFields(from, pair.Value, map);
			copy.name = root.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			PlayerLoop.Entered(copy);
			return map[original];
		}

		static GameObject Shell(GameObject from, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(from.name, from.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			go.inScene = false;
			go.m_Active = from.m_Active;
			go.layer = from.layer;
			go.tag = from.tag;
			map[from] = go;
			map[from.transform] = go.transform;
			if (parent != null) go.transform.AttachTo(parent);
			foreach (Component c in from.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go;
				go.components.Add(n);
				PlayerLoop.Added(n);
				map[c] = n;
			}
			foreach (Transform child in from.transform.children.ToList()) Shell(child.gameObject, go.transform, map);
			return go;
		}
	}
}
