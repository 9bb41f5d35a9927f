// Stand-in for the Unity engine's platform services (UnityEngine): input that the host sets, WWW as a
// real HTTP POST through HttpClient (which honours http_proxy), PlayerPrefs kept in memory or in a
// file the host names, system info and the application. Own plain code, not Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum KeyCode { None, Escape, Space, Return, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		internal static Vector2[] touches = new Vector2[0], pending = new Vector2[0];
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
		static int lastCount;
		// The mouse follows the first touch and stays where it lifted.
		public static Vector3 mousePosition;

		internal static void NextFrame()
		{
			lastCount = touches.Length;
			touches = pending;
			if (touches.Length > 0) mousePosition = touches[0];
			down = next;
			next = new HashSet<KeyCode>();
		}

		public static int touchCount => touches.Length;
		public static Touch GetTouch(int i) => new Touch { position = touches[i] };
		public static bool GetButton(string button) => touches.Length > 0;
		public static bool GetButtonDown(string button) => touches.Length > 0 && lastCount == 0;
		public static bool GetButtonUp(string button) => touches.Length == 0 && lastCount > 0;
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyDown(string key) => Enum.TryParse(key, true, out KeyCode k) && down.Contains(k);
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) => fields.Add(new KeyValuePair<string, string>(name, value));
		public void AddField(string name, int value) => AddField(name, value.ToString());
	}

	public class WWW
	{
		readonly Task<string> reply;
		string failure = string.Empty;

		public WWW(string url, WWWForm form) { reply = Post(url, form); }

		async Task<string> Post(string url, WWWForm form)
		{
			try
			{
				using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
				HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				return await response.Content.ReadAsStringAsync();
			}
			catch (Exception e)
			{
				failure = e.Message;
				return string.Empty;
			}
		}

		// The host waits here for the reply, so a frame never passes a request that is still open.
		public bool isDone => reply.Wait(TimeSpan.FromSeconds(15));
		public string text => isDone ? reply.Result : null;
		public string error => isDone ? failure : null;
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> values = new Dictionary<string, string>();
		static string path;

		// Set by the host: the file the prefs are read from and kept in.
		public static string file
		{
			get => path;
			set
			{
				path = value;
				values = path != null && File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
			}
		}

		public static string GetString(string key) => values.TryGetValue(key, out string v) ? v : string.Empty;
		public static int GetInt(string key) => int.TryParse(GetString(key), out int v) ? v : 0;
		public static void SetString(string key, string value) { values[key] = value; Save(); }
		public static void SetInt(string key, int value) => SetString(key, value.ToString());
		public static void DeleteAll() { values.Clear(); Save(); }

		static void Save()
		{
			if (path != null) File.WriteAllText(path, JsonSerializer.Serialize(values));
		}
	}

	public static class SystemInfo
	{
		public static string deviceName => Environment.MachineName;
		public static string deviceUniqueIdentifier => Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(deviceName))).ToLowerInvariant();
	}

	public enum SystemLanguage { English, Portuguese }

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static SystemLanguage systemLanguage =>
			CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "pt" ? SystemLanguage.Portuguese : SystemLanguage.English;
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static void Quit() => Engine.quit = true;
	}
}
