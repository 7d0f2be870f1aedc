using System;
using UnityEngine;
using Xunit;

// Starts the host's scene as the program does, and checks the run.
public static class Play
{
	public static void Start(int width = 1280, int height = 800, Action prefs = null, float seconds = 3)
	{
		Scene.Build(new Scene.Options { width = width, height = height }, prefs);
		Engine.Run(seconds);
	}

	public static void Send(string target, string method, object value = null)
	{
		GameObject.Find(target).SendMessage(method, value);
		Engine.Step();
	}

	public static void NoErrors()
	{
		Assert.Empty(Engine.errors);
	}
}
