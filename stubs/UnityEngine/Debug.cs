// Stand-in for Unity's UnityEngine.Debug (the engine is not available here): each log call writes one line to Debug.Output and keeps it in Debug.Lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Where log lines go (default standard error).</summary>
		public static TextWriter Output = Console.Error;
		/// <summary>The latest log lines (at most MaxLines), oldest first, for tests.</summary>
		public static readonly List<string> Lines = new List<string>();
		public const int MaxLines = 2000;

		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogException(Exception exception) { Write("Exception", Describe(exception)); }

		/// <summary>Type and message of the innermost reflection-wrapped exception, the method that threw and, if that is a stand-in's, the game method that called it.</summary>
		static string Describe(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			if (e == null) return "null";
			string at = null, from = null;
			foreach (var f in new System.Diagnostics.StackTrace(e, false).GetFrames())
			{
				MethodBase m = f.GetMethod();
				string ns = m == null || m.DeclaringType == null ? "" : m.DeclaringType.Namespace ?? "";
				if (m == null || ns.StartsWith("System") || ns.StartsWith("Internal")) continue;
				string where = (m.DeclaringType != null ? m.DeclaringType.FullName + "." : "") + m.Name;
				if (at == null) at = where;
				if (ns != "UnityEngine") { if (where != at) from = where; break; }
			}
			return e.GetType().FullName + ": " + e.Message + (at == null ? "" : " (at " + at + (from == null ? "" : ", from " + from) + ")");
		}

		static void Write(string level, object message)
		{
			string text = level + ": " + (message == null ? "Null" : message.ToString()).Replace("\r\n", " | ").Replace("\n", " | ");
			lock (Lines)
			{
				Lines.Add(text);
				if (Lines.Count > MaxLines) Lines.RemoveRange(0, Lines.Count - MaxLines);
				if (Output != null) { Output.WriteLine(text); Output.Flush(); }
			}
		}
	}
}
