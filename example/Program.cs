// The example: starts Dice King on the engine stand-in and plays Unity's part. Commands come one a line from
// standard input; after each, what the screen shows is printed.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Console.WriteLine(Host.usage);
		Host.start();
		Host.wait(1f);
		Console.Write(Host.screen());
		string l_line;
		while (!EngineDriver.isQuit && (l_line = Console.ReadLine()) != null) {
			if (l_line.Trim().Length == 0 || l_line.TrimStart().StartsWith("#")) continue;
			Console.WriteLine("> " + l_line.Trim());
			string l_answer = Host.run(l_line);
			if (l_answer.Length > 0) Console.WriteLine(l_answer);
			if (l_line.Trim() == "quit") break;
			Console.Write(Host.screen());
		}
	}
}
