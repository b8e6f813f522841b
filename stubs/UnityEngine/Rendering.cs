// Stand-in for the game engine's cameras, renderers, materials, text, sprites, sound and particles
// (Unity 4 API): they hold their values; nothing is drawn or heard. The cameras' projections are
// worked out so that screen points and rays come out where the engine would put them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		private float _aspect = -1;

		public float aspect
		{
			get { return _aspect > 0 ? _aspect : (float)Screen.width / Screen.height; }
			set { _aspect = value; }
		}

		public bool isOrthoGraphic
		{
			get { return orthographic; }
			set { orthographic = value; }
		}

		// Enabled cameras on active scene objects, in creation order.
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (GameObject go in Engine.SceneObjects())
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.activeInHierarchy)
					{
						list.Add(c);
					}
				}
				return list.ToArray();
			}
		}

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
				{
					if (c.gameObject.tag == "MainCamera")
					{
						return c;
					}
				}
				return null;
			}
		}

		// Half the view's height and width at depth z in front of the camera.
		private void HalfExtents (float z, out float hw, out float hh)
		{
			hh = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			hw = hh * aspect;
		}

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 l = transform.InverseTransformDirection(position - transform.position);
			float hw, hh;
			HalfExtents(l.z, out hw, out hh);
			if (hw == 0 || hh == 0)
			{
				return new Vector3(0, 0, l.z);
			}
			return new Vector3((l.x / hw + 1) * 0.5f * Screen.width, (l.y / hh + 1) * 0.5f * Screen.height, l.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			float hw, hh;
			HalfExtents(position.z, out hw, out hh);
			Vector3 l = new Vector3((position.x / Screen.width * 2 - 1) * hw, (position.y / Screen.height * 2 - 1) * hh, position.z);
			return transform.position + transform.TransformDirection(l);
		}

		// The ray also stands in for the renderer's picking: see EngineHost.TouchTarget.
		public Ray ScreenPointToRay (Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : near - transform.position;
			// For a perspective camera the ray here starts at the camera's own position, while
			// Unity starts it on the near clip plane; the direction through that screen point is
			// the same.
			Ray ray = new Ray(orthographic ? near : transform.position, dir);
			ray._pick = true;
			ray._screenPoint = new Vector3(position.x, position.y, 0);
			return ray;
		}
	}

	public enum ScaleMode
	{
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280 here unless the host sets these fields; in Unity the screen size is
		/// the device's resolution.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
	}

	public class Shader : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		public int renderQueue = 2000;
		private Dictionary<string, float> _floats = new Dictionary<string, float>();
		private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();

		public Material (Shader shader)
		{
			this.shader = shader;
		}

		public Material (Material source)
		{
			name = source.name;
			color = source.color;
			shader = source.shader;
			renderQueue = source.renderQueue;
			_floats = new Dictionary<string, float>(source._floats);
			_textures = new Dictionary<string, Texture>(source._textures);
			_vectors = new Dictionary<string, Vector4>(source._vectors);
		}

		public void SetFloat (string propertyName, float value)
		{
			_floats[propertyName] = value;
		}

		public float GetFloat (string propertyName)
		{
			float v;
			return _floats.TryGetValue(propertyName, out v) ? v : 0f;
		}

		public void SetVector (string propertyName, Vector4 vector)
		{
			_vectors[propertyName] = vector;
		}

		public void SetTexture (string propertyName, Texture texture)
		{
			_textures[propertyName] = texture;
		}
	}

	public class Renderer : Component
	{
		private bool _enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
		public int sortingOrder;
		public Material sharedMaterial;
		[NonSerialized] private bool _ownMaterial;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		// The renderer's own copy of its shared material (a blank one when none), made on first use
		// as the engine does.
		public Material material
		{
			get
			{
				if (!_ownMaterial)
				{
					sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
					_ownMaterial = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				_ownMaterial = false;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Font : Object
	{
		public Material material;
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public enum TextAlignment
	{
		Left,
		Center,
		Right
	}

	public enum FontStyle
	{
		Normal,
		Bold,
		Italic,
		BoldAndItalic
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public Color color = Color.white;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public float characterSize = 1f;
		public int fontSize;
		public float lineSpacing = 1f;
		public float offsetZ;
		public bool richText = true;
		public float tabSize = 4f;
		public FontStyle fontStyle;
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Every clip lasts one second here, whatever it holds; Unity gives the sound's real
		/// length.
		/// </summary>
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		/// <summary>
		/// Empty here: nothing is played or stopped and no playing state is kept, while Unity
		/// starts or halts the assigned clip.
		/// </summary>
		public void Play ()
		{
		}

		public void Stop ()
		{
		}

		// Not in the engine: the clip of the last one-shot, for the host to show what was heard.
		public AudioClip lastOneShot { get; private set; }

		public void PlayOneShot (AudioClip clip)
		{
			lastOneShot = clip;
		}
	}

	public class ParticleSystem : Component
	{
		public float startSpeed = 5f;

		public int particleCount { get; private set; }

		/// <summary>
		/// Emitted particles are only counted here and never move or die; in Unity they age out
		/// after their lifetime and the count drops again.
		/// </summary>
		public void Emit (int count)
		{
			particleCount += count;
		}

		public void Clear ()
		{
			particleCount = 0;
		}

		public void Play ()
		{
		}

		public void Stop ()
		{
		}
	}

	public static class Application
	{
		// Saves the prefs, as the engine does on quitting, and tells the host to end.
		public static void Quit ()
		{
			PlayerPrefs.Save();
			EngineHost.QuitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			EngineHost.Log?.Invoke(message == null ? "Null" : message.ToString());
		}

		public static void LogError (object message)
		{
			EngineHost.Log?.Invoke("Error: " + message);
		}

		public static void LogException (Exception exception)
		{
			EngineHost.Log?.Invoke("Exception: " + exception);
		}

		public static void DrawRay (Vector3 start, Vector3 dir)
		{
		}

		public static void DrawRay (Vector3 start, Vector3 dir, Color color)
		{
		}
	}
}
