// Stand-in for the Unity engine (headless): Debug writes to standard output and to the registered log callback.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static bool inCallback;

		public static bool isDebugBuild { get { return Runtime.debugBuild; } }

		public static void Log(object message)
		{
			Write(message, LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Write(message, LogType.Warning);
		}

		public static void LogError(object message)
		{
			Write(message, LogType.Error);
		}

		public static void LogException(Exception exception)
		{
			Write(exception, LogType.Exception);
		}

		static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			Application.LogCallback callback = Application.logCallback;
			if (callback == null || inCallback)
				return;
			inCallback = true;
			try
			{
				// The stack trace passed here is always empty; for an exception, Unity passes its
				// stack trace.
				callback(text, "", type);
			}
			finally
			{
				inCallback = false;
			}
		}
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}
}
