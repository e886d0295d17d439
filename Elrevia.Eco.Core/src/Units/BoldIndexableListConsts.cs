/*
 * Initializes System and then declares keys for errors that come from traversers. These cover an
 * illegal item read, an illegal advance, and an illegal end-of-list query.
 */
using System.Runtime.CompilerServices;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal.Units
{
	public sealed class BoldIndexableListConsts
	{
		static BoldIndexableListConsts()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);

			InitializeConsts();
		}

		/// <summary>
		/// Like the other key constants, each value is the qualified unit name, a colon and the
		/// constant's name.
		/// </summary>
		[Elrevia.Delphi.TResourceKeyString]
		public const string sTraverserGetItemIllegal = "Elrevia.Eco.Internal.BoldIndexableListConsts:sTraverserGetItemIllegal";
		[Elrevia.Delphi.TResourceKeyString]
		public const string sTraverserNextIllegal = "Elrevia.Eco.Internal.BoldIndexableListConsts:sTraverserNextIllegal";
		[Elrevia.Delphi.TResourceKeyString]
		public const string sTraverserGetEolIllegal = "Elrevia.Eco.Internal.BoldIndexableListConsts:sTraverserGetEolIllegal";

		public static void InitializeConsts()
		{
		}
	}
}
