using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	// The host's part of each scene: the objects that the scene file would hold, with the
	// fields that the scene would set. Art and UI are blank placeholders.
	public static partial class Scenes
	{
		public static readonly Dictionary<string, Action> Table = new Dictionary<string, Action>();

		static Scenes()
		{
			AddStart(Table);
			AddBurger(Table);
			AddBreakfast(Table);
			AddSushi(Table);
			AddPizza(Table);
			AddSalad(Table);
			AddShared(Table);
		}

		static partial void AddStart(Dictionary<string, Action> table);
		static partial void AddBurger(Dictionary<string, Action> table);
		static partial void AddBreakfast(Dictionary<string, Action> table);
		static partial void AddSushi(Dictionary<string, Action> table);
		static partial void AddPizza(Dictionary<string, Action> table);
		static partial void AddSalad(Dictionary<string, Action> table);
		static partial void AddShared(Dictionary<string, Action> table);

		// Builds the named scene's objects; a scene with no entry is empty.
		public static void Build(string sceneName)
		{
			Action build;
			if (Table.TryGetValue(sceneName, out build))
			{
				build();
			}
		}

		// A GameObject holding T, every null public Object field of T filled with a blank placeholder.
		public static T Screen<T>(string name = null) where T : Component
		{
			GameObject gameObject = new GameObject(name ?? typeof(T).Name);
			T component = gameObject.AddComponent<T>();
			Fill(component);
			return component;
		}

		// Fills the null public fields of a component that hold engine objects with blank ones,
		// each on a child named after the field.
		public static void Fill(Component component)
		{
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (field.GetValue(component) as UnityEngine.Object != null || field.IsInitOnly)
				{
					continue;
				}
				UnityEngine.Object placeholder = Placeholder(field.FieldType, field.Name, component.transform);
				if (placeholder != null)
				{
					field.SetValue(component, placeholder);
				}
			}
		}

		public static UnityEngine.Object Placeholder(Type type, string name, Transform parent)
		{
			if (type == typeof(GameObject))
			{
				GameObject child = new GameObject(name);
				child.transform.SetParent(parent);
				return child;
			}
			if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && IsEngineType(type))
			{
				GameObject child = new GameObject(name);
				child.transform.SetParent(parent);
				return type == typeof(Transform) ? child.transform : child.AddComponent(type);
			}
			if (type == typeof(Sprite))
			{
				return new Sprite();
			}
			if (type == typeof(AudioClip))
			{
				return new AudioClip();
			}
			return null;
		}

		// A child of the given parent holding T, its public engine fields filled with placeholders.
		public static T Child<T>(Transform parent, string name) where T : Component
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent);
			T component = child.AddComponent<T>();
			Fill(component);
			return component;
		}

		public static Sprite[] Sprites(int count)
		{
			Sprite[] sprites = new Sprite[count];
			for (int i = 0; i < count; i++)
			{
				sprites[i] = new Sprite();
			}
			return sprites;
		}

		// Sound sources on children of the parent, each playing a blank clip of its name.
		public static AudioSource[] AudioSources(Transform parent, params string[] clips)
		{
			AudioSource[] sources = new AudioSource[clips.Length];
			for (int i = 0; i < clips.Length; i++)
			{
				sources[i] = (AudioSource)Placeholder(typeof(AudioSource), clips[i], parent);
				sources[i].clip = AudioClip.Create(clips[i], 0, 1, 44100, false);
			}
			return sources;
		}

		public static GameObject[] Children(Transform parent, string name, int count)
		{
			GameObject[] children = new GameObject[count];
			for (int i = 0; i < count; i++)
			{
				children[i] = (GameObject)Placeholder(typeof(GameObject), name + i, parent);
			}
			return children;
		}

		// A button of a scene and the handler that the scene file wires it to.
		public class Wiring
		{
			public Button button;
			public string handler;
			public string argument;

			// The button's name, or its path from a parent: "Card/icon1".
			public bool Named(string path)
			{
				Transform transform = button.transform;
				string[] names = path.Split('/');
				for (int i = names.Length - 1; i >= 0; i--, transform = transform.parent)
				{
					if ((object)transform == null || transform.name != names[i])
					{
						return false;
					}
				}
				return true;
			}
		}

		public static readonly List<Wiring> Wirings = new List<Wiring>();

		// Wires a button to a handler of the target as the scene file does: a press calls target.handler(argument).
		public static Button Wire(Button button, Component target, string handler, object argument = null)
		{
			MethodInfo method = Player.Handler(target.GetType(), handler, argument != null);
			string text = argument == null ? null : Convert.ToString(argument, CultureInfo.InvariantCulture);
			button.onClick.AddListener(() => method.Invoke(target, text == null ? null : new[] { Player.Argument(method, text) }));
			Wirings.RemoveAll(wiring => wiring.button == null);
			Wirings.Add(new Wiring { button = button, handler = handler, argument = text });
			return button;
		}

		// A button on a new child of the parent, wired to a handler of the target.
		public static Button Wire(Transform parent, string name, Component target, string handler, object argument = null)
		{
			return Wire((Button)Placeholder(typeof(Button), name, parent), target, handler, argument);
		}

		// Puts the parts of a panel that the code shows and hides inside it.
		public static void Panel(GameObject panel, params Component[] parts)
		{
			foreach (Component part in parts)
			{
				part.transform.SetParent(panel.transform);
			}
		}

		// A console screen with its digit buttons, Digit0 to Digit9, wired to AddValue.
		public static T Console<T>(string name = null) where T : Component
		{
			T console = Screen<T>(name);
			for (int digit = 0; digit < 10; digit++)
			{
				Wire(console.transform, "Digit" + digit, console, "AddValue", digit);
			}
			return console;
		}

		static bool IsEngineType(Type type)
		{
			return type.Assembly == typeof(GameObject).Assembly;
		}
	}
}
