using System;

/// <summary>
/// The game's start: dotnet run --project host -- [--save DIR] [--cloud DIR] [--seed N], then
/// commands on standard input, one a line (see Runner).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string save = "save";
		string cloud = null;
		int seed = 0;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--save": save = args[i + 1]; break;
				case "--cloud": cloud = args[i + 1]; break;
				case "--seed": seed = int.Parse(args[i + 1]); break;
				default:
					Console.Error.WriteLine("usage: host [--save DIR] [--cloud DIR] [--seed N]");
					return 2;
			}
		}
		if (args.Length % 2 != 0)
		{
			Console.Error.WriteLine("usage: host [--save DIR] [--cloud DIR] [--seed N]");
			return 2;
		}
		Runner runner = new Runner(Console.Out);
		runner.Start(save, cloud, seed);
		runner.Run(Console.In);
		return 0;
	}
}
