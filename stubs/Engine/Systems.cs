// Stands in for the Unity engine's services: time, application, screen, input, device info, player prefs, resources, web requests, log and immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, WindowsEditor, LinuxPlayer, Android, IPhonePlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ThreadPriority { Low, BelowNormal, Normal, High }
	public enum KeyCode { Escape }
	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
		/// <summary>
		/// Stays Android unless the host changes it, whereas Unity reports the platform actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName;

		public static void LoadLevel(string name) => Host.pendingLevel = name;
		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return Host.pendingLoad = new AsyncOperation();
		}
		/// <summary>
		/// Only logs the address, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => Host.Log("url opened: " + url);
		public static void Quit()
		{
			// Logs and raises a flag for the host instead of ending the program as Unity does.
			Host.Log("quit");
			Host.quitRequested = true;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// width and height are plain fields with fixed defaults; Unity reads them from the
		/// display.
		/// </summary>
		public static int width = 1280, height = 720, sleepTimeout;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool anyKey;
		public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && Host.escapePressed;
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Phone";
		public static bool supportsShadows = true, supportsGyroscope = true, supportsAccelerometer = true;
	}

	// Kept in a file whose path the host sets; without one they last for the run only.
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, string> values;

		public static string path { get => file; set { file = value; values = null; } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (file != null && File.Exists(file))
					foreach (var line in File.ReadAllLines(file).Select(l => l.Split('\t', 2)))
						values[line[0]] = line[1];
				return values;
			}
		}

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => HasKey(key) ? int.Parse(Values[key], CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => HasKey(key) ? float.Parse(Values[key], CultureInfo.InvariantCulture) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => HasKey(key) ? Values[key] : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
		public static void SetFloat(string key, float value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
		public static void SetString(string key, string value) => Values[key] = value;
		public static void Save()
		{
			if (file != null) File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		// A prefab that the host registered under the path, else a text file under Resources/ beside the program.
		public static Object Load(string path)
		{
			var prefab = Host.Prefab(path);
			if (prefab != null) return prefab;
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
		}
	}

	// A real HTTP GET; HttpClient honours the http_proxy setting.
	public class WWW
	{
		static HttpClient client;
		readonly Task request;
		public string text, error;

		public WWW(string url)
		{
			Host.Log("www: GET " + url);
			client ??= new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
			request = Get(url);
		}

		async Task Get(string url)
		{
			try
			{
				var response = await client.GetAsync(url);
				var body = await response.Content.ReadAsStringAsync();
				if (response.IsSuccessStatusCode) text = body;
				else error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		// The frames are simulated, so a request is given up to its timeout to finish within one.
		public bool isDone => request.Wait(TimeSpan.FromSeconds(11));
		public float progress => request.IsCompleted ? 1 : 0;
		// The request holds nothing native here; the shared client stays.
		public void Dispose() { }
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Log(message?.ToString());
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix;
		/// <summary>
		/// The rectangle is ignored and nothing is drawn; the host decides whether the button
		/// counts as pressed, where Unity draws it and reports a click.
		/// </summary>
		public static bool Button(Rect position, string text) => Host.GuiButton(text);
	}

	public static class GUILayout
	{
		public static bool Button(string text) => Host.GuiButton(text);
		public static void Space(float pixels) { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
}
