/*
 * Holds the identificator, domain, credentials and authentication protocol of one watched
 * computer. The constructor sets every value once, and the properties only read them back.
 */
namespace HARDMonitor
{
	public class ComputerInformation
	{
		private string m_strComputerIdentificator;
		private string m_strDomain;
		private string m_strUsername;
		private string m_strPassword;
		private AuthenticationProtocol m_handshakeAuthenticationProtocol;

		/// <summary>
		/// Values are kept exactly as given; DatabaseManager.ReadComputers passes empty strings for
		/// NULL Domain, Username or Password columns.
		/// </summary>
		public ComputerInformation(string computerIdentificator, string domain, string username, string password, AuthenticationProtocol handshakeAuthenticationProtocol)
		{
			m_strComputerIdentificator = computerIdentificator;
			m_strDomain = domain;
			m_strUsername = username;
			m_strPassword = password;
			m_handshakeAuthenticationProtocol = handshakeAuthenticationProtocol;
		}

		public string ComputerIdentificator
		{
			get { return m_strComputerIdentificator; }
		}

		public string Domain
		{
			get { return m_strDomain; }
		}

		public string Username
		{
			get { return m_strUsername; }
		}

		public string Password
		{
			get { return m_strPassword; }
		}

		public AuthenticationProtocol HandshakeAuthenticationProtocol
		{
			get { return m_handshakeAuthenticationProtocol; }
		}
	}
}
