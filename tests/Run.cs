// Starts the program in-process as example/ does, on a fresh engine and fresh game state, and feeds it typed commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Run
{
	static Type[] types = new[] { typeof(Host), typeof(MenuController), typeof(Scenes) }
		.SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.ContainsGenericParameters)
		.SelectMany(t => t.BaseType != null && t.BaseType.IsConstructedGenericType && t.BaseType.Assembly == t.Assembly ? new[] { t, t.BaseType } : new[] { t })
		.Distinct().OrderBy(t => t == typeof(Host) ? 0 : 1).ToArray();

	public static StringWriter Output;

	// Every static of the engine stand-in and the game back to its first value, so each test is a new run.
	static void Reset()
	{
		foreach (var t in types) RuntimeHelpers.RunClassConstructor(t.TypeHandle);
		foreach (var f in types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
			if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		foreach (var t in types.Where(t => t.TypeInitializer != null))
		{
			var rerun = new DynamicMethod("Rerun", null, null, t.Module, true);
			var il = rerun.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			rerun.Invoke(null, null);
		}
	}

	// A new run with its own player prefs; setup runs before the first scene is built.
	public static void Start(string scene = "Loader", Action setup = null, string prefs = null)
	{
		Reset();
		Host.Out = Output = new StringWriter();
		PlayerPrefs.path = prefs ?? Path.GetTempFileName();
		setup?.Invoke();
		Scenes.Register();
		Host.Load(scene);
	}

	public static void Commands(params string[] lines)
	{
		foreach (var line in lines) Host.Run(line);
	}

	public static GameObject Find(string name) => Host.Find(name);
	public static T Find<T>(string name) => Host.Find(name).GetComponent<T>();
	public static bool On(string name) => Find(name) != null;
	public static string Text(string name) => Find<TextMesh>(name).text;
	public static bool Logged(string text) => Output.ToString().Contains(text);
}
