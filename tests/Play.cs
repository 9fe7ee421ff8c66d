// The tests' way into the game: the example's scenes and input, on a fresh save folder for each test.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static string dataPath;

	// a new engine on the example's scenes, started up to the home screen
	public static MainBoard start(string p_dataPath = null)
	{
		dataPath = p_dataPath ?? Path.Combine(Path.GetTempPath(), "diceking-tests", Guid.NewGuid().ToString("N"));
		Host.start(dataPath);
		Host.wait(1);
		Assert.Equal("scene_home", Application.loadedLevelName);
		return mainBoard;
	}

	public static MainBoard mainBoard => GameObject.Find("mainBoard").GetComponent<MainBoard>();

	public static void run(params string[] p_commands)
	{
		foreach (string l_command in p_commands) Assert.Equal(string.Empty, Host.run(l_command));
	}

	public static T field<T>(object p_object, string p_name) =>
		(T)p_object.GetType().GetField(p_name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(p_object);

	public static void call(object p_object, string p_name, params object[] p_arguments) =>
		p_object.GetType().GetMethod(p_name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(p_object, p_arguments);
}
