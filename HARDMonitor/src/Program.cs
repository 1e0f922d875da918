using System;
using System.Windows.Forms;

namespace HARDMonitor
{
	static class Program
	{
		/// <summary>
		/// Opens the settings window, or with a computer identificator the Reports window of that computer.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			if (args.Length > 0)
				Application.Run(new GraphForm(args[0]));
			else
				Application.Run(new frmHARDMonitorSettings());
		}
	}
}
