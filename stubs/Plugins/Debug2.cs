// Stands in for the log wrapper: hands each line on to Debug.Log and, once ActivateLog was
// called, keeps the last lines in a buffer that the debug overlay shows.
using System.Collections.Generic;
using UnityEngine;

namespace DebugWrapper
{
	public static class Debug2
	{
		private const int MaxLines = 20;

		private static bool s_active;
		private static List<string> s_lines = new List<string>();

		public static void ActivateLog()
		{
			s_active = true;
		}

		public static void Log(object message)
		{
			Debug.Log(message);
			if (s_active)
			{
				s_lines.Add(message == null ? "null" : message.ToString());
				if (s_lines.Count > MaxLines)
				{
					s_lines.RemoveAt(0);
				}
			}
		}

		public static string getLog()
		{
			return string.Join("\n", s_lines);
		}

		public static void Clear()
		{
			s_lines.Clear();
		}
	}
}
