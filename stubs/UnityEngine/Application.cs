// Stand-in for Unity's UnityEngine.Application (the engine is not available here): scene loading through Runtime's registered builders; OpenURL and Quit are recorded for the host.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXWebPlayer = 3,
		WindowsWebPlayer = 5,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		WP8Player = 20,
	}

	public static class Application
	{
		/// <summary>Every URL passed to OpenURL, in order (nothing is opened).</summary>
		public static readonly List<string> OpenedURLs = new List<string>();
		/// <summary>Set once Quit has been called (the process is not ended; the host decides).</summary>
		public static bool QuitRequested;

		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate = -1;
		/// <summary>The folder that holds Resources, so dataPath + "/Resources" is Runtime.ResourcesPath.</summary>
		public static string dataPath { get { return Path.GetDirectoryName(Path.GetFullPath(Runtime.ResourcesPath).TrimEnd('/', '\\')); } }
		/// <summary>The last level loaded in single mode (additive loads leave it).</summary>
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>Destroys the scene objects (but DontDestroyOnLoad ones) and builds the level at the next frame's start.</summary>
		public static void LoadLevel(string name) { Runtime.QueueLoad(name, false, null); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			var op = new AsyncOperation();
			return Runtime.QueueLoad(name, true, op) ? op : null;
		}

		public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("Application.OpenURL: " + url); }

		/// <summary>Records the request; OnApplicationQuit is sent at the end of the frame (at once outside a frame).</summary>
		public static void Quit()
		{
			QuitRequested = true;
			Runtime.RequestQuit();
		}

		internal static void Reset()
		{
			OpenedURLs.Clear();
			QuitRequested = false;
			platform = RuntimePlatform.LinuxPlayer;
			targetFrameRate = -1;
			loadedLevelName = "";
		}
	}
}
