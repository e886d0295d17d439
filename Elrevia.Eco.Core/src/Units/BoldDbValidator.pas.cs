/*
 * Writes validation messages to Trace under the validation category, but only while
 * EcoLogSwitches.LogValidation is on; otherwise the message is dropped.
 */
namespace Elrevia.Eco.Internal.Units
{
	using global::System;
	using global::System.Diagnostics;
	using global::Elrevia.Delphi.Units;
	using global::Elrevia.Eco.Collections;
	using global::Elrevia.Eco.Logging;
	using global::Elrevia.Eco.Persistence;
	
	public sealed class BoldDbValidator
	{

		public static void ValidationLog(string message)
		{
			if (EcoLogSwitches.LogValidation)
			{
				Trace.WriteLine(message, EcoTraceCategories.Validation);
			}
		}
	}
}
