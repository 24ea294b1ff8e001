/*
 * Static logging helpers that print to the Unity console only when a message's level is at least
 * logLevel, plus naming of the calling method from a stack trace.
 */
using UnityEngine;
using System.Diagnostics;
using System.Reflection;

public static class DebugEx
{
	public static int logLevel = 2;
	
	public static void Log(int level, string str)
	{
		// With the default logLevel of 2, levels 0 and 1 are dropped.
		if(level >= logLevel) {
			UnityEngine.Debug.Log(str);
		}
	}
	
	public static void Log(int level, string format, params object[] args)
	{
		if(level >= logLevel) {
			UnityEngine.Debug.Log(string.Format(format, args));
		}
	}
	
	public static class MsgType
	{
		public const int Nothing = 0;
		public const int IndentSpaceOne = 1;
	}

	public static void LogMethod()
	{
		LogMethod(0, null);
	}

	public static void LogMethod(int level, Component component)
	{
		if(level >= logLevel) {
			UnityEngine.Debug.Log(GetMethodName(component, 2));
		}
	}
	
	public static string GetMethodName(Component component)
	{
		return GetMethodName (component, 2);
	}
	
	public static string GetMethodName(Component component, int depth)
	{
		// Outside the Windows editor no stack trace is taken and the result is an empty string.
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			var st = new StackTrace (true);
			// Depth 2 skips this frame and the helper that called it, such as LogMethod or the
			// one-argument overload, so the name is that helper's caller.
			var sf = st.GetFrame (depth);
			return string.Format ("{0}.{1}.{2}", component.gameObject.name, component.GetType (). Name, sf.GetMethod (). Name);
		}
		return string.Empty;
	}
};

public static class DebugLevel
{
	public const int Game = 1;
}

public static class DebugFlags
{
	public static class Flags
	{
		public const int Default = 1;
		public const int Save = 1;
	}
}
