// The start: registers the scenes and prefabs, loads the first scene (TitleLogo, or the one named
// by --scene NAME), then runs the script of commands read from standard input or --script FILE.
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		string scene = "TitleLogo", script = null;
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--scene") scene = args[i + 1];
			else if (args[i] == "--script") script = args[i + 1];
		}
		Scenes.Register();
		Engine.LoadScene(scene);
		using (TextReader input = script != null ? File.OpenText(script) : Console.In)
			new ScriptRunner().Run(input);
		return 0;
	}
}
