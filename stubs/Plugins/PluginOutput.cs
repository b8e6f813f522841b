// Stand-in only: where the SDK stand-ins print what they are asked to show.
using UnityEngine;

internal static class PluginOutput
{
	public static void Print(string line)
	{
		EngineHost.Output(line);
	}
}
