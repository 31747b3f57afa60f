using System;
using UnityEngine;

/// <summary>
/// The start: `dotnet run --project host`, then one command a line on standard input.
/// </summary>
public static class Program {
	public static void Main() {
		Host.Start(Environment.CurrentDirectory);
		Console.WriteLine("title: " + Host.Run("show").Replace("\n", "\ntitle: "));
		string line;
		while (!Application.hasQuit && (line = Console.ReadLine()) != null) {
			Console.WriteLine(Host.Run(line));
		}
	}
}
