using System;
using GalleNo.Dispatcher;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	// The host of the program: it creates the first scene's object, runs the loop, builds each
	// scene as it loads, and passes the lines typed on standard input to the running program.
	public static class Program
	{
		public static void Main(string[] args)
		{
			UnityHost.LogToConsole = Array.IndexOf(args, "--log") >= 0;
			UnityHost.SceneBuilder = Scenes.Build;
			SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene: " + scene.name);
			new GameObject("DispInit").AddComponent<DispInit>();
			UnityHost.Run(1f);
			Show();
			string line;
			while ((line = Console.ReadLine()) != null && !UnityHost.QuitRequested)
			{
				Console.WriteLine("> " + line);
				try
				{
					Player.Execute(line);
				}
				catch (ArgumentException e)
				{
					Console.WriteLine(e.Message);
				}
				Show();
			}
		}

		static void Show()
		{
			foreach (string text in Player.Texts())
			{
				Console.WriteLine("  " + text.Replace("\n", " "));
			}
			foreach (string error in UnityHost.Errors)
			{
				Console.WriteLine("error: " + error.Split('\n')[0]);
			}
			UnityHost.Errors.Clear();
		}
	}
}
