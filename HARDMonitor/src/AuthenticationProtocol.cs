namespace HARDMonitor
{
	/// <summary>
	/// Authentication used when connecting to a computer.
	/// </summary>
	public enum AuthenticationProtocol
	{
		WindowsNtLanManager,
		WindowsKerberos
	}
}
