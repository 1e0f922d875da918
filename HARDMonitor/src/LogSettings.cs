namespace HARDMonitor
{
	/// <summary>
	/// What is logged for one operation type (formula): the components whose values are read, each into its own column.
	/// </summary>
	public class LogSettings
	{
		public class FormulaManager
		{
			private int m_intID;
			private string m_strDescription;

			public FormulaManager(int id, string description)
			{
				m_intID = id;
				m_strDescription = description;
			}

			/// <summary>
			/// Database ID of the operation type.
			/// </summary>
			public int ID
			{
				get { return m_intID; }
			}

			public string Description
			{
				get { return m_strDescription; }
			}
		}

		public class ComponentManager
		{
			private string m_strComponentName;
			private string m_strComponentInstancePath;
			private string m_strStorageColumnName;

			public ComponentManager(string name, string instancePath) : this(name, instancePath, null)
			{
			}

			public ComponentManager(string name, string instancePath, string storageColumnName)
			{
				m_strComponentName = name;
				m_strComponentInstancePath = instancePath;
				m_strStorageColumnName = storageColumnName;
			}

			public string ComponentName
			{
				get { return m_strComponentName; }
			}

			/// <summary>
			/// WMI path of the instance whose values are read.
			/// </summary>
			public string ComponentInstancePath
			{
				get { return m_strComponentInstancePath; }
			}

			/// <summary>
			/// Column of the computer's log table that keeps the values.
			/// </summary>
			public string StorageColumnName
			{
				get { return m_strStorageColumnName; }
				set { m_strStorageColumnName = value; }
			}
		}

		private FormulaManager m_formulaManager;
		private ComponentManager[] m_componentManagers;

		public LogSettings(FormulaManager formulaManager, ComponentManager[] componentManagers)
		{
			m_formulaManager = formulaManager;
			m_componentManagers = componentManagers;
		}

		public FormulaManager FormulaManagerObject
		{
			get { return m_formulaManager; }
		}

		public ComponentManager[] ComponentManagerList
		{
			get { return m_componentManagers; }
		}
	}
}
