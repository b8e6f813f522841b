using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Xunit;

// The game keeps static singletons, so its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game in this process as the README's start command does: the game's and the SDK
/// stand-ins' statics back to what a fresh program start has, then the host's runner with its own
/// writer, fed one command at a time.
/// </summary>
public static class GameStart
{
	public static string NewFolder()
	{
		return Directory.CreateTempSubdirectory("game-test-").FullName;
	}

	/// <summary>A new save folder holding these PlayerPrefs ints and strings (the insides of the save file's objects), as earlier play leaves it.</summary>
	public static string NewSave(string ints, string strings = "")
	{
		string save = NewFolder();
		File.WriteAllText(Path.Combine(save, "playerprefs.json"), "{\"ints\":{" + ints + "},\"strings\":{" + strings + "}}");
		return save;
	}

	/// <summary>The save folder's PlayerPrefs file as the game wrote it.</summary>
	public static string SavedPrefs(string save)
	{
		return File.ReadAllText(Path.Combine(save, "playerprefs.json"));
	}

	/// <summary>The output of each `show` (up to the next one), in order.</summary>
	public static string[] Shows(string output)
	{
		return output.Split("\nstate ").Skip(1).ToArray();
	}

	/// <summary>One start of the program with these commands, then quit; returns the output and the engine's log.</summary>
	public static string Run(string saveFolder, string cloudFolder, params string[] commands)
	{
		return Run(saveFolder, cloudFolder, null, commands);
	}

	/// <summary>The same, with the stand-ins' switches (e.g. BxAds.FailRewardedAd) set after the statics' reset.</summary>
	public static string Run(string saveFolder, string cloudFolder, Action switches, params string[] commands)
	{
		return Run(1, saveFolder, cloudFolder, switches, commands);
	}

	/// <summary>The same with Random seeded as the start's --seed does (the others use 1).</summary>
	public static string Run(int seed, string saveFolder, string cloudFolder, Action switches, params string[] commands)
	{
		ResetStatics();
		if (switches != null) switches();
		StringWriter output = new StringWriter();
		// the engine's log (Debug.Log, exceptions thrown by messages) goes with the output
		UnityEngine.EngineHost.Log = line => output.WriteLine(line);
		Runner runner = new Runner(output);
		runner.Start(saveFolder, cloudFolder, seed);
		foreach (string command in commands)
		{
			// "sleep S": S real seconds at the player's own pace (the double-coins offer is timed by the system clock)
			if (command.StartsWith("sleep ")) System.Threading.Thread.Sleep((int)(float.Parse(command.Substring(6), System.Globalization.CultureInfo.InvariantCulture) * 1000));
			else runner.Execute(command);
		}
		runner.Execute("quit");
		return output.ToString();
	}

	private static void ResetStatics()
	{
		foreach (Assembly assembly in new[] { typeof(Game).Assembly, typeof(BxAds).Assembly })
		{
			foreach (Type type in assembly.GetTypes())
			{
				if (type.ContainsGenericParameters) continue;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsLiteral && !f.IsInitOnly)
					{
						f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
					}
				}
				if (type.TypeInitializer != null)
				{
					// run the initializers again: reflection's Invoke skips a type already initialized
					DynamicMethod init = new DynamicMethod("init", null, Type.EmptyTypes, type.Module, true);
					ILGenerator il = init.GetILGenerator();
					il.Emit(OpCodes.Call, type.TypeInitializer);
					il.Emit(OpCodes.Ret);
					init.Invoke(null, null);
				}
			}
		}
	}
}
