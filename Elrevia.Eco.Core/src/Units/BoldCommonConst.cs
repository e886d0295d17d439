/*
 * Initializes the System unit and then declares string constants for common error situations.
 * These cover abstract or unimplemented operations, unknown and internal failures, index and
 * pointer misuse, invalid events or IDs, and unmatched or blocked transaction commits and
 * rollbacks. Each value is a key rather than readable message text.
 */
using System.Runtime.CompilerServices;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal.Units
{
	public sealed class BoldCommonConst
	{
		static BoldCommonConst()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);

			InitializeCommonConst();
		}

		/// <summary>
		/// Every value follows the same pattern: the qualified unit name, a colon, and then the
		/// constant's own name. Renaming a constant without also changing its value keeps the old
		/// key, so a lookup by that key would not change.
		/// </summary>
		[Elrevia.Delphi.TResourceKeyString]
		public const string sAbstractError = "Elrevia.Eco.Internal.BoldCommonConst:sAbstractError";
		[Elrevia.Delphi.TResourceKeyString]
		public const string sNotImplemented = "Elrevia.Eco.Internal.BoldCommonConst:sNotImplemented";
		[Elrevia.Delphi.TResourceKeyString]
		public const string sFailureUnknown = "Elrevia.Eco.Internal.BoldCommonConst:sFailureUnknown";
		[Elrevia.Delphi.TResourceKeyString]
		public const string sInternalError = "Elrevia.Eco.Internal.BoldCommonConst:sInternalError";
		[Elrevia.Delphi.TResourceKeyString]
		public const string sOperationNotSupported = "Elrevia.Eco.Internal.BoldCommonConst:sOperationNotSupported";
		[Elrevia.Delphi.TResourceKeyString]
		public const string sVariablesMayOnlyBeReferencedOnce = "Elrevia.Eco.Internal.BoldCommonConst:sVariablesMayOnlyBeReferencedOnce";
		[Elrevia.Delphi.TResourceKeyString]
		public const string sCannotRemoveLastIndex = "Elrevia.Eco.Internal.BoldCommonConst:sCannotRemoveLastIndex";
		[Elrevia.Delphi.TResourceKeyString]
		public const string sNilPointersNotSupported = "Elrevia.Eco.Internal.BoldCommonConst:sNilPointersNotSupported";
		[Elrevia.Delphi.TResourceKeyString]
		public const string sCannotSetNonEmptyIndex = "Elrevia.Eco.Internal.BoldCommonConst:sCannotSetNonEmptyIndex";
		[Elrevia.Delphi.TResourceKeyString]
		public const string sInvalidEvent = "Elrevia.Eco.Internal.BoldCommonConst:sInvalidEvent";
		[Elrevia.Delphi.TResourceKeyString]
		public const string sInvalidID = "Elrevia.Eco.Internal.BoldCommonConst:sInvalidID";
		/// <summary>
		/// The three transaction keys come in pairs. One covers a commit without a matching begin,
		/// one covers a commit after a subtransaction was rolled back, and one covers a rollback
		/// without a matching begin.
		/// </summary>
		[Elrevia.Delphi.TResourceKeyString]
		public const string sUnmatchedCallToCommitTransaction = "Elrevia.Eco.Internal.BoldCommonConst:sUnmatchedCallToCommitTransaction";
		[Elrevia.Delphi.TResourceKeyString]
		public const string sCannotCommit_SubtransactionRolledBack = "Elrevia.Eco.Internal.BoldCommonConst:sCannotCommit_SubtransactionRolledBack";
		[Elrevia.Delphi.TResourceKeyString]
		public const string sUnmatchedCallToRollbackTransaction = "Elrevia.Eco.Internal.BoldCommonConst:sUnmatchedCallToRollbackTransaction";

		/// <summary>
		/// Empty hook, called last from the static constructor after System has been initialized.
		/// </summary>
		public static void InitializeCommonConst()
		{
		}
	}
}
