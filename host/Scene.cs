using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds what the engine would load: the scene's root objects under the names the scripts look up,
/// and the prefab assets that PrefabsList hands out. Each object is built inactive, its components'
/// serialized fields are filled (first from the game's data in src/Data, then a blank placeholder for
/// each engine object left unset), and only then does it come alive.
///
/// Data: every src/Data/*.json file holds { "object name": spec }. A spec holds
/// "ComponentType": { "field": value, ... } (added when missing), "tag", "layer", "active" and
/// "children": { "child name": spec }. A prefab family (Player, Board, Street, Obstacle, PowerUp,
/// Surprise) takes the spec under the family's name, then the one under the prefab's own name.
/// Specs of one object in two files merge field by field, the later file's values winning.
/// Field values: numbers, strings, bools, enums by name, [x,y,z] for vectors and colors, arrays
/// (or a number: the length), objects for [Serializable] classes. For an engine object field a
/// string names a child of the object (a path: "panel/text"), a prefab or root object built here,
/// else a blank prefab for a GameObject (built with the data's spec under that name, if any) or a
/// blank asset, and an object is the
/// spec of a child placeholder under the field's name ({} for one holding a component of the
/// field's type). Field names may be given loosely (case and a _ or m_ prefix aside); on engine
/// components ("Transform", "Camera", "BoxCollider"...) properties are set too, and "Animation"
/// takes "clips": [ "name" or { "name", "length", "events": [ { "functionName", "time" } ] } ].
/// Families: Player (Player1..Player10), Board (Board0..), Street (Street + eStreetType name),
/// Obstacle (an obstacle for each street type named in the data), PowerUp, Surprise, Coin,
/// DailyGift (its three layouts), Gui (the screens, tagged "Gui").
///
/// Placeholders (what the data leaves unset on a game component, as the engine's serializer
/// never leaves a value null): a GameObject or Transform field gets a child named as the field,
/// with an Animation (art the scripts may animate) and, when its name starts with btn (any case,
/// after any _), a 1-unit BoxCollider on layer Gui (8) to be touched; a component field gets a
/// child with that component (a TextMesh or any renderer also a blank material); an asset field
/// (Material, Sprite, Font, AudioClip, Texture, AnimationClip...) a blank asset named as the field;
/// arrays and lists keep the data's length (empty otherwise), each element filled alike; a
/// [Serializable] class a new instance, filled alike; a string "". A field holding a game
/// component stays null unless the data gives it.
/// </summary>
public static class Scene
{
	public const int LayerGui = 8;

	// Screens that Game.getGui is asked for, by prefab name; the few named apart from their class.
	static readonly string[] GuiNames =
	{
		"GuiMainMenu", "GuiHud", "GuiTutorial", "GuiCountDown", "GuiContinue", "GuiGameOver", "GuiRewards",
		"GuiDoubleCoins", "GuiMissions", "GuiSettings", "GuiStore", "GuiNoCoins", "GuiGetFreeCoins",
		"GuiFreeCoins", "GuiCharacterSelection", "GuiBoardSelection", "GuiUnlockCharacter", "GuiRate",
		"GuiSaving", "GuiFacebook", "GuiFacebookSharedSuccess", "GuiDailyGift", "GuiPurchaseBoards",
		"GuiPurchaseRuby", "GuiFacebookCharacter",
	};
	static readonly Dictionary<string, string> GuiClass = new Dictionary<string, string>
	{
		{ "GuiPurchaseBoards", "GuiBoardPurchase" },
		{ "GuiPurchaseRuby", "GuiRubyPurchase" },
		{ "GuiFacebookCharacter", "GuiUnlockCharacter" },
		{ "GuiDailyGift", "GuiDayGiftController" },
	};

	static Dictionary<string, JsonElement> _data;
	static Dictionary<string, Object> _named;
	static HashSet<object> _filled;

	public static string DataFolder
	{
		get { return Path.Combine(AppContext.BaseDirectory, "Data"); }
	}

	/// <summary>Builds the prefabs and the scene (EngineHost.Reset comes first).</summary>
	public static void Build()
	{
		_data = new Dictionary<string, JsonElement>();
		foreach (string file in Directory.GetFiles(DataFolder, "*.json").OrderBy(f => f))
		{
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }))
			{
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					JsonElement earlier;
					_data[p.Name] = _data.TryGetValue(p.Name, out earlier) ? Merge(earlier, p.Value) : p.Value.Clone();
				}
			}
		}
		_named = new Dictionary<string, Object>();
		_filled = new HashSet<object>();

		BuildPrefabs();
		BuildRoots();
	}

	/// <summary>Two specs of one object (from two files): the later one's values win, objects merge field by field.</summary>
	static JsonElement Merge(JsonElement earlier, JsonElement later)
	{
		if (earlier.ValueKind != JsonValueKind.Object || later.ValueKind != JsonValueKind.Object) return later.Clone();
		Dictionary<string, JsonElement> merged = earlier.EnumerateObject().ToDictionary(p => p.Name, p => p.Value);
		foreach (JsonProperty p in later.EnumerateObject())
		{
			JsonElement e;
			merged[p.Name] = merged.TryGetValue(p.Name, out e) ? Merge(e, p.Value) : p.Value;
		}
		return JsonSerializer.SerializeToElement(merged);
	}

	// ---------------------------------------------------------------- the game's objects

	static void BuildPrefabs()
	{
		// the characters are 1 to max-1 (the menu's avatars and SurpriseManager count from 1)
		List<GameObject> players = new List<GameObject>();
		foreach (eCharacterType t in Enum.GetValues(typeof(eCharacterType)))
		{
			if (t == eCharacterType.character0 || t == eCharacterType.max) continue;
			players.Add(Prefab("Player" + (int)t, "Player", go => Set(go.GetComponent<PlayerController>(), "_CharacterType", t),
				typeof(CharacterController), typeof(PlayerController), typeof(PlayerAnimator)));
		}

		List<GameObject> boards = new List<GameObject>();
		foreach (eBoardType t in Enum.GetValues(typeof(eBoardType)))
		{
			if (t == eBoardType.max) continue;
			boards.Add(Prefab("Board" + (int)t, "Board", go => go.GetComponent<BoardController>()._boardType = t, typeof(BoardController)));
		}

		List<GameObject> streets = new List<GameObject>();
		List<GameObject> obstacles = new List<GameObject>();
		foreach (eStreetType t in Enum.GetValues(typeof(eStreetType)))
		{
			streets.Add(Prefab("Street" + t, "Street", go => Set(go.GetComponent<StreetController>(), "_streetType", t), typeof(StreetController)));
			// Only the street types that the data gives obstacles for have them.
			if (_data.ContainsKey("Obstacle" + t))
			{
				obstacles.Add(Prefab("Obstacle" + t, "Obstacle", go => Set(go.GetComponent<ObstacleController>(), "_streetType", t), typeof(ObstacleController)));
			}
		}

		List<GameObject> powerUps = new List<GameObject>();
		foreach (ePowerUpType t in Enum.GetValues(typeof(ePowerUpType)))
		{
			if (t == ePowerUpType.coin || t == ePowerUpType.board) continue;
			powerUps.Add(Prefab("PowerUp" + t, "PowerUp", go => go.GetComponent<PowerUpController>().PowerUpType = t, typeof(PowerUpController)));
		}

		List<GameObject> surprises = new List<GameObject>();
		foreach (eSurpriseType t in Enum.GetValues(typeof(eSurpriseType)))
		{
			surprises.Add(Prefab("Surprise" + t, "Surprise", go => Set(go.GetComponent<SurpriseController>(), "_surpriseType", t), typeof(SurpriseController)));
		}

		GameObject coin = Prefab("Coin", null, null, typeof(CoinController));
		GameObject coinTest = Prefab("CoinTest", "Coin", null, typeof(CoinController));
		GameObject destello = Prefab("DestelloCoins", null, null, typeof(DestelloCoins));
		GameObject guard = Prefab("Guard", null, null, typeof(CharacterController), typeof(GuardController));
		GameObject jaula = Prefab("Jaula", null, null, typeof(Animation));

		// the daily gift's three layouts, parented under the GuiDailyGift screen by its controller
		foreach (string layout in new[] { "DailyGift124", "DailyGift3", "DailyGift5" })
		{
			Prefab(layout, "DailyGift", null, typeof(GuiDailyGift));
		}

		List<GameObject> guis = new List<GameObject>();
		foreach (string name in GuiNames)
		{
			string cls;
			if (!GuiClass.TryGetValue(name, out cls)) cls = name;
			guis.Add(Prefab(name, "Gui", go => go.tag = "Gui", typeof(Animation), FindType(cls)));
		}

		_prefabs = new Dictionary<string, object>
		{
			{ "Street", streets }, { "Player", players.ToArray() }, { "Boards", boards.ToArray() }, { "Gui", guis.ToArray() },
			{ "ObstaclesComplejos", obstacles }, { "PowerUps", powerUps.ToArray() }, { "Coin", coin },
			{ "_destelloCoinCollected", destello }, { "Guard", guard }, { "_jaula", jaula },
			{ "Surprises", surprises.ToArray() }, { "_CoinTest", coinTest },
		};
	}

	static Dictionary<string, object> _prefabs;

	// Root objects in creation order: Awake and Start run in this order, and Game.Start needs
	// FacebookManager, PrefabsList, SoundManager, the cameras and MissionManager, while CoinPool's and
	// MaterialsController's Start need what Game.Start set up; StoreOpenIAB reads MyStore's products.
	static void BuildRoots()
	{
		Root("Main", null, typeof(Main));
		Root("FacebookManager", null, typeof(FacebookManager));
		Root("PrefabsList", go =>
		{
			PrefabsList list = go.GetComponent<PrefabsList>();
			foreach (KeyValuePair<string, object> p in _prefabs) Set(list, p.Key, p.Value);
		}, typeof(PrefabsList));
		Root("SoundManager", null, typeof(AudioSource), typeof(SoundManager), typeof(MusicManager));
		Root("Main Camera", go => go.tag = "MainCamera", typeof(Camera), typeof(Animation), typeof(CameraFollow));
		Root("Gui Camera", null, typeof(Camera));
		Root("MissionManager", null, typeof(MissionManager));
		Root("Game", null, typeof(Game));
		Root("ObjectSpawner", null, typeof(ObjectSpawner), typeof(CoinPool));
		Root("MaterialsController", null, typeof(MaterialsController));
		Root("MyStore", go =>
		{
			Child(go, "PromotionHandler").AddComponent<PromotionHandler>();
			Child(go, "OfferHandler").AddComponent<OfferHandler>();
		}, typeof(MyStore));
		Root("StoreOpenIAB", null, typeof(Market.StoreOpenIAB));
		Root("ReadControls", null, typeof(ReadControls));
		Root("DebugGui", null, typeof(DebugGui));
	}

	// ---------------------------------------------------------------- building

	static GameObject Root(string name, Action<GameObject> wire, params Type[] components)
	{
		GameObject go = Build(name, null, wire, components);
		_named[name] = go;
		JsonElement spec;
		if (!(_data.TryGetValue(name, out spec) && spec.TryGetProperty("active", out JsonElement a) && a.ValueKind == JsonValueKind.False))
		{
			go.SetActive(true);
		}
		return go;
	}

	static GameObject Prefab(string name, string family, Action<GameObject> wire, params Type[] components)
	{
		GameObject go = Build(name, family, wire, components);
		EngineHost.MakeAsset(go);
		go.SetActive(true);
		_named[name] = go;
		return go;
	}

	static GameObject Build(string name, string family, Action<GameObject> wire, Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach (Type t in components)
		{
			if (go.GetComponent(t) == null) go.AddComponent(t);
		}
		if (wire != null) wire(go);
		JsonElement spec;
		if (family != null && _data.TryGetValue(family, out spec)) Apply(go, spec);
		if (_data.TryGetValue(name, out spec)) Apply(go, spec);
		FillTree(go);
		return go;
	}

	static GameObject Child(GameObject parent, string name)
	{
		Transform existing = parent.transform.Find(name);
		if (existing != null) return existing.gameObject;
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.layer = parent.layer;
		return go;
	}

	/// <summary>Applies an object spec of the data: tag, layer, active, children and components.</summary>
	static void Apply(GameObject go, JsonElement spec)
	{
		// tag, layer and active, then the children, then the components (whose fields may name the children by path)
		foreach (JsonProperty p in spec.EnumerateObject().OrderBy(p => p.Name == "children" ? 1 : p.Name == "tag" || p.Name == "layer" || p.Name == "active" ? 0 : 2))
		{
			switch (p.Name)
			{
				case "tag": go.tag = p.Value.GetString(); break;
				case "layer": go.layer = p.Value.GetInt32(); break;
				case "active": if (go.transform.parent != null) go.SetActive(p.Value.GetBoolean()); break;
				case "children":
					foreach (JsonProperty c in p.Value.EnumerateObject())
					{
						Apply(Child(go, c.Name), c.Value);
					}
					break;
				default:
					Type t = FindType(p.Name);
					Component comp = go.GetComponent(t) ?? AddComponent(go, t, p.Name);
					SetFields(comp, p.Value, go);
					break;
			}
		}
	}

	static Component AddComponent(GameObject go, Type t, string name)
	{
		Component c = go.AddComponent(Concrete(t));
		// a text or a mesh needs a renderer with a material, as in the engine
		if (c is TextMesh && go.GetComponent<Renderer>() == null) AddComponent(go, typeof(Renderer), name);
		Renderer r = c as Renderer;
		if (r != null && r.sharedMaterial == null) r.sharedMaterial = (Material)Asset(typeof(Material), name);
		if (c is BoxCollider && go.layer == 0 && IsButton(go.name)) go.layer = LayerGui;
		return c;
	}

	/// <summary>Sets the fields (or, on engine components, properties) named in a data object.</summary>
	static void SetFields(object target, JsonElement fields, GameObject owner)
	{
		foreach (JsonProperty p in fields.EnumerateObject())
		{
			if (target is Animation && p.Name == "clips")
			{
				foreach (JsonElement c in p.Value.EnumerateArray()) AddClip((Animation)target, c);
				continue;
			}
			MemberInfo m = FindMember(target.GetType(), p.Name);
			if (m == null) throw new Exception("Data: " + target.GetType().Name + " has no field " + p.Name);
			FieldInfo f = m as FieldInfo;
			if (f != null)
			{
				f.SetValue(target, Convert(p.Value, f.FieldType, owner, f.Name, f.GetValue(target)));
			}
			else
			{
				PropertyInfo pi = (PropertyInfo)m;
				pi.SetValue(target, Convert(p.Value, pi.PropertyType, owner, pi.Name, pi.CanRead ? pi.GetValue(target) : null));
			}
		}
	}

	static void AddClip(Animation animation, JsonElement spec)
	{
		AnimationClip clip = new AnimationClip();
		if (spec.ValueKind == JsonValueKind.String)
		{
			clip.name = spec.GetString();
		}
		else
		{
			SetFields(clip, spec, animation.gameObject);
		}
		animation.AddClip(clip, clip.name);
	}

	static object Convert(JsonElement v, Type t, GameObject owner, string name, object current)
	{
		if (v.ValueKind == JsonValueKind.Null) return null;
		if (t == typeof(string)) return v.GetString();
		if (t == typeof(bool)) return v.GetBoolean();
		if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
		if (t.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), t);
		if (t == typeof(LayerMask)) return (LayerMask)v.GetInt32();
		if (t.IsArray || IsList(t))
		{
			Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
			IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
			int n = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : v.GetArrayLength();
			for (int i = 0; i < n; i++)
			{
				items.Add(v.ValueKind == JsonValueKind.Number ? Blank(e, owner, name + i) : Convert(v[i], e, owner, name + i, null));
			}
			if (!t.IsArray) return items;
			Array a = Array.CreateInstance(e, n);
			items.CopyTo(a, 0);
			return a;
		}
		if (typeof(Object).IsAssignableFrom(t))
		{
			if (v.ValueKind == JsonValueKind.String)
			{
				Transform child = owner.transform.Find(v.GetString());
				Object o = child != null ? child.gameObject : null;
				// a prefab or root object; a GameObject named nowhere is a blank prefab (with its spec in the data, if any)
				if (o == null && !_named.TryGetValue(v.GetString(), out o) && t == typeof(GameObject)) o = Prefab(v.GetString(), null, null, typeof(Animation));
				if (o == null) return Asset(t, v.GetString());
				if (t == typeof(Transform)) return ((GameObject)o).transform;
				return t == typeof(GameObject) || !(o is GameObject) ? o : ((GameObject)o).GetComponent(t);
			}
			return Placeholder(owner, name, t, v);
		}
		if (v.ValueKind == JsonValueKind.Array && t.IsValueType)
		{
			// vectors, quaternions and colors from their components
			float[] xs = v.EnumerateArray().Select(x => (float)x.GetDouble()).ToArray();
			return Activator.CreateInstance(t, xs.Cast<object>().ToArray());
		}
		object obj = current ?? New(t);
		SetFields(obj, v, owner);
		return obj;
	}

	/// <summary>A blank placeholder for an unset serialized value of type t.</summary>
	static object Blank(Type t, GameObject owner, string name)
	{
		if (t == typeof(string)) return string.Empty;
		if (typeof(Object).IsAssignableFrom(t)) return IsGameType(t) ? null : Placeholder(owner, name, t, null);
		if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
		if (IsList(t) || IsSerializableClass(t)) return New(t);
		return t.IsValueType ? Activator.CreateInstance(t) : null;
	}

	static object Placeholder(GameObject owner, string name, Type t, JsonElement? spec)
	{
		if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) return Asset(t, name);
		GameObject go = Child(owner, name);
		if (t == typeof(GameObject) || t == typeof(Transform))
		{
			// art that the scripts may animate; a button is something to touch
			if (go.GetComponent<Animation>() == null) go.AddComponent<Animation>();
			if (IsButton(name) && go.GetComponent<Collider>() == null) AddComponent(go, typeof(BoxCollider), name);
		}
		else if (go.GetComponent(t) == null)
		{
			AddComponent(go, t, name);
		}
		if (spec.HasValue) Apply(go, spec.Value);
		if (t == typeof(GameObject)) return go;
		if (t == typeof(Transform)) return go.transform;
		return go.GetComponent(t);
	}

	static Object Asset(Type t, string name)
	{
		Type c = Concrete(t);
		ConstructorInfo ctor = c.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).OrderBy(x => x.GetParameters().Length).First();
		Object o = (Object)ctor.Invoke(ctor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
		o.name = name;
		return o;
	}

	static bool IsButton(string name)
	{
		return name.TrimStart('_').StartsWith("btn", StringComparison.OrdinalIgnoreCase);
	}

	// ---------------------------------------------------------------- placeholders

	/// <summary>Gives every game component in the tree a value for each serialized field left unset.</summary>
	static void FillTree(GameObject go)
	{
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c != null && IsGameType(c.GetType())) Fill(c, go, 0);
		}
		foreach (Transform child in go.transform.Cast<Transform>().ToList())
		{
			FillTree(child.gameObject);
		}
	}

	static void Fill(object target, GameObject owner, int depth)
	{
		if (depth > 7 || !_filled.Add(target)) return;
		foreach (FieldInfo f in SerializedFields(target.GetType()))
		{
			object value = f.GetValue(target);
			Type t = f.FieldType;
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (value == null || (Object)value == null) f.SetValue(target, Blank(t, owner, f.Name));
			}
			else if (value == null)
			{
				value = Blank(t, owner, f.Name);
				f.SetValue(target, value);
			}
			IList list = value as IList;
			if (list != null)
			{
				Type e = t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
				for (int i = 0; e != null && i < list.Count; i++)
				{
					if (typeof(Object).IsAssignableFrom(e))
					{
						if (list[i] == null || (Object)list[i] == null) list[i] = Blank(e, owner, f.Name + i);
					}
					else if (list[i] != null && IsSerializableClass(e)) Fill(list[i], owner, depth + 1);
				}
			}
			else if (value != null && IsSerializableClass(t))
			{
				Fill(value, owner, depth + 1);
			}
		}
	}

	static IEnumerable<FieldInfo> SerializedFields(Type t)
	{
		for (; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || f.IsNotSerialized) continue;
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
				if (IsSerializable(f.FieldType)) yield return f;
			}
		}
	}

	static bool IsSerializable(Type t)
	{
		if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
		if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0]);
		return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| (t.IsValueType && t.Namespace == "UnityEngine") || IsSerializableClass(t);
	}

	static bool IsSerializableClass(Type t)
	{
		return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
			&& (t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine");
	}

	/// <summary>A new instance of a serialized class, through its parameterless constructor when it has one.</summary>
	static object New(Type t)
	{
		return t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null
			? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
	}

	static bool IsList(Type t)
	{
		return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
	}

	static bool IsGameType(Type t)
	{
		return t.Assembly == typeof(Game).Assembly;
	}

	// ---------------------------------------------------------------- reflection

	static Type FindType(string name)
	{
		foreach (Assembly a in new[] { typeof(Game).Assembly, typeof(GameObject).Assembly, typeof(BxAds).Assembly })
		{
			Type t = a.GetTypes().FirstOrDefault(x => x.FullName == name || x.Name == name);
			if (t != null) return t;
		}
		throw new Exception("Data: no type " + name);
	}

	/// <summary>For an abstract engine type (Renderer, Collider, Texture...) the plain concrete one.</summary>
	static Type Concrete(Type t)
	{
		if (!t.IsAbstract) return t;
		List<Type> all = t.Assembly.GetTypes().Where(x => !x.IsAbstract && t.IsAssignableFrom(x)).ToList();
		return all.FirstOrDefault(x => x.Name == "Mesh" + t.Name) ?? all.FirstOrDefault(x => x.Name == "Box" + t.Name)
			?? all.FirstOrDefault(x => x.Name == t.Name + "2D") ?? all.First();
	}

	/// <summary>A field by its name, or loosely (case and the _ or m_ prefix aside); on engine types also a property.</summary>
	static MemberInfo FindMember(Type type, string name)
	{
		List<FieldInfo> fields = new List<FieldInfo>();
		for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
		{
			fields.AddRange(t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
		}
		MemberInfo m = fields.FirstOrDefault(f => f.Name == name) ?? fields.FirstOrDefault(f => Loose(f.Name) == Loose(name));
		if (m == null && !IsGameType(type))
		{
			m = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
		}
		return m;
	}

	static string Loose(string name)
	{
		if (name.StartsWith("m_")) name = name.Substring(2);
		return name.TrimStart('_').ToLowerInvariant();
	}

	static void Set(object target, string field, object value)
	{
		((FieldInfo)FindMember(target.GetType(), field)).SetValue(target, value);
	}
}
