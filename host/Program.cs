// The example host: does Unity's part. It builds the scene (Scene.cs), runs the frame loop and
// reads commands, one a line, from standard input.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		var options = new Scene.Options();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--screen":
					var size = args[i + 1].Split('x');
					options.width = int.Parse(size[0]);
					options.height = int.Parse(size[1]);
					break;
				case "--platform": options.platform = Enum.Parse<RuntimePlatform>(args[i + 1]); break;
				case "--save": options.save = args[i + 1]; break;
				default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		}
		Scene.Build(options);
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Run(line);
		}
		// Unity tells the behaviours that the application quits, also after Application.Quit.
		Scene.Quit();
		return 0;
	}

	public static void Run(string line)
	{
		var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return;
		switch (words[0])
		{
			case "wait": Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
			case "key": Engine.PressKey(Enum.Parse<KeyCode>(words[1])); Engine.Step(); break;
			case "click": Engine.PressMouse(0); Engine.Step(); break;
			case "show": Console.Write(Scene.Show()); break;
			default:
				var target = GameObject.Find(words[0]);
				if (target == null || words.Length < 2)
					Console.WriteLine("no object " + words[0]);
				else
				{
					target.SendMessage(words[1], words.Length > 2 ? words[2] : null);
					Engine.Step();
				}
				break;
		}
	}
}
