// The host's part: builds the scenes, loads "Loader" (or the scene named as the argument) after the settings typed first, then takes typed commands as the touch screen.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		PlayerPrefs.path = Path.Combine(AppContext.BaseDirectory, "player.prefs");
		Scenes.Register();
		Host.RunAll(Console.In, args.Length > 0 ? args[0] : "Loader");
	}
}
