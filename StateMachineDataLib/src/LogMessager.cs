/*
 * Filters log calls by type against four enabled types that the constructor sets, then formats the
 * accepted calls as text.
 */
using System.Collections.Generic;
using UnityEngine;
using InterfacesLib;

namespace StateMachineDataLib
{
	public class LogMessager : ILogMessager
	{
		HashSet<LogMessageType> LogFlag;

		public LogMessager()
		{
			LogFlag = new HashSet<LogMessageType>()
			{
				LogMessageType.General,
				LogMessageType.StateMachine,
				LogMessageType.LogicActor,
				LogMessageType.Gameplay
			};
		}

		Vector2 Scroll;

		public void OnUpdate()
		{
		}

		public void NewFrame()
		{
		}

		public void LogFrame(LogMessageType type, params object[] log)
		{
		}

		public void Log(LogMessageType logType, params object[] log)
		{
			// Types outside LogFlag return before any formatting.
			if (!LogFlag.Contains (logType)) {
				return;
			}
			string message = string.Format ("{0}: {1}", logType, ToString(log));
		}

		public void Error(params object[] log)
		{
			string message = ToString (log);
		}

		/// <summary>
		/// Appends ', ' after every argument, e.g. ("x", 3) gives 'x, 3, '; a null argument
		/// contributes only the separator.
		/// </summary>
		string ToString(params object[] log)
		{
			string text = string.Empty;
			foreach (object obj in log) {
				text += obj + ", ";
			}
			return text;
		}

		public void OnApplicationQuit()
		{
		}
	}
}
