/*
 * Defines severity names and a process-wide logger that appends timestamped lines to
 * HARDMonitor.log in the application's base directory.
 */
using System;
using System.IO;

namespace HARDMonitor.IO.Logger
{
	public class Logger
	{
		public enum Severity
		{
			Info,
			Warning,
			Error
		}

		public static string Name(Severity severity)
		{
			// Severity.Error gives "Error".
			return severity.ToString();
		}
	}

	/// <summary>
	/// The program's one logger: appends its lines to HARDMonitor.log beside the program.
	/// </summary>
	public class SingleLogger
	{
		public static readonly SingleLogger singleLogger = new SingleLogger(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HARDMonitor.log"));

		private string m_strLogFile;

		private SingleLogger(string logFile)
		{
			m_strLogFile = logFile;
		}

		public void Log(string source, string message, string severityName)
		{
			try
			{
				// The lock serializes appends from several threads, and any write error is
				// swallowed so that logging never throws to its caller.
				lock (this)
				{
					File.AppendAllText(m_strLogFile, string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}: {3}{4}", DateTime.Now, severityName, source, message, Environment.NewLine));
				}
			}
			catch (Exception) {}
		}
	}
}
