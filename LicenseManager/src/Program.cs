using System;
using System.Windows.Forms;

namespace LicenseManager
{
	internal class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new WelcomeForm());
		}
	}
}
