/*
 * Declares string constants that serve as resource lookup keys for messages in the BoldOclConst
 * group, plus a static initialization path. Each constant carries TResourceKeyStringAttribute, and
 * its value is the prefix "Elrevia.Eco.Internal.BoldOclConst:" followed by the field's own name.
 * No message text lives here; code elsewhere resolves the keys. The static constructor forces the
 * static constructor of Elrevia.Delphi.Units.System to run and then calls the empty Configure
 * hook. Reading one of the constants never triggers that constructor, because C# copies const
 * values into the calling code at compile time.
 */
namespace Elrevia.Eco.Internal.Units {
    /// <summary>
    /// The key prefix leaves out the Units segment of this class's namespace. The values are
    /// literal strings and are not built from the type name, so moving or renaming the class leaves
    /// every key unchanged.
    /// </summary>
    public sealed class BoldOclConst {
        /// <summary>
        /// Example: the value of sMissingOCLType is the prefix "Elrevia.Eco.Internal.BoldOclConst",
        /// a colon, then "sMissingOCLType". Each of the 45 constants below follows this pattern,
        /// with the key suffix spelled exactly like its field name.
        /// </summary>
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sMissingOCLType = "Elrevia.Eco.Internal.BoldOclConst:sMissingOCLType";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sAssignNotSupported = "Elrevia.Eco.Internal.BoldOclConst:sAssignNotSupported";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sSetAsObjectNotSupported = "Elrevia.Eco.Internal.BoldOclConst:sSetAsObjectNotSupported";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sIComparableNotImplemented = "Elrevia.Eco.Internal.BoldOclConst:sIComparableNotImplemented";
        /// <summary>
        /// sUnknownTypeOfMemberOf and sUnknownTypeOfMember (next) are separate keys. One name
        /// starts with the other, but the full strings differ, so each maps to its own resource
        /// entry.
        /// </summary>
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sUnknownTypeOfMemberOf = "Elrevia.Eco.Internal.BoldOclConst:sUnknownTypeOfMemberOf";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sUnknownTypeOfMember = "Elrevia.Eco.Internal.BoldOclConst:sUnknownTypeOfMember";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sTypesDoNotConform = "Elrevia.Eco.Internal.BoldOclConst:sTypesDoNotConform";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sResultMustBeObjectList = "Elrevia.Eco.Internal.BoldOclConst:sResultMustBeObjectList";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sCannotPerformPSEvalWithoutSystem = "Elrevia.Eco.Internal.BoldOclConst:sCannotPerformPSEvalWithoutSystem";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sCollectionLiteralsNotSupported = "Elrevia.Eco.Internal.BoldOclConst:sCollectionLiteralsNotSupported";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sPersistentMembersRequired = "Elrevia.Eco.Internal.BoldOclConst:sPersistentMembersRequired";
        /// <summary>
        /// The spelling "Suported" appears in both the field name and the value. The value is what
        /// must match the resource entry. Renaming only the field keeps lookups working, while
        /// editing only the string breaks them until the resource entry is changed to match.
        /// </summary>
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sMethodsNotSuported = "Elrevia.Eco.Internal.BoldOclConst:sMethodsNotSuported";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sBooleanOperatorRequired = "Elrevia.Eco.Internal.BoldOclConst:sBooleanOperatorRequired";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sCannotCompareBooleanToLiteral = "Elrevia.Eco.Internal.BoldOclConst:sCannotCompareBooleanToLiteral";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sEnumNameNotValid = "Elrevia.Eco.Internal.BoldOclConst:sEnumNameNotValid";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sIllegalEnumComparison = "Elrevia.Eco.Internal.BoldOclConst:sIllegalEnumComparison";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sTypeNotSupportedOnOLW = "Elrevia.Eco.Internal.BoldOclConst:sTypeNotSupportedOnOLW";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sIllegalTypeForLoopVar = "Elrevia.Eco.Internal.BoldOclConst:sIllegalTypeForLoopVar";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sOnlyRolesMayBeQualified = "Elrevia.Eco.Internal.BoldOclConst:sOnlyRolesMayBeQualified";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sRoleNotQualified = "Elrevia.Eco.Internal.BoldOclConst:sRoleNotQualified";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sNoDeduceMethod = "Elrevia.Eco.Internal.BoldOclConst:sNoDeduceMethod";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sSameTypeAsLoopVar = "Elrevia.Eco.Internal.BoldOclConst:sSameTypeAsLoopVar";
        /// <summary>
        /// The sSameTypeAs… and sLeastCommonSuperType… keys that follow differ only in their
        /// suffixes. Keep each value paired with its own field name when adding or reordering
        /// entries.
        /// </summary>
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sSameTypeAsArg1 = "Elrevia.Eco.Internal.BoldOclConst:sSameTypeAsArg1";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sSameTypeAsListElemOfArg1 = "Elrevia.Eco.Internal.BoldOclConst:sSameTypeAsListElemOfArg1";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sSameTypeAsArg2 = "Elrevia.Eco.Internal.BoldOclConst:sSameTypeAsArg2";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sSameTypeAsArg3 = "Elrevia.Eco.Internal.BoldOclConst:sSameTypeAsArg3";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sLeastCommonSuperTypeArg1Arg2 = "Elrevia.Eco.Internal.BoldOclConst:sLeastCommonSuperTypeArg1Arg2";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sLeastCommonSuperTypeArg2Arg3 = "Elrevia.Eco.Internal.BoldOclConst:sLeastCommonSuperTypeArg2Arg3";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sSameTypeAsListElemOfArg2 = "Elrevia.Eco.Internal.BoldOclConst:sSameTypeAsListElemOfArg2";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sTypeIsObjectList = "Elrevia.Eco.Internal.BoldOclConst:sTypeIsObjectList";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sTypeIsMetaType = "Elrevia.Eco.Internal.BoldOclConst:sTypeIsMetaType";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sTypeIsArg2 = "Elrevia.Eco.Internal.BoldOclConst:sTypeIsArg2";
        /// <summary>
        /// The four sArg1Asa… keys differ only in their final word, and each resolves
        /// independently.
        /// </summary>
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sArg1AsaOrderedSet = "Elrevia.Eco.Internal.BoldOclConst:sArg1AsaOrderedSet";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sArg1AsaBag = "Elrevia.Eco.Internal.BoldOclConst:sArg1AsaBag";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sArg1AsaSequence = "Elrevia.Eco.Internal.BoldOclConst:sArg1AsaSequence";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sArg1AsaSet = "Elrevia.Eco.Internal.BoldOclConst:sArg1AsaSet";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sListWithTypeOfArg2 = "Elrevia.Eco.Internal.BoldOclConst:sListWithTypeOfArg2";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sBoolean_TypesMustShareDomain = "Elrevia.Eco.Internal.BoldOclConst:sBoolean_TypesMustShareDomain";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sNotAllowedForSQLEvaluation = "Elrevia.Eco.Internal.BoldOclConst:sNotAllowedForSQLEvaluation";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sExpressionNotComplete = "Elrevia.Eco.Internal.BoldOclConst:sExpressionNotComplete";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sOclSyntaxError = "Elrevia.Eco.Internal.BoldOclConst:sOclSyntaxError";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sEvaluatorUnfitForEvaluation = "Elrevia.Eco.Internal.BoldOclConst:sEvaluatorUnfitForEvaluation";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sVariablelacksType = "Elrevia.Eco.Internal.BoldOclConst:sVariablelacksType";
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sArgumentsDoNotConform = "Elrevia.Eco.Internal.BoldOclConst:sArgumentsDoNotConform";
        /// <summary>
        /// Because these are const, other assemblies embed the string when they compile. Changing a
        /// value here means recompiling those callers, or they keep looking up the old key.
        /// </summary>
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sOperationsCannotHaveQualifiers = "Elrevia.Eco.Internal.BoldOclConst:sOperationsCannotHaveQualifiers";
        /// <summary>
        /// The runtime runs this once per application domain, on the first access to a non-const
        /// static member or on an explicit RunClassConstructor call, and not when a constant is
        /// read.
        /// </summary>
        static BoldOclConst() {
            // Completes System's static initialization before Configure runs. If System's
            // constructor has already run, RunClassConstructor returns without running it again.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
            // Called only after the line above has returned, so System's initialization is in
            // place for any code added to Configure.
            Configure();
        }
        /// <summary>
        /// Empty and public. A first call from outside runs the static constructor, which calls
        /// Configure, and then runs Configure again, so any body added here runs twice on that
        /// first call.
        /// </summary>
        public static void Configure() {
        }
    }
}
