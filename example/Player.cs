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
	//   tap <Handler> [argument]   presses the button wired to a handler of the current screen (or of the scene's objects)
	//   tap <Button>               presses the named button
	//   drag <from> <to>           presses on one named object and releases on another
	//   key escape                 presses a key
	//   wait <seconds>             lets the game run
	public static class Player
	{
		public static void Execute(string line)
		{
			// Splits on spaces only. RemoveEmptyEntries makes runs of spaces count as one, so a
			// blank or all-space line gives no words and does nothing.
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return;
			}
			switch (words[0])
			{
				case "tap":
					if (words.Length < 2) throw new ArgumentException("tap needs a name");
					// Only the third word becomes the argument; any further words are ignored.
					Tap(words[1], words.Length > 2 ? words[2] : null);
					break;
				case "drag":
					if (words.Length < 3) throw new ArgumentException("drag needs two names");
					Drag(words[1], words[2]);
					break;
				case "key":
					if (words.Length < 2) throw new ArgumentException("key needs a name");
					// The match ignores case, so "escape" finds KeyCode.Escape; an unknown key
					// name makes Enum.Parse throw.
					UnityHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
					break;
				case "wait":
					float seconds;
					// Invariant culture makes "1.5" parse the same on every machine;
					// AllowThousands also accepts "1,000".
					if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out seconds)) throw new ArgumentException("wait needs a number of seconds");
					UnityHost.Run(seconds);
					// Returns here, so a wait runs only the time asked, without the half second
					// below.
					return;
				default:
					throw new ArgumentException("unknown command: " + words[0]);
			}
			// Every other command is followed by half a second of game time, so its effects show
			// before the next line runs.
			UnityHost.Run(0.5f);
		}

		// Presses the scene's button wired to the handler (and argument), or the button of that name
		// ("Card/icon1" names a button by its parents too); of several, the first that can be pressed, else the first shown.
		// A handler without argument that no button of the scene is wired to is called on the current screen,
		// else on the first active object that has it. Answers false when the button is hidden or disabled.
		public static bool Tap(string handler, string argument = null)
		{
			Scenes.Wiring pressed = null;
			foreach (Scenes.Wiring wiring in Scenes.Wirings)
			{
				// && binds tighter than ||: a wiring matches by its name, or by its handler with
				// an equal argument, where null matches only null. The strict > keeps the first
				// wiring among equal ranks.
				if (wiring.button != null && (wiring.Named(handler) || wiring.handler == handler && wiring.argument == argument)
					&& (pressed == null || Rank(wiring.button) > Rank(pressed.button)))
				{
					pressed = wiring;
				}
			}
			if (pressed != null)
			{
				if (!Pressable(pressed.button))
				{
					Console.WriteLine(pressed.button.name + (pressed.button.gameObject.activeInHierarchy ? " is disabled" : " is hidden"));
					return false;
				}
				pressed.button.onClick.Invoke();
				return true;
			}
			// A handler with an argument can only be reached through a wired button; the
			// reflection fallback below calls only handlers without one.
			if (argument != null)
			{
				throw new ArgumentException("no button " + handler + " " + argument + " on the screen");
			}
			List<MonoBehaviour> candidates = new List<MonoBehaviour>();
			if (UIScreen.CurrentScreen != null)
			{
				// The current screen goes first so its handler wins over one of the same name
				// elsewhere. It can appear again among the found objects, but the first match
				// returns.
				candidates.Add(UIScreen.CurrentScreen);
			}
			candidates.AddRange(UnityEngine.Object.FindObjectsOfType<MonoBehaviour>());
			foreach (MonoBehaviour behaviour in candidates)
			{
				MethodInfo method = Handler(behaviour.GetType(), handler, false);
				if (method != null)
				{
					method.Invoke(behaviour, null);
					return true;
				}
			}
			throw new ArgumentException("no handler " + handler + " on the screen");
		}

		// A button that can be pressed comes first, then a shown one, then a hidden one.
		static int Rank(Button button)
		{
			return Pressable(button) ? 2 : button.gameObject.activeInHierarchy ? 1 : 0;
		}

		static bool Pressable(Button button)
		{
			return button.gameObject.activeInHierarchy && button.interactable;
		}

		public static object Argument(MethodInfo method, string argument)
		{
			return Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture);
		}

		public static MethodInfo Handler(Type type, string name, bool withArgument)
		{
			// Takes the first public instance method with that name and the wanted parameter count
			// (1 with an argument, else 0).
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
			// A frame passes after each pointer step, so the press, move and release arrive in
			// separate frames.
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
