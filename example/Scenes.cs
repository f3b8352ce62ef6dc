// The host's part: Unity reads each scene from its file; there are no scene files here, so the
// host builds a scene by name when the game loads it. A scene is a root object named after it
// with the screen's components; every reference the inspector would fill and the scene method
// does not set gets a blank placeholder (Blank). Each scene is a method Scene_<name>.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	static readonly Assembly Game = typeof(SceneBase).Assembly;

	public static void Build(string name)
	{
		var method = typeof(Scenes).GetMethod("Scene_" + name, BindingFlags.Static | BindingFlags.NonPublic);
		if (method == null) throw new ArgumentException("no scene " + name);
		method.Invoke(null, new object[] { new GameObject(name) });
	}

	/// <summary>a child object with one component.</summary>
	public static T Child<T>(GameObject parent, string name) where T : Component
	{
		return (T)Child(parent, name, typeof(T));
	}

	static Component Child(GameObject parent, string name, Type type)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return type == typeof(Transform) || type == typeof(RectTransform) ? go.transform : go.AddComponent(type);
	}

	/// <summary>a prefab (an asset Instantiate copies) with one component, filled with blanks.</summary>
	public static T Prefab<T>(string name) where T : Component
	{
		var go = new GameObject(name);
		var c = Blank(go.AddComponent<T>());
		Engine.MakePrefab(go);
		return c;
	}

	/// <summary>the scene's SceneBase: a main screen, the footer, or an overlay (neither).</summary>
	static SceneBase Base(GameObject root, bool isMainScene = true, bool isFooterScene = false)
	{
		var sceneBase = root.AddComponent<SceneBase>();
		sceneBase.isMainScene = isMainScene;
		sceneBase.isFooterScene = isFooterScene;
		Blank(sceneBase);
		sceneBase.apText.transform.SetParent(sceneBase.apWindow.transform, false);
		sceneBase.apTimeText.transform.SetParent(sceneBase.apWindow.transform, false);
		return sceneBase;
	}

	/// <summary>adds a screen's component to the root and fills its references.</summary>
	static T Add<T>(GameObject root) where T : Component
	{
		return Blank(root.AddComponent<T>());
	}

	/// <summary>
	/// fills every inspector reference left unset with a blank placeholder: an asset of the field's
	/// name, a child object with the component (filled the same way), a prefab for a field named
	/// so; asset arrays get ten (enough for digits, ranks and elements). A dialog starts closed.
	/// </summary>
	public static T Blank<T>(T component, int depth = 0) where T : Component
	{
		for (var t = component.GetType(); t != null && Filled(t); t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
				var value = f.GetValue(component);
				if (typeof(Object).IsAssignableFrom(f.FieldType) && (Object)value == null)
					f.SetValue(component, Placeholder(component.gameObject, f.Name, f.FieldType, depth));
				else if (f.FieldType.IsArray && value != null && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
				{
					var array = (Array)value;
					for (int i = 0; i < array.Length; i++)
						if ((Object)array.GetValue(i) == null) array.SetValue(Placeholder(component.gameObject, f.Name + i, f.FieldType.GetElementType(), depth), i);
				}
				if (f.FieldType.IsArray && IsAsset(f.FieldType.GetElementType()) && ((Array)f.GetValue(component)).Length == 0)
				{
					var array = Array.CreateInstance(f.FieldType.GetElementType(), 10);
					for (int i = 0; i < 10; i++) array.SetValue(Asset(f.FieldType.GetElementType(), f.Name + i), i);
					f.SetValue(component, array);
				}
			}
		var dialog = component as Dialog;
		if (dialog != null) dialog.canvasGroup.alpha = 0f;
		return component;
	}

	static bool IsAsset(Type type)
	{
		return typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type)
			&& type != typeof(GameObject) && !typeof(ScriptableObject).IsAssignableFrom(type);
	}

	static Object Asset(Type type, string name)
	{
		var asset = (Object)Activator.CreateInstance(type);
		asset.name = name;
		return asset;
	}

	static Object Placeholder(GameObject owner, string name, Type type, int depth)
	{
		if (IsAsset(type)) return Asset(type, name);
		bool prefab = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
		if (type == typeof(GameObject))
		{
			var go = new GameObject(name);
			if (prefab) return Engine.MakePrefab(go);
			go.transform.SetParent(owner.transform, false);
			return go;
		}
		if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || depth > 3) return null;
		if (prefab) return (Object)typeof(Scenes).GetMethod("Prefab").MakeGenericMethod(type).Invoke(null, new object[] { name });
		var c = Child(owner, name, type);
		var selectable = c as Selectable;
		if (selectable != null) selectable.image = c.gameObject.AddComponent<Image>();
		var image = selectable != null ? selectable.image : c as Image;
		if (image != null) image.sprite = (Sprite)Asset(typeof(Sprite), name);
		return Filled(type) ? Blank(c, depth + 1) : c;
	}

	/// <summary>the game's scripts and the UI components hold inspector references.</summary>
	static bool Filled(Type type)
	{
		return type.Assembly == Game || type.Namespace == "UnityEngine.UI";
	}

	/// <summary>a NumberUI with that many digit images.</summary>
	static NumberUI Number(NumberUI number, int digits)
	{
		number.digits = Enumerable.Range(0, digits).Select(i => Child<Image>(number.gameObject, "digit" + i)).ToArray();
		return number;
	}
}
