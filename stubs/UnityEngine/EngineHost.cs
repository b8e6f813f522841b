// STAND-IN ONLY: not part of the game engine's API. The host program (and the tests) drive the
// engine stand-in through this class: reset, frames, input, prefab assets, picking, quit, output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		private static string _saveFolder;

		// Empties the scene and the assets; resets Time (timeScale 1, time 0), Input, physics, pending
		// invokes, coroutines and destroys, QuitRequested and TouchTarget; seeds Random.
		public static void Reset (int seed)
		{
			Engine.Reset();
			Input.Reset();
			Physics.Reset();
			Random._random = new System.Random(seed);
			TouchTarget = null;
			QuitRequested = false;
		}

		// Folder of the PlayerPrefs file (DIR/playerprefs.json); setting it (re)loads the prefs from
		// that file (empty when none, or when null: then Save writes nothing).
		public static string SaveFolder
		{
			get { return _saveFolder; }
			set
			{
				_saveFolder = value;
				PlayerPrefs.Load();
			}
		}

		// Runs one frame of dt real seconds: Start for new components, FixedUpdate steps of 0.02 s
		// scaled time (none while timeScale is 0) each followed by physics, Update, invokes,
		// coroutines, animations, LateUpdate, end-of-frame coroutines, pending destroys; then the
		// frame's input is used up.
		public static void Step (float dt)
		{
			Engine.Step(dt);
		}

		// Turns a root object tree into a prefab asset: outside the scene, so no message reaches it
		// and no Find, FindObjectOfType or tag lookup sees it. Instantiate makes an active scene copy
		// (as active as the asset's own activeSelf).
		public static void MakeAsset (GameObject go)
		{
			go.transform.parent = null;
			go._sceneRoot = false;
			Engine.Refresh(go);
		}

		// Touches for the next frame only (a Began touch also makes GetMouseButtonDown(0) true, an
		// Ended one GetMouseButtonUp(0); the first touch sets Input.mousePosition). A touch held
		// over several frames is set again for each (Moved or Stationary).
		public static void SetTouches (params Touch[] touches)
		{
			Input.SetTouches(touches);
		}

		// The key is down for the next frame (GetKeyDown/GetKey), up in the one after (GetKeyUp).
		public static void PressKey (KeyCode key)
		{
			Input.PressKey(key);
		}

		// The phone sends the game to the background (true) or back (false): OnApplicationPause(paused)
		// to every live behaviour.
		public static void ApplicationPause (bool paused)
		{
			Engine.ApplicationPause(paused);
		}

		// The object the current touch is aimed at (the renderer's picking): a ray from
		// Camera.ScreenPointToRay at the point of a current touch (or Input.mousePosition) hits only
		// this object, in Physics.Raycast/RaycastAll, when it is active and has an enabled collider on
		// a layer in the mask within the ray's distance, measured along the camera's view. null = none.
		public static GameObject TouchTarget { get; set; }

		// Application.Quit sets it.
		public static bool QuitRequested { get; internal set; }

		// Where shown things print.
		public static Action<string> Output { get; set; } = Console.WriteLine;

		// Where Debug.Log and the exceptions thrown by messages go (the engine logs them and goes on).
		public static Action<string> Log { get; set; } = Console.Error.WriteLine;

		// The active scene's root objects, in creation order.
		public static List<GameObject> SceneRoots ()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.transform.parent == null)
				{
					roots.Add(go);
				}
			}
			return roots;
		}
	}
}
