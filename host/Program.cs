// The start: builds the scene and runs frames, fed by commands from standard input or a file.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string save = "save";
		string script = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--save" && i + 1 < args.Length)
				save = args[++i];
			else
				script = args[i];
		}
		using (TextReader input = script == null ? Console.In : new StreamReader(script))
		{
			Host host = new Host(Path.GetFullPath(save));
			host.Run(input);
		}
		return 0;
	}
}
