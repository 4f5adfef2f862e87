// Stand-in for the runtime helpers of UnityScript and Boo that the converted scripts call, and for the
// namespaces the scripts name without using (UnityEngine.SceneManagement, UnityEngine.Rendering).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityScript.Lang
{
	/// <summary>
	/// Only length, Push, ToBuiltin and enumeration; UnityScript's Array also has Pop, Shift, Sort
	/// and more.
	/// </summary>
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();
		public int length => items.Count;
		public void Push(object value) => items.Add(value);
		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++) result.SetValue(items[i], i);
			return result;
		}
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object value) => ((IEnumerable)value).GetEnumerator();
		// UnityScript writes a changed value-type element back here; the scripts only read what they enumerate.
		public static void Update(IEnumerator enumerator, object value) { }
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			var cast = value.GetType().GetMethods().Concat(toType.GetMethods())
				.FirstOrDefault(m => (m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == toType && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
			return cast != null ? cast.Invoke(null, new[] { value }) : Convert.ChangeType(value, toType);
		}
	}
}

namespace UnityEngine.SceneManagement { public static class SceneManager { } }
namespace UnityEngine.Rendering { public static class GraphicsSettings { } }
