/*
 * Holds eight resource keys, each valued as the qualified class name, a colon and the constant's
 * name, for use with LoadResourceString and typeof(RTModelConst). The static constructor forces
 * the Delphi System unit to initialize and then calls the empty InitRTModelConst.
 */
using Elrevia.Delphi;
namespace Elrevia.Eco.Internal.Units
{
	public sealed class RTModelConst
	{
		//    {Model}

		//    { BoldUMLModel}
		[TResourceKeyString]
		public const string sInvalidAssociation = "Elrevia.Eco.Internal.RTModelConst:sInvalidAssociation";
		/// <summary>
		/// sAtMost and sAtLeast further down are separate keys from the two multiplicity keys here.
		/// Every key is looked up by its full string.
		/// </summary>
		[TResourceKeyString]
		public const string sAutoMultiplicityConstraintModelName = "Elrevia.Eco.Internal.RTModelConst:sAutoMultiplicityConstraintModelName";
		[TResourceKeyString]
		public const string sAutoMultiplicityConstraintDesc = "Elrevia.Eco.Internal.RTModelConst:sAutoMultiplicityConstraintDesc";
		[TResourceKeyString]
		public const string sAutoMandatoryConstraintDesc = "Elrevia.Eco.Internal.RTModelConst:sAutoMandatoryConstraintDesc";
		[TResourceKeyString]
		public const string sAtMost = "Elrevia.Eco.Internal.RTModelConst:sAtMost";
		[TResourceKeyString]
		public const string sAtLeast = "Elrevia.Eco.Internal.RTModelConst:sAtLeast";
		[TResourceKeyString]
		public const string sConflictingLoopBackIndexes = "Elrevia.Eco.Internal.RTModelConst:sConflictingLoopBackIndexes";
		[TResourceKeyString]
		public const string sTypeNotFound = "Elrevia.Eco.Internal.RTModelConst:sTypeNotFound";

		// Static initializer shim
		static RTModelConst()
		{
			// Reading a constant does not start this constructor. It runs on the first call to a
			// static method such as InitRTModelConst, or when another class forces it, as
			// FrontsidePolicy does.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			InitRTModelConst();
		}
		/// <summary>
		/// Static initializer
		/// </summary>
		public static void InitRTModelConst()
		{
		}
	}

}
