namespace Elrevia.Eco.Internal.DefaultImpl
{
	using System;
	/// <summary>
	/// Holds the full name that is used to load the core assembly by reflection.
	/// </summary>
	internal class AsmInfo				// Used to do reflection on the Eco Assembly
	{
		internal static string FullCoreName = "Elrevia.Eco.Core";
	}
}
