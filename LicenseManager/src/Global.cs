using System.Diagnostics;

namespace LicenseManager
{
	/// <summary>
	/// Contains global variables (static) accessible from within this application.
	/// </summary>
    internal class Global
	{
		public Global() 
		{
		}

		/// <summary>
		/// Static object for verbose tracing to attach to TraceListeners
		/// </summary>
        public static TraceSwitch LicMgrTrace = new TraceSwitch( "LicenseManagerTracer", "" );
	}
}
