namespace HARDMonitor
{
	/// <summary>
	/// Name and read columns of a computer's log table.
	/// </summary>
	public class PseudoTableDefinition
	{
		private string m_strTableName;
		private string[] m_strarrColumnNames;

		public PseudoTableDefinition() : this(string.Empty, new string[0])
		{
		}

		public PseudoTableDefinition(string tableName, string[] columnNames)
		{
			m_strTableName = tableName;
			m_strarrColumnNames = columnNames;
		}

		public string TableName
		{
			get { return m_strTableName; }
		}

		public string[] GetColumnsArray()
		{
			return m_strarrColumnNames;
		}
	}
}
