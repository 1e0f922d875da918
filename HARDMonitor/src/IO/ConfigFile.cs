/*
 * Reads single values from a settings file whose lines start with "Name = ". Each property looks
 * up its own prefix and rereads the whole file on every access. Read failures are logged and yield
 * an empty entry.
 */
using System;
using System.IO;

namespace HARDMonitor.IO
{
	/// <summary>
	/// Reads the program's settings file, written as "Name = value" lines.
	/// </summary>
	public class ConfigFile
	{
		internal string ConfigurationFile;
		private string _CONNECTION_STRING_ = "Connection String = ";
		private string _LOG_INTERVAL_ = "Log Interval = ";

		public ConfigFile(string configurationFile)
		{
			this.ConfigurationFile = configurationFile;
		}

		public string ConnectionString
		{
			get
			{
				return this.GetEntry(this._CONNECTION_STRING_);
			}
		}

		/// <summary>
		/// Seconds between two logged values.
		/// </summary>
		public int LogInterval
		{
			get
			{
				// An empty entry makes Convert.ToInt32 throw a FormatException, which is not
				// caught here.
				return Convert.ToInt32(this.GetEntry(this._LOG_INTERVAL_));
			}
		}

		private string GetEntry(string entryName)
		{
			string strEntry = string.Empty;

			try
			{
				foreach(string strConfigurationFileEntry in File.ReadAllLines(this.ConfigurationFile))
				{
					// The prefix match is case-sensitive and includes the spaces around "=". The
					// first matching line wins: "Log Interval = 30" yields "30".
					if(strConfigurationFileEntry.StartsWith(entryName))
					{
						strEntry = strConfigurationFileEntry.Substring(entryName.Length).Trim();
						break;
					}
				}
			}
			catch(Exception fail)
			{
				Logger.SingleLogger.singleLogger.Log("HARDMonitor Configuration File", fail.Message, Logger.Logger.Name(Logger.Logger.Severity.Error));
			}

			return strEntry;
		}
	}
}
