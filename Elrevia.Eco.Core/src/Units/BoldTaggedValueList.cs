/*
 * Makes sure System, BoldDefs, BoldTaggedValueSupport and BoldUtils are initialized, in that
 * order, before its own empty initialization hook runs.
 */
using System.Runtime.CompilerServices;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal.Units
{
	public sealed class BoldTaggedValueList
	{
		static BoldTaggedValueList()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldTaggedValueSupport).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldUtils).TypeHandle);

			InitializeTaggedValues();
		}

		public static void InitializeTaggedValues()
		{
		}
	}
}
