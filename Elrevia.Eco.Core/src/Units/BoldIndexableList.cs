/*
 * Initializes seven prerequisite classes, index and constant units among them, and provides a
 * helper that writes a position into a caller's variable.
 */
using System;
using System.Runtime.CompilerServices;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal.Units
{
	public sealed class BoldIndexableList
	{
		static BoldIndexableList()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldIndex).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldBase).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldCommonConst).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldUtils).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldIndexableListConsts).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);

			InitializeIndexableList();
		}

		/// <summary>
		/// Writes GivenPosition straight into the caller's variable through the ref parameter
		/// without checking its range. For example, calling it with 5 leaves Index equal to 5, and
		/// a negative value is stored as is.
		/// </summary>
		public static void SetIndexVariable(ref int Index, int GivenPosition)
		{
			Index = GivenPosition;
		}

		public static void InitializeIndexableList()
		{
		}
	}
}
