/*
 * Reads and writes settings kept as plain-text lines in one configuration file, where a line that
 * begins with a fixed label such as "IP List = " holds the value that follows the label. Every
 * property get and set goes straight to the file and nothing is cached. Getters stream the file
 * and take the first line that starts with the label, and setters load all lines, replace the
 * first match and rewrite the whole file. Port lists are kept on lines that begin with an address,
 * and the custom services line packs several entries separated by semicolons, which
 * GetCustomServices and GetService parse into NetService objects. Most failures are swallowed:
 * reads fall back to an empty string, false, 0 or null, setters return without notice, and
 * SaveServicePorts and GetService answer false.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using NetScanner;
using NetScanner.Net;

namespace NetScanner.Data
{
	public class ConfigFile
	{
		// Declare the Variables
		internal string ConfigurationFile;
		private string _IPLIST_ = "IP List = ";
		private string _IPLIST_RESCAN_ = "Automatic IP List Rescan = ";
		private string _IPLIST_RESCAN_INTERVAL_ = "IP List Rescan Interval = ";
		private string _SERVICES_RESCAN_ = "Automatic Internet Services Rescan = ";
		private string _SERVICES_RESCAN_INTERVAL_ = "Internet Services Rescan Interval = ";
		private string _CUSTOM_INTERNET_SERVICES_ = "Custom Internet Services = ";

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="configurationFile">The configuration file.</param>
		public ConfigFile(string configurationFile)
		{
			this.ConfigurationFile = configurationFile;
		}

		/// <summary>
		/// Each get rereads the file and each set rewrites it, so reading the property twice costs
		/// two file scans and returns what is on disk at that moment.
		/// </summary>
		public string IPList
		{
			get
			{
				return this.GetIPList();
			}
			set
			{
				this.SetIPList(value);
			}
		}

		/// <summary>
		/// Stored as the text of bool.ToString, "True" or "False", which Convert.ToBoolean reads
		/// back regardless of case; any other text, a missing line or an unreadable file reads as
		/// false.
		/// </summary>
		public bool AutmaticIPListRescan
		{
			get
			{
				return this.GetAutmaticIPListRescan();
			}
			set
			{
				this.SetAutmaticIPListRescan(value);
			}
		}

		/// <summary>
		/// Written with int.ToString and read back with Convert.ToInt32; a missing line, an
		/// unreadable file or text that is not a whole number, such as "5m", reads as 0.
		/// </summary>
		public int IPListRescanInterval
		{
			get
			{
				return this.GetIPListRescanInterval();
			}
			set
			{
				this.SetIPListRescanInterval(value);
			}
		}

		public bool AutmaticInternetServicesRescan
		{
			get
			{
				return this.GetAutmaticInternetServicesRescan();
			}
			set
			{
				this.SetAutmaticInternetServicesRescan(value);
			}
		}

		public int InternetServicesRescanInterval
		{
			get
			{
				return this.GetInternetServicesRescanInterval();
			}
			set
			{
				this.SetInternetServicesRescanInterval(value);
			}
		}

		/// <summary>
		/// There is no setter, so this class offers no way to write the custom services line; each
		/// get parses the line afresh and returns a new array, or null when no entry parses.
		/// </summary>
		public NetService[] CustomInternetServices
		{
			get
			{
				return GetCustomServices();
			}
		}

		/// <summary>
		/// Scans lines in order and stops at the first one that starts with the label, so a later
		/// duplicate is ignored; with no such line, or a file that cannot be opened, the result is
		/// the empty string.
		/// </summary>
		private string GetIPList()
		{
			// Initialize varibales
			string strIPList = string.Empty;

			try
			{
				// Retrieve all entries from configuration file.
				using(StreamReader srConfigurationFile = new StreamReader(this.ConfigurationFile))
				{
					while(srConfigurationFile.EndOfStream == false)
					{
						string strConfigurationFileEntry = srConfigurationFile.ReadLine();
						// The length test keeps Substring from throwing on lines shorter than the
						// label.
						if(strConfigurationFileEntry != "" && strConfigurationFileEntry.Length >= this._IPLIST_.Length && strConfigurationFileEntry.Substring(0,this._IPLIST_.Length) == this._IPLIST_)
						{
							strIPList = strConfigurationFileEntry.Substring(this._IPLIST_.Length);
							break;
						}
					}
					srConfigurationFile.Close();
				}
			}
			catch(Exception) {}

			return strIPList;
		}

		/// <summary>
		/// Replaces only the first line that starts with the label. A file without that line is
		/// written back unchanged, so the value is not stored, and any I/O failure is swallowed
		/// without a sign to the caller.
		/// </summary>
		private void SetIPList(string ipList)
		{
			try
			{
				// Retrieve all entries from configuration file.
				string[] aryLines = File.ReadAllLines(this.ConfigurationFile);

				for(int i = 0; i < aryLines.Length; i++)
				{
					if(aryLines[i] != "" && aryLines[i].Length >= this._IPLIST_.Length && aryLines[i].Substring(0,this._IPLIST_.Length) == this._IPLIST_)
					{
						aryLines[i] = this._IPLIST_ + ipList;
						break;
					}
				}
				
				// Rewrites the whole file from the array, so every other line keeps its order and
				// text.
				File.WriteAllLines(this.ConfigurationFile, aryLines);
			}
			catch(Exception) {}
		}

		/// <summary>
		/// Returns false both when the line says False and when it is missing or not a boolean,
		/// because a failed conversion leaves the initial value in place.
		/// </summary>
		private bool GetAutmaticIPListRescan()
		{
			// Initialize varibales
			bool isAutoIPListRescan = false;

			try
			{
				// Retrieve all entries from configuration file.
				using(StreamReader srConfigurationFile = new StreamReader(this.ConfigurationFile))
				{
					while(srConfigurationFile.EndOfStream == false)
					{
						string strConfigurationFileEntry = srConfigurationFile.ReadLine();
						if(strConfigurationFileEntry != "" && strConfigurationFileEntry.Length >= this._IPLIST_RESCAN_.Length && strConfigurationFileEntry.Substring(0,this._IPLIST_RESCAN_.Length) == this._IPLIST_RESCAN_)
						{
							isAutoIPListRescan = Convert.ToBoolean(strConfigurationFileEntry.Substring(this._IPLIST_RESCAN_.Length));
							break;
						}
					}
					srConfigurationFile.Close();
				}
			}
			catch(Exception) {}

			return isAutoIPListRescan;
		}

		/// <summary>
		/// Same replace-first-match write as SetIPList; a file without the label line is rewritten
		/// unchanged.
		/// </summary>
		private void SetAutmaticIPListRescan(bool automaticIPListRescan)
		{
			try
			{
				// Retrieve all entries from configuration file.
				string[] aryLines = File.ReadAllLines(this.ConfigurationFile);

				for(int i = 0; i < aryLines.Length; i++)
				{
					if(aryLines[i] != "" && aryLines[i].Length >= this._IPLIST_RESCAN_.Length && aryLines[i].Substring(0,this._IPLIST_RESCAN_.Length) == this._IPLIST_RESCAN_)
					{
						aryLines[i] = this._IPLIST_RESCAN_ + automaticIPListRescan.ToString();
						break;
					}
				}
				File.WriteAllLines(this.ConfigurationFile, aryLines);
			}
			catch(Exception) {}
		}

		/// <summary>
		/// A line "IP List Rescan Interval = 30" yields 30; "30 min" makes Convert.ToInt32 throw,
		/// and the method returns 0.
		/// </summary>
		private int GetIPListRescanInterval()
		{
			// Initialize varibales
			int intIPListRescanInterval = 0;

			try
			{
				// Retrieve all entries from configuration file.
				using(StreamReader srConfigurationFile = new StreamReader(this.ConfigurationFile))
				{
					while(srConfigurationFile.EndOfStream == false)
					{
						string strConfigurationFileEntry = srConfigurationFile.ReadLine();
						if(strConfigurationFileEntry != "" && strConfigurationFileEntry.Length >= this._IPLIST_RESCAN_INTERVAL_.Length && strConfigurationFileEntry.Substring(0,this._IPLIST_RESCAN_INTERVAL_.Length) == this._IPLIST_RESCAN_INTERVAL_)
						{
							intIPListRescanInterval = Convert.ToInt32(strConfigurationFileEntry.Substring(this._IPLIST_RESCAN_INTERVAL_.Length));
							break;
						}
					}
					srConfigurationFile.Close();
				}
			}
			catch(Exception) {}

			return intIPListRescanInterval;
		}

		private void SetIPListRescanInterval(int IPListRescanInterval)
		{
			try
			{
				// Retrieve all entries from configuration file.
				string[] aryLines = File.ReadAllLines(this.ConfigurationFile);

				for(int i = 0; i < aryLines.Length; i++)
				{
					if(aryLines[i] != "" && aryLines[i].Length >= this._IPLIST_RESCAN_INTERVAL_.Length && aryLines[i].Substring(0,this._IPLIST_RESCAN_INTERVAL_.Length) == this._IPLIST_RESCAN_INTERVAL_)
					{
						aryLines[i] = this._IPLIST_RESCAN_INTERVAL_ + IPListRescanInterval.ToString();
						break;
					}
				}
				
				File.WriteAllLines(this.ConfigurationFile, aryLines);
			}
			catch(Exception) {}
		}

		/// <summary>
		/// Same lookup and fallback to false as GetAutmaticIPListRescan, using the internet
		/// services label.
		/// </summary>
		private bool GetAutmaticInternetServicesRescan()
		{
			// Initialize varibales
			bool isAutoInternetServicesRescan = false;

			try
			{
				// Retrieve all entries from configuration file.
				using(StreamReader srConfigurationFile = new StreamReader(this.ConfigurationFile))
				{
					while(srConfigurationFile.EndOfStream == false)
					{
						string strConfigurationFileEntry = srConfigurationFile.ReadLine();
						if(strConfigurationFileEntry != "" && strConfigurationFileEntry.Length >= this._SERVICES_RESCAN_.Length && strConfigurationFileEntry.Substring(0,this._SERVICES_RESCAN_.Length) == this._SERVICES_RESCAN_)
						{
							isAutoInternetServicesRescan = Convert.ToBoolean(strConfigurationFileEntry.Substring(this._SERVICES_RESCAN_.Length));
							break;
						}
					}
					srConfigurationFile.Close();
				}
			}
			catch(Exception) {}

			return isAutoInternetServicesRescan;
		}

		private void SetAutmaticInternetServicesRescan(bool automaticInternetServicesRescan)
		{
			try
			{
				// Retrieve all entries from configuration file.
				string[] aryLines = File.ReadAllLines(this.ConfigurationFile);

				for(int i = 0; i < aryLines.Length; i++)
				{
					if(aryLines[i] != "" && aryLines[i].Length >= this._SERVICES_RESCAN_.Length && aryLines[i].Substring(0,this._SERVICES_RESCAN_.Length) == this._SERVICES_RESCAN_)
					{
						aryLines[i] = this._SERVICES_RESCAN_ + automaticInternetServicesRescan.ToString();
						break;
					}
				}
				File.WriteAllLines(this.ConfigurationFile, aryLines);
			}
			catch(Exception) {}
		}

		/// <summary>
		/// Same lookup as GetIPListRescanInterval; a missing or non-numeric value yields 0.
		/// </summary>
		private int GetInternetServicesRescanInterval()
		{
			// Initialize varibales
			int intInternetServicesRescanInterval = 0;

			try
			{
				// Retrieve all entries from configuration file.
				using(StreamReader srConfigurationFile = new StreamReader(this.ConfigurationFile))
				{
					while(srConfigurationFile.EndOfStream == false)
					{
						string strConfigurationFileEntry = srConfigurationFile.ReadLine();
						if(strConfigurationFileEntry != "" && strConfigurationFileEntry.Length >= this._SERVICES_RESCAN_INTERVAL_.Length && strConfigurationFileEntry.Substring(0,this._SERVICES_RESCAN_INTERVAL_.Length) == this._SERVICES_RESCAN_INTERVAL_)
						{
							intInternetServicesRescanInterval = Convert.ToInt32(strConfigurationFileEntry.Substring(this._SERVICES_RESCAN_INTERVAL_.Length));
							break;
						}
					}
					srConfigurationFile.Close();
				}
			}
			catch(Exception) {}

			return intInternetServicesRescanInterval;
		}

		/// <summary>
		/// Same replace-first-match write as the other setters; without the label line the file's
		/// text stays as it was.
		/// </summary>
		private void SetInternetServicesRescanInterval(int internetServicesRescanInterval)
		{
			try
			{
				// Retrieve all entries from configuration file.
				string[] aryLines = File.ReadAllLines(this.ConfigurationFile);

				for(int i = 0; i < aryLines.Length; i++)
				{
					if(aryLines[i] != "" && aryLines[i].Length >= this._SERVICES_RESCAN_INTERVAL_.Length && aryLines[i].Substring(0,this._SERVICES_RESCAN_INTERVAL_.Length) == this._SERVICES_RESCAN_INTERVAL_)
					{
						aryLines[i] = this._SERVICES_RESCAN_INTERVAL_ + internetServicesRescanInterval.ToString();
						break;
					}
				}

				File.WriteAllLines(this.ConfigurationFile, aryLines);
			}
			catch(Exception) {}
		}

		/// <summary>
		/// Finds the custom services line, splits it on ';' and turns each non-empty entry into a
		/// TCP NetService. An entry that fails to parse is skipped on its own, so one bad entry
		/// does not drop the others.
		/// </summary>
		private NetService[] GetCustomServices()
		{
			System.Collections.ArrayList al = new System.Collections.ArrayList();
			string strServices = string.Empty;

			try
			{
				// Retrieves all entries from the configuration file.
				using(StreamReader srConfigurationFile = new StreamReader(this.ConfigurationFile))
				{
					while(srConfigurationFile.EndOfStream == false)
					{
						string strConfigurationFileEntry = srConfigurationFile.ReadLine();
						if(strConfigurationFileEntry != "" && strConfigurationFileEntry.Length >= this._CUSTOM_INTERNET_SERVICES_.Length && strConfigurationFileEntry.Substring(0,this._CUSTOM_INTERNET_SERVICES_.Length) == this._CUSTOM_INTERNET_SERVICES_)
						{
							strServices = strConfigurationFileEntry.Substring(this._CUSTOM_INTERNET_SERVICES_.Length);
							break;
						}
					}
					srConfigurationFile.Close();
				}
			}
			catch(Exception) {}

			if(string.IsNullOrEmpty(strServices) == false)
			{
				try
				{
					string[] strArrServices = strServices.Split(';');
					foreach(string strService in strArrServices)
					{
						if(string.IsNullOrEmpty(strService) == false)
						{
							try
							{
								// Each entry is cut by position: the first character is skipped,
								// the name runs to the first comma, the port lies between the
								// first and last ", ", and the description runs from the last ", "
								// to one character before the end. For "(HTTP, 80, Web)" this
								// gives the name "HTTP", port 80 parsed from " 80", and the
								// description " Web" with its leading space.
								string strName = strService.Substring(1,strService.IndexOf(',')-1);
								// Convert.ToInt32 accepts the leading space that the +1 offset
								// leaves in place. An entry with only one ", " gives a negative
								// length and throws, which skips that entry.
								int intPort = Convert.ToInt32(strService.Substring(strService.IndexOf(", ")+1,strService.LastIndexOf(", ")-strService.IndexOf(", ")-1));
								string strDescription = strService.Substring(strService.LastIndexOf(", ")+1,strService.Length-strService.LastIndexOf(", ")-2);
								// The protocol is always Tcp; the entry text carries none.
								al.Add(new NetService(strName,intPort,System.Net.Sockets.ProtocolType.Tcp,strDescription));
							}
							catch(Exception) {}
						}
					}
				}
				catch(Exception) {}

				// Null rather than an empty array when the line exists but no entry parsed, the
				// same result as when the line is missing.
				if(al.Count == 0)
					return null;
				else
					return (NetService[])al.ToArray(typeof(NetService));
			}

			return null;
		}

		/// <summary>
		/// Retrieve the scanning ports of a specified address.
		/// </summary>
		/// <param name="computerAddress">IP Address</param>
		/// <returns>Array of ports to be scanned.</returns>
		public int[] GetServicePorts(System.Net.IPAddress computerAddress)
		{
			return GetServicePorts(computerAddress.ToString());
		}

		/// <summary>
		/// Retrieve the scanning ports of a specified address.
		/// </summary>
		/// <param name="address">IP Address</param>
		/// <returns>Array of ports to be scanned.</returns>
		public int[] GetServicePorts(string address)
		{
			// Finds the line whose text before its first space equals the address, then parses the
			// rest of that line as space-separated ports.
			System.Collections.ArrayList al = new System.Collections.ArrayList();

			try
			{
				string[] strArrServiceScanPorts = null;
				// Retrieves all entries from the configuration file.
				using(StreamReader srConfigurationFile = new StreamReader(this.ConfigurationFile))
				{
					while(srConfigurationFile.EndOfStream == false)
					{
						// Read configuration file entry.
						string strConfigurationFileEntry = srConfigurationFile.ReadLine();
						if(strConfigurationFileEntry != "" && strConfigurationFileEntry.Length >= address.Length && strConfigurationFileEntry.Substring(0,strConfigurationFileEntry.IndexOf(' ')) == address)
						{
							// Get the service scan ports.
							strArrServiceScanPorts = strConfigurationFileEntry.Substring(address.Length).Split(' ');
							break;
						}
					}
					srConfigurationFile.Close();
				}

				// Loop through all scanning ports and add them to an array lists.
				foreach(string strPort in strArrServiceScanPorts)
				{
					try
					{
						// Add new port to the array list.
						al.Add(Convert.ToInt32(strPort));
					}
					catch(Exception) {}
				}
			}
			catch(Exception) {}

			// Null, not an empty array, comes back when nothing was read: no matching line, an
			// unreadable file, or no token that parses as a number.
			if(al.Count == 0)
				return null;
			else
				return(int[])al.ToArray(typeof(int));
		}

		/// <summary>
		/// Save the scanning ports for a specified address.
		/// </summary>
		/// <param name="address">IP Address</param>
		/// <param name="servicePorts">The scanning ports</param>
		public bool SaveServicePorts(string address, int[] servicePorts)
		{
			// Overwrites the address's line, or appends one when none exists, with the address, "
			// = " and the ports. It returns false on any failure, including a missing file or a
			// null port array, and true once the file is written.
			try
			{
				// Retrieve all entries from configuration file.
				string[] aryLines = File.ReadAllLines(this.ConfigurationFile);
				
				int intAddressLocation = aryLines.Length -1;  // Default to last entry.
				bool isFoundAddress = false; // Default to false.
				for(int i = 0; i < aryLines.Length; i++)
				{
					if(aryLines[i] != "" && aryLines[i].Length > address.Length && aryLines[i].Substring(0,address.Length) == address && aryLines[i][address.Length] == ' ')
					{
						intAddressLocation = i;
						isFoundAddress = true;
						break;
					}
				}
				// A miss leaves the index on the last line, so the flag tells a real match on the
				// last line apart from a miss. On a miss the array grows by one slot for a new
				// line; with an empty file the index is -1 and the new line becomes the only one.
				if(intAddressLocation == aryLines.Length - 1 && !isFoundAddress)
				{
					intAddressLocation = aryLines.Length; // Need to add new location for the address that was not found.
					Array.Resize(ref aryLines,intAddressLocation + 1);
				}
				
				// Build the save string that was passed as the service port array values.
				string strServices = string.Empty;
				for(int i = 0; i < servicePorts.Length; i++)
					strServices = string.Format("{0} {1}",strServices,servicePorts[i].ToString());
				
				// Replace entry within string array to look like the 
				// desired configuration file entry.
				aryLines[intAddressLocation] = address + " = " + strServices;

				File.WriteAllLines(this.ConfigurationFile, aryLines);
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Parses the custom services line as GetCustomServices does but stops at the first entry
		/// whose port matches. On a match it assigns service and returns true; otherwise service
		/// keeps the value passed in and the result is false.
		/// </summary>
		public bool GetService(int port, ref NetService service)
		{
			string strServices = string.Empty;

			try
			{
				// Retrieves all entries from the configuration file.
				using(StreamReader srConfigurationFile = new StreamReader(this.ConfigurationFile))
				{
					while(srConfigurationFile.EndOfStream == false)
					{
						string strConfigurationFileEntry = srConfigurationFile.ReadLine();
						if(strConfigurationFileEntry != "" && strConfigurationFileEntry.Length >= this._CUSTOM_INTERNET_SERVICES_.Length && strConfigurationFileEntry.Substring(0,this._CUSTOM_INTERNET_SERVICES_.Length) == this._CUSTOM_INTERNET_SERVICES_)
						{
							strServices = strConfigurationFileEntry.Substring(this._CUSTOM_INTERNET_SERVICES_.Length);
							break;
						}
					}
					srConfigurationFile.Close();
				}
			}
			catch(Exception) {}

			if(string.IsNullOrEmpty(strServices) == false)
			{
				try
				{
					string[] strArrServices = strServices.Split(';');
					foreach(string strService in strArrServices)
					{
						if(string.IsNullOrEmpty(strService) == false)
						{
							try
							{
								// Same positional parse as GetCustomServices; an entry that throws
								// is skipped and the search goes on.
								string strName = strService.Substring(1,strService.IndexOf(',')-1);
								int intPort = Convert.ToInt32(strService.Substring(strService.IndexOf(", ")+1,strService.LastIndexOf(", ")-strService.IndexOf(", ")-1));
								string strDescription = strService.Substring(strService.LastIndexOf(", ")+1,strService.Length-strService.LastIndexOf(", ")-2);

								if(intPort == port)
								{
									service = new NetService(strName,intPort,System.Net.Sockets.ProtocolType.Tcp,strDescription);
									return true;
								}
							}
							catch(Exception) {}
						}
					}
				}
				catch(Exception) {}
			}

			// Reached when the line is missing or empty, or has no parsable entry with this port.
			return false;
		}

	}
}
