// The start: the host's part of Unity's player. It builds the scene, wakes it, then takes the player's
// input as typed commands, one a line, each running the frame it takes effect in (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Host
{
	// The game's static fields as a new process has them.
	static readonly (FieldInfo field, object value)[] initialState = InitialState();
	static (FieldInfo, object)[] InitialState()
	{
		var state = new System.Collections.Generic.List<(FieldInfo, object)>();
		foreach (Type t in typeof(Globals).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) state.Add((f, f.GetValue(null)));
		}
		return state.ToArray();
	}

	public static void Start(bool gui)
	{
		foreach (var (field, value) in initialState) field.SetValue(null, value);
		PlayerLoop.Reset();
		DeathPipeScene.Build(gui);
		PlayerLoop.Load();
	}

	public static int Main(string[] args)
	{
		Start(args.Contains("--gui"));
		string line;
		while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
		{
			string output = Run(line);
			if (output.Length > 0) Console.Write(output);
		}
		PlayerPrefs.Save();
		return 0;
	}

	// Runs one command; what it shows is returned.
	public static string Run(string line)
	{
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		string rest = words.Length > 1 ? words[1] : "";
		string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			case "frames":
				for (int i = int.Parse(rest); i > 0 && !PlayerLoop.quit; i--) PlayerLoop.Frame();
				return "";
			case "key": Input.PressKey(Enum.Parse<KeyCode>(rest)); break;
			case "mouse": Input.Touch(args[0], Number(args[1]), Number(args[2])); break;
			case "tilt": Input.Tilt(Number(rest)); break;
			case "type":
				if (!TouchScreenKeyboard.Type(rest)) return "no keyboard is open\n";
				break;
			case "call": Call(rest); break;
			case "show":
				GameObject go = Find(rest);
				return go ? Show(go.transform, "") : "no object " + rest + "\n";
			case "gui": return string.Concat(GUI.Drawn.Select(d => d + "\n"));
			case "quit": Application.Quit(); return "";
			default: return "unknown command: " + words[0] + "\n";
		}
		PlayerLoop.Frame();
		return "";
	}

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	// What a UI event does: calls the method on the object and on its components that have it.
	// The last word is the argument when the method takes one; a path may hold spaces.
	static void Call(string rest)
	{
		string[] words = rest.Split(' ');
		for (int split = words.Length - 1; split >= 1; split--)
		{
			GameObject target = Find(string.Join(" ", words.Take(split)));
			if (!target) continue;
			string method = words[split];
			string arg = split + 1 < words.Length ? string.Join(" ", words.Skip(split + 1)) : null;
			foreach (object c in target.GetComponents<Component>().Prepend<object>(target))
			{
				MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
				if (m != null) m.Invoke(c, arg == null ? null : new[] { Argument(arg, m.GetParameters()[0].ParameterType) });
			}
			return;
		}
		Debug.LogError("call: no object in " + rest);
	}

	static object Argument(string arg, Type type)
	{
		if (arg.StartsWith("@"))
		{
			GameObject go = Find(arg.Substring(1));
			return type == typeof(GameObject) ? go : (object)go.GetComponent(type);
		}
		return type == typeof(string) ? arg : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
	}

	// An object by its path from the root, whether it is active or not, as the editor's references are.
	public static GameObject Find(string path)
	{
		string[] parts = path.Trim('/').Split('/');
		GameObject root = PlayerLoop.Roots().FirstOrDefault(o => o.name == parts[0]);
		Transform t = root ? root.transform : null;
		for (int i = 1; i < parts.Length && t != null; i++)
			t = t.Find(parts[i]);
		return t ? t.gameObject : null;
	}

	// The object and its active children: names, components, the text that a Text or TextMesh shows,
	// where it is (position, rotation in Euler angles) and the colour of a renderer's material (its light colour too).
	public static string Show(Transform t, string indent)
	{
		var s = new StringBuilder(indent + t.name + (t.gameObject.activeInHierarchy ? "" : " (inactive)") + " [" +
			string.Join(", ", t.gameObject.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name)) + "]");
		string text = t.GetComponent<UnityEngine.UI.Text>()?.text ?? t.GetComponent<TextMesh>()?.text;
		if (!string.IsNullOrEmpty(text)) s.Append(" \"" + text + "\"");
		s.Append(" at " + t.position + " rot " + t.eulerAngles);
		Material material = t.GetComponent<Renderer>()?.sharedMaterial;
		if (material != null)
			s.Append(" colour " + material.color + (material.HasProperty("_LightColor") ? " light " + material.GetColor("_LightColor") : ""));
		s.Append("\n");
		foreach (Transform child in t)
			if (child.gameObject.activeSelf) s.Append(Show(child, indent + "  "));
		return s.ToString();
	}
}
