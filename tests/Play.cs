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

	// Saved: the tutorial and first play done.
	public static void NoTutorial()
	{
		GameData.SaveTutorial(false);
		GameData.SaveFirstPlay(false);
	}

	// Steps until done holds, for at most the given seconds.
	public static void RunUntil(Func<bool> done, float seconds = 15)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++)
			Engine.Step();
		Assert.True(done());
	}

	// Plays from the main menu until the car is on the road and the pause button is on.
	public static void Race()
	{
		Send("GUIController", "Play");
		RunUntil(() => GameController.instace.PlayerIsRunning() && GUIController.instance.pauseBtt.isEnabled);
	}
}

// Test classes that set a clock derive from this: the daily missions start at Now, and every clock
// is the real one again after each test.
public class Clocks : IDisposable
{
	public static readonly DateTime Now = new DateTime(2024, 5, 10, 18, 30, 0);

	public Clocks()
	{
		DailyMission.now = () => Now;
	}

	public void Dispose()
	{
		DailyMission.now = () => DateTime.Now;
		ShopCharacter.now = () => DateTime.UtcNow;
	}

	// The day number that the daily and collect missions save.
	public static int Day(DateTime date)
	{
		return (int)(date.Ticks / TimeSpan.TicksPerDay);
	}
}
