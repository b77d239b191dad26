using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using GalleNo;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	// Passes a player's typed input to the running program:
	//   tap <Handler> [argument]   calls a button handler of the current screen (or of the scene's objects)
	//   drag <from> <to>           presses on one named object and releases on another
	//   key escape                 presses a key
	//   wait <seconds>             lets the game run
	public static class Player
	{
		public static void Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return;
			}
			switch (words[0])
			{
				case "tap":
					Tap(words[1], words.Length > 2 ? words[2] : null);
					break;
				case "drag":
					Drag(words[1], words[2]);
					break;
				case "key":
					UnityHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
					break;
				case "wait":
					UnityHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
					return;
				default:
					throw new ArgumentException("unknown command: " + words[0]);
			}
			UnityHost.Run(0.5f);
		}

		// Calls the named public handler on the current screen, else on the first active object that has it.
		public static void Tap(string handler, string argument = null)
		{
			List<MonoBehaviour> candidates = new List<MonoBehaviour>();
			if (UIScreen.CurrentScreen != null)
			{
				candidates.Add(UIScreen.CurrentScreen);
			}
			candidates.AddRange(UnityEngine.Object.FindObjectsOfType<MonoBehaviour>());
			foreach (MonoBehaviour behaviour in candidates)
			{
				MethodInfo method = Handler(behaviour.GetType(), handler, argument != null);
				if (method != null)
				{
					object[] args = argument == null ? null : new object[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
					method.Invoke(behaviour, args);
					return;
				}
			}
			throw new ArgumentException("no handler " + handler + " on the screen");
		}

		static MethodInfo Handler(Type type, string name, bool withArgument)
		{
			foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				if (method.Name == name && method.GetParameters().Length == (withArgument ? 1 : 0))
				{
					return method;
				}
			}
			return null;
		}

		public static void Drag(string from, string to)
		{
			GameObject source = Find(from);
			GameObject target = Find(to);
			UnityHost.PointerDown(source.transform.position);
			UnityHost.Step();
			UnityHost.PointerMove(target.transform.position);
			UnityHost.Step();
			UnityHost.PointerUp();
			UnityHost.Step();
		}

		public static GameObject Find(string name)
		{
			GameObject found = GameObject.Find(name);
			if (found == null)
			{
				throw new ArgumentException("no object " + name);
			}
			return found;
		}

		// The texts that the active screens show.
		public static List<string> Texts()
		{
			List<string> texts = new List<string>();
			foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
			{
				if (!string.IsNullOrEmpty(text.text))
				{
					texts.Add(text.text);
				}
			}
			return texts;
		}
	}
}
