// Part of the Unity engine stand-in: assets (blank, named placeholders: there is no art or sound
// here), the components that would draw or play them (data holders), the camera, the canvas,
// 2D colliders and the inspector attributes.
using System;
using System.IO;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Sprite : Object
	{
		Texture2D texture_;
		public Rect rect = new Rect(0f, 0f, 100f, 100f);
		public Texture2D texture { get { return texture_ ?? (texture_ = new Texture2D { name = name }); } }
	}

	public class AudioClip : Object { }

	/// <summary>a bundle is a folder of JSON assets; art and sound in it are blank placeholders of the asked name.</summary>
	public class AssetBundle : Object
	{
		readonly string folder;

		public AssetBundle(string folder) { this.folder = folder; }

		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

		public Object LoadAsset(string name, Type type)
		{
			var file = Path.Combine(folder, name + ".json");
			if (File.Exists(file)) return (Object)JsonAssets.Load(file, type);
			if (typeof(ScriptableObject).IsAssignableFrom(type)) return null;
			var placeholder = (Object)Activator.CreateInstance(type);
			placeholder.name = name;
			return placeholder;
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute, loop;
		public float time;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Renderer : Component
	{
		public Material material;
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
	}

	public class ParticleSystemRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public void Simulate(float t, bool withChildren, bool restart) { }
	}

	/// <summary>
	/// the clips are missing art: a trigger plays a blank clip of clipLength seconds that calls the
	/// clip's events (names the scene gives) on the animator's object at its end.
	/// </summary>
	public class Animator : Behaviour
	{
		public float clipLength = 1f;
		public string[] clipEndEvents = new string[0];

		public void SetTrigger(string name)
		{
			foreach (var e in clipEndEvents) Engine.Schedule(this, clipLength, () => gameObject.SendMessage(e));
		}
	}

	/// <summary>
	/// scaleFactor is what a CanvasScaler sets; the texts under the canvas lay out at that scale.
	/// </summary>
	public class Canvas : Behaviour
	{
		public float scaleFactor = 1f;
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool blocksRaycasts = true;
		public bool interactable = true;
	}

	/// <summary>an orthographic camera: screen pixels map to world units around its position.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	/// <summary>an axis-aligned box in world space.</summary>
	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public bool Overlaps(Bounds other)
		{
			return Mathf.Abs(center.x - other.center.x) * 2f <= size.x + other.size.x
				&& Mathf.Abs(center.y - other.center.y) * 2f <= size.y + other.size.y;
		}
	}

	/// <summary>a 2D trigger area: a box of size around the object's position (scaled with it).</summary>
	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public Vector2 size = Vector2.one;

		public Bounds bounds
		{
			get
			{
				var s = transform.lossyScale;
				var p = transform.position;
				return new Bounds(new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, 0f), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
			}
		}

		public bool OverlapPoint(Vector2 point)
		{
			return bounds.Overlaps(new Bounds(new Vector3(point.x, point.y, 0f), Vector3.zero));
		}
	}

	public class BoxCollider2D : Collider2D { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	[AttributeUsage(AttributeTargets.Field)]
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type type) { m_Type0 = type; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class CreateAssetMenuAttribute : Attribute { }
}
