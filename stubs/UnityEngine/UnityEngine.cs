// Unity 引擎的简易替身，并非 Unity 本身：只含 CCDK 与示例调用到的成员，让脚本能在控制台里运行
using System.Collections.Generic;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public class GameObject
	{
		//场景中的全部物体，新建的在后
		static List<GameObject> scene = new List<GameObject>();
		List<Component> components = new List<Component>();
		public string name;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			scene.Add(this);
		}

		/**
		 * 找到场景中该名字的物体；重名时取最新建的，让新搭的场景替换旧的
		 */
		public static GameObject Find(string name)
		{
			return scene.FindLast(t => t.name == name);
		}

		/**
		 * 添加组件，并像 Unity 一样立即调用它的 Awake
		 */
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			MethodInfo awake = typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (awake != null)
				awake.Invoke(component, null);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.Find(t => t is T) as T;
		}

		/**
		 * 先找自身，再深度优先找子物体
		 */
		public T GetComponentInChildren<T>() where T : Component
		{
			T component = GetComponent<T>();
			for (int i = 0; component == null && i < transform.children.Count; i++)
				component = transform.children[i].gameObject.GetComponentInChildren<T>();
			return component;
		}
	}

	public class Component
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return gameObject.GetComponentInChildren<T>();
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parent;

		/**
		 * 只找直接子物体
		 */
		public Transform Find(string name)
		{
			// A path such as "a/b" finds nothing here, unlike Unity's Transform.Find, which
			// follows it down.
			return children.Find(t => t.gameObject.name == name);
		}

		/// <summary>
		/// A null parent throws here, unlike Unity, where it moves the object to the scene root.
		/// </summary>
		public void SetParent(Transform parent)
		{
			if (this.parent != null)
				this.parent.children.Remove(this);
			this.parent = parent;
			parent.children.Add(this);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			System.Console.WriteLine(message);
		}
	}

	public static class JsonUtility
	{
		static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		/**
		 * 对象公有字段的 JSON
		 */
		public static string ToJson(object obj)
		{
			// Public properties are written as well, unlike Unity's JsonUtility, which writes only
			// serializable fields.
			return JsonSerializer.Serialize(obj, obj.GetType(), options);
		}
	}

	public class TextEditor
	{
		public string text = string.Empty;
		public int selectIndex;
		public int cursorIndex;

		public void SelectAll()
		{
			selectIndex = 0;
			cursorIndex = text.Length;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in listeners)
				call();
		}
	}
}
