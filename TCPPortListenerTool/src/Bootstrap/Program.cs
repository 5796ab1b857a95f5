using System;
using System.Windows.Forms;
using TCPPortListenerTool.Properties;

namespace Bootstrap
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Carries user settings over from an earlier build's storage once; the flag then stops
			// later runs from overwriting current values.
			if (!Settings.Default.SettingsUpgraded)
			{
				// Reset stores the defaults first; without it Mono saves a setting still at its
				// default as an empty value.
				Settings.Default.Reset();
				Settings.Default.Upgrade();
				Settings.Default.SettingsUpgraded = true;
			}
			
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new TCPPortListenerTool.MainForm());
			
			// Runs after the form closes, persisting the ports and address that the form's
			// bindings wrote into the settings.
			Settings.Default.Save();
		}
	}
}
