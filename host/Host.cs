// Does the engine's part: loads the scene, runs frames at a fixed step and carries out the typed commands.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public class Host
{
	public const float Step = 1f / 30f;

	public Host(string saveFolder)
	{
		SceneBuilder.Build(saveFolder);
	}

	public void Run(TextReader input)
	{
		string line;
		while (!Runtime.quitRequested && (line = input.ReadLine()) != null)
			Do(line);
		Quit();
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count && !Runtime.quitRequested; i++)
			Runtime.Step(Step);
	}

	public void Wait(float seconds)
	{
		Frames(Mathf.CeilToInt(seconds / Step));
	}

	public void Quit()
	{
		Runtime.SendToAll("OnApplicationQuit", null, false);
		Runtime.quitRequested = true;
	}

	// One command a line: wait SECONDS, key NAME, tilt DEGREES, background, foreground, quit.
	public void Do(string line)
	{
		string[] words = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return;
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "wait":
				Wait(float.Parse(arg, CultureInfo.InvariantCulture));
				break;
			case "key":
				Runtime.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				Frames(1);
				break;
			case "tilt":
				float roll = float.Parse(arg, CultureInfo.InvariantCulture) * Mathf.Deg2Rad;
				Runtime.SetAcceleration(new Vector3(-Mathf.Cos(roll), -Mathf.Sin(roll), 0f));
				Frames(1);
				break;
			case "background":
			case "foreground":
				Runtime.SendToAll("OnApplicationPause", words[0] == "background", true);
				Frames(1);
				break;
			case "quit":
				Quit();
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}
}
