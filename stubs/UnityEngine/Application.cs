// Stand-in for the game engine's Application, Time, Debug and Resources (Unity 4.x API), not the
// engine. Time is simulated, never the wall clock; Resources reads the project's Resources/ folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		public static string persistentDataPath
		{
			get
			{
				string path = Path.Combine(Path.GetTempPath(), "game-persistent-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>The scene loads at the end of the current frame, or of the next one between frames.</summary>
		public static void LoadLevel(string name)
		{
			Host.RequestLoad(name);
		}

		public static void OpenURL(string url)
		{
			Host.openedUrls.Add(url);
			Console.WriteLine("OpenURL: " + url);
		}

		public static void Quit()
		{
			Host.quit = true;
			foreach (MonoBehaviour mb in Host.behaviours.ToArray())
			{
				Host.InvokeMethod(mb, "OnApplicationQuit", null, true);
			}
			Console.WriteLine("Application.Quit");
		}

		/// <summary>No screen here: an empty file stands for the capture.</summary>
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(filename, new byte[0]);
		}
	}

	public static class Time
	{
		static double timeNow;
		static double fixedTimeNow;
		static double frameDelta;
		static double realNow;
		static bool inFixedStep;

		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }

		public static float time
		{
			get { return (float)(inFixedStep ? fixedTimeNow : timeNow); }
		}

		internal static double timeAsDouble
		{
			get { return timeNow; }
		}

		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTime : (float)frameDelta; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)realNow; }
		}

		internal static void Reset()
		{
			timeNow = fixedTimeNow = frameDelta = realNow = 0;
			frameCount = 0;
			timeScale = 1;
			inFixedStep = false;
		}

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			realNow += dt;
			frameDelta = dt * timeScale;
			timeNow += frameDelta;
		}

		// Fixed steps of fixedDeltaTime catch up with the scaled time of the frame.
		internal static bool NextFixedStep()
		{
			if (fixedTimeNow + fixedDeltaTime > timeNow + 1e-6)
			{
				return false;
			}
			fixedTimeNow += fixedDeltaTime;
			inFixedStep = true;
			return true;
		}

		internal static void EndFixedSteps()
		{
			inFixedStep = false;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}
	}

	public class TextAsset : Object
	{
		public string text;

		public override string ToString()
		{
			return text;
		}
	}

	/// <summary>
	/// Loads from Resources/ beside the program: a .txt file as a TextAsset, a .prefab placeholder as a
	/// blank GameObject, a .png placeholder as a blank Texture2D; null where no file is there.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object asset;
			if (loaded.TryGetValue(path, out asset))
			{
				return asset;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string assetName = Path.GetFileName(path);
			if (File.Exists(file + ".txt"))
			{
				TextAsset text = new TextAsset();
				text.text = File.ReadAllText(file + ".txt");
				asset = text;
			}
			else if (File.Exists(file + ".prefab"))
			{
				asset = Host.CreatePrefab(assetName);
			}
			else if (File.Exists(file + ".png"))
			{
				asset = new Texture2D(1, 1);
			}
			if (asset != null)
			{
				asset.name = assetName;
				loaded[path] = asset;
			}
			return asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}
	}
}
