/*
 * Represents one hardware item found over WMI on a monitored computer, pairing its kind with a
 * ComponentManager built from a display name and a WMI object path. GetComponents looks up the
 * computer's connection details through DatabaseManager, opens a root\cimv2 scope with GetScope,
 * then lists processors or network interfaces. Each accepted item's path names its raw
 * performance-data instance.
 */
using System;
using System.Collections;
using HARDMonitor;
using static HARDMonitor.LogSettings;
using HARDMonitor.IO;
using System.Management;

namespace HARDMonitor
{
	public sealed class ComputerComponent
	{
		private ComputerComponentType m_componentType;
		private ComponentManager m_manager;
		
		public ComputerComponent(ComputerComponentType type,ComponentManager manager)
		{
			m_componentType = type;
			m_manager = manager;			
		}

		public ComputerComponentType Type
		{
			get
			{
				return m_componentType;
			}
		}

		public ComponentManager Manager
		{
			get
			{
				return m_manager;
			}
		}


		/// <summary>
		/// Returns a scope that is already connected, so callers can query it at once; a failed
		/// connection surfaces as an exception from Connect and passes up through GetComponents.
		/// </summary>
		internal static ManagementScope GetScope(ComputerInformation computerInformation)
		{
			ConnectionOptions connectionOptions = new ConnectionOptions();

			// Credentials are set only when neither field equals the empty string; otherwise the
			// options keep their default identity.
			if (computerInformation.Username != string.Empty && computerInformation.Password != string.Empty)
			{
				connectionOptions.Username = computerInformation.Username;
				connectionOptions.Password = computerInformation.Password;
			}

			if (!string.IsNullOrEmpty(computerInformation.Domain))
			{
				switch (computerInformation.HandshakeAuthenticationProtocol)
				{					
					case AuthenticationProtocol.WindowsNtLanManager:
						connectionOptions.Authority = "NTLMDomain:";
						connectionOptions.Impersonation = ImpersonationLevel.Default;
						break;
					case AuthenticationProtocol.WindowsKerberos:
						connectionOptions.Authority = "Kerberos:";
						connectionOptions.Impersonation = ImpersonationLevel.Impersonate;
						break;
				}
				// The domain is appended after the protocol prefix, so Kerberos with domain SALES
				// gives Kerberos:SALES.
				connectionOptions.Authority += computerInformation.Domain;
			}

			connectionOptions.EnablePrivileges = true;

			ManagementScope scope = new ManagementScope(string.Format(@"\\{0}\root\cimv2", computerInformation.ComputerIdentificator), connectionOptions);
			scope.Connect();

			return scope;
		}

		public static ComputerComponent[] GetComponents(string computerIdentificator, ComputerComponentType computerComponentType)
		{
			ArrayList components = new ArrayList();
			ManagementScope scope = GetScope(DatabaseManager.Instance.GetComputerInformation(computerIdentificator));

			ManagementClass managementClass;

			switch(computerComponentType)
			{
				case  ComputerComponentType.Processor:						
					managementClass = new ManagementClass(scope, new ManagementPath("Win32_Processor"), null);
					foreach (ManagementObject managementObject in managementClass.GetInstances())
					{										
						// Only processors reporting Status OK become components.
						if (managementObject["Status"].ToString() == "OK")
						{
							// Substring(3) drops the first three characters of DeviceID, so CPU0
							// gives the instance name 0.
							components.Add(new ComputerComponent(computerComponentType, new ComponentManager(managementObject["Name"].ToString().Trim(),
								"Win32_PerfRawData_PerfOS_Processor.Name='" + managementObject["DeviceID"].ToString().Substring(3) + "'")));
						}
					}
	
					break;
				case ComputerComponentType.NetworkAdapter:
		
					managementClass = new ManagementClass(scope, new ManagementPath("Win32_PerfRawData_Tcpip_NetworkInterface"),null);
					foreach (ManagementObject managementObject in managementClass.GetInstances())
					{												
						// The loopback interface is skipped by exact name.
						if (managementObject["Name"].ToString() != "MS TCP Loopback interface")
						{
							string name = managementObject["Name"].ToString();
							// The display name loses this suffix, so "Adapter A - Packet Scheduler
							// Miniport" becomes "Adapter A", but the path below keeps the full
							// name.
							string cleanedName = name.Contains(" - Packet Scheduler Miniport") ? name.Substring(0, name.IndexOf(" - Packet Scheduler Miniport")) : name;
							components.Add(new ComputerComponent(computerComponentType, new ComponentManager(cleanedName.Trim(),
								"Win32_PerfRawData_Tcpip_NetworkInterface.Name='" + name + "'")));
						}
					}
					break;
			}

			// Any other component type, or no matching instances, returns null rather than an
			// empty array, so callers must check for null.
			if (components.Count > 0)
				return (ComputerComponent[])components.ToArray(typeof(ComputerComponent));

			return null;
		}


	}
}
