namespace HARDMonitor
{
	/// <summary>
	/// Authentication used when connecting to a computer; each value is known under two names.
	/// </summary>
	public enum AuthenticationProtocol
	{
		NTLM,
		Kerberos,
		WindowsNtLanManager = NTLM,
		WindowsKerberos = Kerberos
	}
}
