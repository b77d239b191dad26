using System;
using System.IO;
using Example;
using GalleNo;
using GalleNo.Dispatcher;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh engine, its PlayerPrefs in a new empty folder, the example's scene table as the host.
public abstract class EngineTest : IDisposable
{
	/// <summary>
	/// Each test gets its own folder, so PlayerPrefs never carry from one test to another. Dispose
	/// deletes it.
	/// </summary>
	protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "engine-test-" + Guid.NewGuid().ToString("N"));

	protected EngineTest()
	{
		// Engine and UI statics are cleared for each test. Tests never run in parallel because
		// they share this state.
		UnityHost.Reset(DataPath);
		UnityHost.SceneBuilder = Scenes.Build;
		UIScreen.CurrentScreen = null;
		UIScreen.ParentScene = null;
		DispInit.IsAmalgamation = false;
	}

	// Starts the program as the first scene holds it.
	protected static void StartProgram()
	{
		// One second of game time lets DispInit start the program.
		new GameObject("DispInit").AddComponent<DispInit>();
		UnityHost.Run(1f);
	}

	protected static string ActiveScene
	{
		get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
	}

	public void Dispose()
	{
		// Only deletes the folder if the test created it.
		if (Directory.Exists(DataPath))
		{
			Directory.Delete(DataPath, true);
		}
	}
}
