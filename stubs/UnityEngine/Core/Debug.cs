// Stand-in for the Unity engine (UnityEngine): Debug (the log, written to standard output) and
// UnityException.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild
		{
			// Always false, even in edit mode; Unity gives true in the editor and in development
			// builds.
			get { return false; }
		}

		public static void Log(object message)
		{
			Console.WriteLine(Text(message));
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + Text(message));
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + Text(message));
		}

		public static void LogFormat(string format, params object[] args)
		{
			Console.WriteLine(string.Format(format, args));
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}

	public class UnityException : SystemException
	{
		public UnityException()
		{
		}

		public UnityException(string message) : base(message)
		{
		}

		public UnityException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
