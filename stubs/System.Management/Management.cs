// Stand-in for WMI (System.Management), which Mono does not implement: only the members HARDMonitor calls.
// A scope connects to this machine alone; Win32_Processor comes from /proc/cpuinfo and
// Win32_PerfRawData_Tcpip_NetworkInterface from /sys/class/net.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;

namespace System.Management
{
	public enum ImpersonationLevel
	{
		Default,
		Impersonate
	}

	public class ConnectionOptions
	{
		public string Username { get; set; }
		public string Password { get; set; }
		public string Authority { get; set; }
		public ImpersonationLevel Impersonation { get; set; }
		public bool EnablePrivileges { get; set; }
	}

	public class ObjectGetOptions
	{
	}

	public class ManagementPath
	{
		public ManagementPath(string path)
		{
			Path = path;
		}

		public string Path { get; private set; }
	}

	public class ManagementScope
	{
		private readonly string m_path;

		/// <summary>
		/// The options are ignored in this stub, unlike System.Management, which connects with
		/// their user name, password and authority.
		/// </summary>
		public ManagementScope(string path, ConnectionOptions options)
		{
			m_path = path;
		}

		/// <summary>Connects when the scope's host (\\host\root\cimv2) is this machine; any other host is unreachable.</summary>
		public void Connect()
		{
			string host = m_path.TrimStart('\\').Split('\\')[0];
			List<string> localNames = new List<string> { ".", "localhost", Environment.MachineName, Dns.GetHostName() };
			try
			{
				foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
					localNames.Add(address.ToString());
			}
			catch (Exception) {}
			if (!localNames.Exists(name => string.Equals(name, host, StringComparison.OrdinalIgnoreCase)) && !(IPAddress.TryParse(host, out IPAddress ip) && IPAddress.IsLoopback(ip)))
				throw new COMException("The RPC server is unavailable. (" + host + ")");
		}
	}

	public class ManagementObject
	{
		private readonly Dictionary<string, object> m_properties;

		internal ManagementObject(Dictionary<string, object> properties)
		{
			m_properties = properties;
		}

		public object this[string propertyName]
		{
			get { return m_properties[propertyName]; }
		}
	}

	public class ManagementClass
	{
		private readonly ManagementScope m_scope;
		private readonly string m_className;

		public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
		{
			m_scope = scope;
			m_className = path.Path;
		}

		/// <summary>
		/// This stub returns an array and ignores the ObjectGetOptions, whereas System.Management
		/// returns a ManagementObjectCollection.
		/// </summary>
		public ManagementObject[] GetInstances()
		{
			m_scope.Connect();
			List<ManagementObject> instances = new List<ManagementObject>();
			switch (m_className)
			{
				case "Win32_Processor":
					// One instance for each processor block of /proc/cpuinfo.
					string model = "Processor";
					int count = 0;
					foreach (string line in File.ReadAllLines("/proc/cpuinfo"))
					{
						string[] pair = line.Split(new[] { ':' }, 2);
						string key = pair[0].Trim();
						if (key == "processor")
							count++;
						else if (pair.Length == 2 && (key == "model name" || key == "Model name" || key == "Hardware"))
							model = pair[1].Trim();
					}
					for (int i = 0; i < count; i++)
					{
						instances.Add(new ManagementObject(new Dictionary<string, object> {
							{ "Name", model + " (CPU" + i + ")" }, { "DeviceID", "CPU" + i }, { "Status", "OK" } }));
					}
					break;
				case "Win32_PerfRawData_Tcpip_NetworkInterface":
					foreach (string directory in Directory.GetDirectories("/sys/class/net"))
						instances.Add(new ManagementObject(new Dictionary<string, object> { { "Name", Path.GetFileName(directory) } }));
					break;
				default:
					// An unknown class throws COMException here, whereas System.Management throws
					// ManagementException.
					throw new COMException("Invalid class " + m_className);
			}
			return instances.ToArray();
		}
	}
}
