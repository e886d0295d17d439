using System.Diagnostics;
using System.Runtime.CompilerServices;
using Elrevia.Eco.Logging;

namespace Elrevia.Eco.Internal.Units
{
	/// <summary>
	/// Unit class of the persistence mappers: the index slots shared by the mapper lists and the
	/// mapper log.
	/// </summary>
	public sealed class BoldPMappers
	{
		// Index slot of the member mapper lists' name index.
		internal static int cachedIndex;
		// Index slot of the object mapper lists' name index.
		internal static int cachedIndexOther;

		static BoldPMappers()
		{
			// Set before the dependencies below initialise, so anything they read sees -1.
			cachedIndex = -1;
			cachedIndexOther = -1;
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldUtils).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldIndexableList).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldPMConsts).TypeHandle);
		}

		/// <summary>
		/// Written only while EcoLogSwitches.LogPMapper is on; s must not be null.
		/// </summary>
		public static void BoldPMLog(string s)
		{
			if (EcoLogSwitches.LogPMapper)
				Trace.WriteLine(BoldUtils.LongLoggableTimeStamp() + ": " + s.Trim(), EcoTraceCategories.PMapper);
		}

		/// <summary>
		/// Formats with BoldUtils.Format and logs like BoldPMLog.
		/// </summary>
		public static void BoldPMLogFmt(string s, object[] args)
		{
			if (EcoLogSwitches.LogPMapper)
				BoldPMLog(BoldUtils.Format(s, args));
		}
	}
}
