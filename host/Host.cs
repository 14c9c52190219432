// Does the engine's part: loads the scene, runs frames at a fixed step and carries out the typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.IO;
using UnityEngine;

public class Host
{
	public const float Step = 1f / 30f;
	bool quitSent;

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

	// The game hears of the quit once, whether a command or the end of the input asks for it.
	public void Quit()
	{
		if (quitSent)
			return;
		quitSent = true;
		Runtime.SendToAll("OnApplicationQuit", null, false);
		Runtime.quitRequested = true;
	}

	// One command a line: wait SECONDS, tap NAME, swipe left|right|up|down [NAME], tilt DEGREES, key NAME, background,
	// foreground, show, quit.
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
			case "tap":
				Tap(arg);
				break;
			case "swipe":
				Swipe(arg);
				break;
			case "show":
				Show();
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

	static IEnumerable<T> Live<T>() where T : Component
	{
		foreach (GameObject go in Runtime.Scene())
			if (go.active)
				foreach (T c in go.GetComponents(typeof(T)))
					if (!(c is Behaviour) || (c as Behaviour).enabled)
						yield return c;
	}

	// A touch at the centre of the named, enabled element's screen bounds (of the screen without a name), put down and
	// lifted (four frames). ROW/NAME names the element beside a text showing ROW (a list row's button).
	public bool Tap(string name)
	{
		Vector2? at = Centre(name);
		if (at != null)
			Touch(at.Value, at.Value);
		return at != null;
	}

	Vector2? Centre(string name)
	{
		if (name == "")
			return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		string[] path = name.Split('/');
		MUIElement element = Live<MUIElement>().FirstOrDefault(e => e.name == path[path.Length - 1] && e.acceptsInput
			&& (path.Length == 1 || e.transform.parent.GetComponentsInChildren<BitmapTextRenderer>().Any(t => t.text == path[0])));
		if (element == null)
		{
			Console.WriteLine("no enabled element named " + name);
			return null;
		}
		Rect bounds = element.GetScreenBounds();
		return new Vector2(element.transform.position.x + bounds.center.x + Screen.width * 0.5f, element.transform.position.y + bounds.center.y + Screen.height * 0.5f);
	}

	// A drag of a third of the screen's height from its centre, or from the named element's (a slider's handle).
	public void Swipe(string args)
	{
		string[] words = args.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
		string direction = words[0];
		Vector2? from = Centre(words.Length > 1 ? words[1] : "");
		if (from == null)
			return;
		float d = Screen.height / 3f;
		Vector2 delta = direction == "left" ? new Vector2(-d, 0f) : direction == "right" ? new Vector2(d, 0f) : direction == "up" ? new Vector2(0f, d) : new Vector2(0f, -d);
		Touch(from.Value, from.Value + delta);
	}

	void Touch(Vector2 from, Vector2 to)
	{
		Runtime.SetTouches(new Touch { fingerId = 0, position = from, phase = TouchPhase.Began });
		Frames(1);
		Runtime.SetTouches(new Touch { fingerId = 0, position = to, deltaPosition = to - from, phase = TouchPhase.Moved });
		Frames(1);
		Runtime.SetTouches(new Touch { fingerId = 0, position = to, phase = TouchPhase.Ended });
		Frames(1);
		Runtime.SetTouches();
		Frames(1);
	}

	// The text of the enabled text elements of the enabled screens (none while the UI's camera is off), and the looping
	// sounds that play (the music).
	public void Show()
	{
		foreach (MUIScreen screen in Live<MUIScreen>())
			if (MUISystem.instance.camera.enabled && screen.GetScreenParent() == screen)
				foreach (BitmapTextRenderer text in screen.GetComponentsInChildren<BitmapTextRenderer>())
					if (text.enabled && text.text != "")
						Console.WriteLine(screen.name + "/" + text.name + ": " + text.text.Replace("\n", " "));
		foreach (AudioSource source in Live<AudioSource>())
			if (source.isPlaying && source.loop)
				Console.WriteLine(source.name + "/audio: " + source.clip.name + ", volume " + source.volume.ToString("0.00", CultureInfo.InvariantCulture));
	}
}
