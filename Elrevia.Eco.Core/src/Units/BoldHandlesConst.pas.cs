/*
 * Declares the resource key for the initialization error; the constant is the lookup key, not the
 * message text.
 */
namespace Elrevia.Eco.Internal.Units
{
	using global::System;
	using global::Elrevia.Delphi;
	using global::Elrevia.Delphi.Units;
	
	public sealed class BoldHandlesConst
	{
		[global::Elrevia.Delphi.TResourceKeyStringAttribute]
		public const string sInitializationError = "Elrevia.Eco.Internal.BoldHandlesConst:sInitializationError";
	}
}
