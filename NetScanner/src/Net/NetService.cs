/*
 * Holds a service's name, port, protocol and description, set once in the constructor and exposed
 * only through read-only properties; ConfigFile creates these with ProtocolType.Tcp.
 */
using System;
using System.Net.Sockets;

namespace NetScanner.Net
{
	public class NetService
	{
		private string m_strName;
		private int m_intPort;
		private ProtocolType m_protocol;
		private string m_strDescription;

		public NetService(string name, int port, ProtocolType protocol, string description)
		{
			m_strName = name;
			m_intPort = port;
			m_protocol = protocol;
			m_strDescription = description;
		}

		public string Name
		{
			get { return m_strName; }
		}

		public int Port
		{
			get { return m_intPort; }
		}

		public ProtocolType Protocol
		{
			get { return m_protocol; }
		}

		public string Description
		{
			get { return m_strDescription; }
		}
	}
}
