// The example host's scene: what Unity loads from the game's scene file, built in code. One object
// a behaviour; every inspector field filled, with an object for each widget (under a parent
// object, both carrying the components the scripts look up) and the game's data in plain values.
// Art is a blank placeholder: no meshes, textures or sounds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static partial class Scene
{
	public class Options
	{
		public int width = 1280, height = 800;
		public RuntimePlatform platform = RuntimePlatform.Android;
		public string save;
	}

	// The behaviours of the scene, in creation (and so Awake) order.
	static readonly Type[] behaviours =
	{
		typeof(GUIResolution), typeof(PatternSystem), typeof(GUIWait), typeof(GUIController),
		typeof(GameController), typeof(AppEventHandler), typeof(GameAttribute), typeof(SoundManager),
		typeof(ShopCharacter), typeof(Missions), typeof(DailyMission), typeof(CollectMission),
		typeof(GUICallbacks), typeof(Dialog), typeof(AN_PlusShareListener), typeof(CameraFollow),
		typeof(AlleTro.Bridge), typeof(SettingMaterial), typeof(BossManager), typeof(ColliderSpawnCheck),
	};

	static Transform uiRoot;
	static List<Component> scene;
	static Dictionary<FieldInfo, object> firstValues;
	static readonly Dictionary<string, Transform> panels = new Dictionary<string, Transform>();

	// saved: what an earlier run left in PlayerPrefs, set before the scene wakes.
	public static void Build(Options options, Action saved = null)
	{
		Engine.Reset();
		AlleTro.Bridge.TestReset();
		GoogleMobileAds.Api.RewardBasedVideoAd.TestReset();
		I2.Loc.LocalizationManager.Reset();
		Engine.SetScreen(options.width, options.height);
		Engine.SetPlatform(options.platform);
		if (options.save != null)
			Engine.SetSaveFile(options.save);
		// Each build is a new start of the program: the game's private static fields get back the
		// values they had at the first start.
		firstValues = firstValues ?? behaviours.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
			.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
		foreach (var first in firstValues)
			first.Key.SetValue(null, first.Value);
		panels.Clear();
		uiRoot = new GameObject("UI Root").AddComponent<UIRoot>().transform;
		scene = behaviours.Select(t => new GameObject(t.Name).AddComponent(t)).ToList();
		Data();
		foreach (var component in scene.ToList())
			Fill(component, component.transform);
		Wire();
		saved?.Invoke();
		Engine.Begin();
	}

	public static T Get<T>() where T : Component
	{
		return GameObject.Find(typeof(T).Name).GetComponent<T>();
	}

	// Fills every empty inspector field of a behaviour or data object with new widgets.
	static void Fill(object owner, Transform parent)
	{
		var fields = owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)))
			.OrderBy(f => f.MetadataToken).ToList();
		foreach (var field in fields.Where(f => f.Name.StartsWith("panel") && f.FieldType == typeof(GameObject) && f.GetValue(owner) == null))
			field.SetValue(owner, Make(typeof(GameObject), field.Name, uiRoot));
		foreach (var field in fields)
		{
			var header = field.GetCustomAttributesData().FirstOrDefault(a => a.AttributeType == typeof(HeaderAttribute));
			if (header != null && owner is GUIController)
				parent = PanelOf((string)header.ConstructorArguments[0].Value) ?? uiRoot;
			var type = field.FieldType;
			var value = field.GetValue(owner);
			if (IsWidget(type) && (value == null || (value is UnityEngine.Object o && o == null)))
				field.SetValue(owner, scene.FirstOrDefault(c => c.GetType() == type) ?? Make(type, field.Name, parent));
			else if (type.IsArray && IsWidget(type.GetElementType()) && (value == null || ((Array)value).Length == 0))
			{
				var array = Array.CreateInstance(type.GetElementType(), Length(field.Name));
				for (int i = 0; i < array.Length; i++)
					array.SetValue(Make(type.GetElementType(), field.Name + i, parent), i);
				field.SetValue(owner, array);
			}
			else if (value == null && !IsWidget(type))
				field.SetValue(owner, Serialized(type));
			else if (field.Name.StartsWith("panel") && value is GameObject panel)
				panels[field.Name] = panel.transform;
		}
	}

	// What Unity's serializer gives an inspector field left empty: "", an empty array or list, a new object.
	static object Serialized(Type type)
	{
		if (type == typeof(string))
			return "";
		if (type.IsArray)
			return Array.CreateInstance(type.GetElementType(), 0);
		if ((type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) || type.IsDefined(typeof(SerializableAttribute), false))
			return Activator.CreateInstance(type);
		return null;
	}

	static bool IsWidget(Type type)
	{
		return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
	}

	// The panel that a group of GUIController's fields, under an inspector header, belongs to.
	static Transform PanelOf(string header)
	{
		var name = "panel" + header.Replace("Panel ", "").Replace("Missions ", "Mission").Replace(" Main Menu", "").Replace(" ", "");
		if (header.EndsWith("Pause"))
			name = "panelPause";
		Transform panel;
		return panels.TryGetValue(name, out panel) ? panel : null;
	}

	// A widget: an object under a parent object, both carrying the components the scripts look up.
	static object Make(Type type, string name, Transform parent)
	{
		var holder = new GameObject(name + "Parent", parent);
		Kit(holder);
		holder.AddComponent<SpriteMask>();
		var go = new GameObject(name, holder.transform);
		Component main = null;
		if (type == typeof(Transform))
			main = go.transform;
		else if (type != typeof(GameObject))
			main = go.AddComponent(type);
		Kit(go);
		if (type == typeof(GameObject) && name.StartsWith("panel"))
			panels[name] = go.transform;
		return main == null ? go : main;
	}

	static void Kit(GameObject go)
	{
		if (go.GetComponent<UIWidget>() == null)
			go.AddComponent<UISprite>();
		go.AddComponent<TweenPosition>();
		go.AddComponent<TweenScale>();
		go.AddComponent<UIButton>();
		if (go.GetComponent<UILabel>() != null)
			go.AddComponent<I2.Loc.Localize>();
	}

	static int Length(string field)
	{
		int n;
		if (missionRows.Contains(field))
			return Behaviour<Missions>().missionsPerGroup.Max();
		return lengths.TryGetValue(field, out n) ? n : 4;
	}

	// The active panels and the text of every visible label.
	public static string Show()
	{
		var text = new StringBuilder();
		text.AppendLine("panels: " + string.Join(" ", panels.Where(p => p.Value.gameObject.activeInHierarchy).Select(p => p.Key)));
		foreach (var go in Engine.objects.Where(o => o.activeInHierarchy))
		{
			var label = go.GetComponent<UILabel>();
			if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
				text.AppendLine("  " + go.name + ": " + label.text);
			var mesh = go.GetComponent<TextMesh>();
			if (mesh != null && !string.IsNullOrEmpty(mesh.text))
				text.AppendLine("  " + go.name + ": " + mesh.text);
			var button = go.GetComponent<UIButton>();
			if (button != null && !button.enabled)
				text.AppendLine("  " + go.name + ": off");
		}
		return text.ToString();
	}

	// End of input: Unity tells every behaviour that the application quits.
	public static void Quit()
	{
		foreach (var go in Engine.objects.ToList())
			go.SendMessage("OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
	}
}
