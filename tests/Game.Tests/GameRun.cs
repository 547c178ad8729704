using System;
using System.IO;
using UnityEngine;
using Xunit;

// The host and the engine stand-in are static, so the game's tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the start command does (eu_title), in a fresh data folder, and types keys.</summary>
static class GameRun
{
	public static string Start(string dataPath = null, string scene = "eu_title")
	{
		Host.Reset();
		Host.Out = TextWriter.Null;
		Host.DataPath = dataPath ?? Directory.CreateTempSubdirectory("game-test").FullName;
		Host.Register(typeof(TitleScenes).Assembly);
		Host.LoadNow(scene);
		return Host.DataPath;
	}

	/// <summary>Types the keys in turn and lets the frames run until they are handled.</summary>
	public static void Press(params string[] keys)
	{
		foreach (string k in keys) Host.Type(k);
		for (int i = 0; i < 10000 && !Host.Idle; i++) Host.Frame();
		Host.Frames(3);
	}

	public static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	public static ud_god God => Find<ud_god>("god");
	public static string State(string name) => Find<Animator>(name).state;

	/// <summary>From the start to the main menu (logo, then "press decide").</summary>
	public static void ToMainMenu() { Host.Frames(100); Press("z"); Host.Frames(30); }

	public static void Quit() { Host.QuitRequested = true; Host.Frame(); Assert.True(Host.Quitted); }
}
