// Stand-in for Unity's platform services: Time (simulated, 1/60 s a frame), Debug, Application,
// PlayerPrefs (kept in the file that PLAYERPREFS_FILE names), WWW (a real HTTP GET that follows http_proxy)
// and SystemInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) => Write(message?.ToString(), LogType.Log);
		public static void LogError(object message) => Write(message?.ToString(), LogType.Error);
		public static void LogException(Exception e) => Write(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, LogType.Exception);
		// Nothing is rendered here, so there is no line to draw.
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		static void Write(string text, LogType type)
		{
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			Application.Raise(text, type);
		}
	}

	public enum SystemLanguage { English, Russian }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		/// <summary>
		/// The stack trace passed to listeners is always empty in this stub, where Unity can pass
		/// the trace of the logging call.
		/// </summary>
		internal static void Raise(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);

		// A device would open the browser or the store; here the URL is logged.
		public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
		public static void Quit() { Debug.Log("Application.Quit"); PlayerLoop.quit = true; }

		public static SystemLanguage systemLanguage =>
			(Environment.GetEnvironmentVariable("LC_ALL") ?? Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ru")
				? SystemLanguage.Russian : SystemLanguage.English;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
				using (var md5 = System.Security.Cryptography.MD5.Create())
					return string.Concat(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(id)).Select(b => b.ToString("x2")));
			}
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		internal static bool loaded;

		static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ??
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "deathpipe", "playerprefs");

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (loaded) return prefs;
				loaded = true;
				prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
						prefs[key] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return prefs;
			}
		}

		/// <summary>
		/// Only this call writes the file; Unity also saves PlayerPrefs when the application quits,
		/// which Quit here does not do.
		/// </summary>
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllLines(FilePath, Prefs.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" +
				Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}

		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void SetInt(string key, int value) => Prefs[key] = value;
		public static void SetFloat(string key, float value) => Prefs[key] = value;
		public static void SetString(string key, string value) => Prefs[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
	}

	// A coroutine that yields a WWW resumes in a later frame, once the request has finished.
	public class WWW
	{
		readonly Task<(string text, string error)> request;

		public WWW(string url) { request = Get(url); }

		static async Task<(string, string)> Get(string url)
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
			var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy), Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy) };
			using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
			{
				try
				{
					HttpResponseMessage response = await client.GetAsync(url);
					string body = await response.Content.ReadAsStringAsync();
					return response.IsSuccessStatusCode ? (body, null) : (body, (int)response.StatusCode + " " + response.ReasonPhrase);
				}
				catch (Exception e) { return ("", e.InnerException?.Message ?? e.Message); }
			}
		}

		/// <summary>
		/// Reading text or error blocks until the request finishes, unlike Unity's WWW, which does
		/// not wait for the download.
		/// </summary>
		public string text => request.Result.text;
		public string error => request.Result.error;

		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}
}
