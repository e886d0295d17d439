/*
 * Holds resource keys as const strings. Each key is the literal
 * Elrevia.Eco.Internal.BoldMoldConsts, a colon, then the field's own name, so sNot2Ends holds
 * 'Elrevia.Eco.Internal.BoldMoldConsts:sNot2Ends'. The class holds no text beyond these keys.
 * Every member is const, so reading one compiles to the literal and never runs the static
 * constructor. That constructor only initializes Elrevia.Delphi.Units.System and then calls
 * InitializeMoldConsts.
 */
using System.Runtime.CompilerServices;

namespace Elrevia.Eco.Internal.Units
{
    using Elrevia.Delphi;
    /// <summary>
    /// Every member is const or static, so no code here reads instance state.
    /// </summary>
    public sealed class BoldMoldConsts
    {

        /// <summary>
        /// The part before the colon is the literal Elrevia.Eco.Internal.BoldMoldConsts, not the
        /// namespace Elrevia.Eco.Internal.Units. Moving or renaming the class therefore leaves
        /// every key unchanged.
        /// </summary>
        [TResourceKeyString]
        public const string sRecursiveAssignment = "Elrevia.Eco.Internal.BoldMoldConsts:sRecursiveAssignment";

        /// <summary>
        /// Every constant in the class carries this same attribute, so a key added without it would
        /// differ from all the others in its metadata.
        /// </summary>
        [TResourceKeyString]
        public const string sClassIsRelation = "Elrevia.Eco.Internal.BoldMoldConsts:sClassIsRelation";

        /// <summary>
        /// Because these are const strings, they can also serve as attribute arguments or switch
        /// case labels wherever a compile-time constant is required.
        /// </summary>
        [TResourceKeyString]
        public const string sIllegalTableMappingForMember = "Elrevia.Eco.Internal.BoldMoldConsts:sIllegalTableMappingForMember";

        [TResourceKeyString]
        public const string sUnknownRoleType = "Elrevia.Eco.Internal.BoldMoldConsts:sUnknownRoleType";

        /// <summary>
        /// Changing a value here changes the key only in code compiled afterwards. Other assemblies
        /// that read the constant keep the old literal until they are rebuilt.
        /// </summary>
        [TResourceKeyString]
        public const string sAssociationEndNotAssociation = "Elrevia.Eco.Internal.BoldMoldConsts:sAssociationEndNotAssociation";
        /// <summary>
        /// Keys must stay distinct from one another, since two constants with the same value would
        /// be one and the same key.
        /// </summary>
        [TResourceKeyString]
        public const string sSameIndex = "Elrevia.Eco.Internal.BoldMoldConsts:sSameIndex";
        [TResourceKeyString]
        public const string sInvalidLoopbackIndex = "Elrevia.Eco.Internal.BoldMoldConsts:sInvalidLoopbackIndex";
        [TResourceKeyString]
        public const string sNot2Ends = "Elrevia.Eco.Internal.BoldMoldConsts:sNot2Ends";
        [TResourceKeyString]
        public const string sLinkInherits = "Elrevia.Eco.Internal.BoldMoldConsts:sLinkInherits";
        /// <summary>
        /// As with the keys around it, the text after the colon repeats the field name exactly.
        /// Searching for a field name therefore also finds its key.
        /// </summary>
        [TResourceKeyString]
        public const string sMemberNameCollision = "Elrevia.Eco.Internal.BoldMoldConsts:sMemberNameCollision";
        [TResourceKeyString]
        public const string sDuplicateIndexCollision = "Elrevia.Eco.Internal.BoldMoldConsts:sDuplicateIndexCollision";
        [TResourceKeyString]
        public const string sValidationErrorInvalidChars = "Elrevia.Eco.Internal.BoldMoldConsts:sValidationErrorInvalidChars";
        [TResourceKeyString]
        public const string sValidationErrorNameTooLong = "Elrevia.Eco.Internal.BoldMoldConsts:sValidationErrorNameTooLong";
        [TResourceKeyString]
        public const string sLogValidatingModel = "Elrevia.Eco.Internal.BoldMoldConsts:sLogValidatingModel";
        [TResourceKeyString]
        public const string sHintDefaultMapperUsed = "Elrevia.Eco.Internal.BoldMoldConsts:sHintDefaultMapperUsed";
        /// <summary>
        /// The sUMV-prefixed keys run from here through sUMVUMLModelNotAssigned, all following the
        /// same field-name-after-colon rule.
        /// </summary>
        [TResourceKeyString]
        public const string sUMVModelNameEmpty = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVModelNameEmpty";
        [TResourceKeyString]
        public const string sUMVClassNameEmpty = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVClassNameEmpty";
        [TResourceKeyString]
        public const string sUMVClassNameExists = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVClassNameExists";
        [TResourceKeyString]
        public const string sUMVExpressionNameEmpty = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVExpressionNameEmpty";
        [TResourceKeyString]
        public const string sUMVExpressionNameOCLReserved = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVExpressionNameOCLReserved";
        [TResourceKeyString]
        public const string sUMVExpressionNameExists = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVExpressionNameExists";
        /// <summary>
        /// sUMVExpressionNameExists2 has its own key ending in Exists2, separate from
        /// sUMVExpressionNameExists just above, so the two resolve as different keys.
        /// </summary>
        [TResourceKeyString]
        public const string sUMVExpressionNameExists2 = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVExpressionNameExists2";
        [TResourceKeyString]
        public const string sUMVSQLTableNameEmpty = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVSQLTableNameEmpty";
        [TResourceKeyString]
        public const string sUMVSQLColumnNameEmpty = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVSQLColumnNameEmpty";
        [TResourceKeyString]
        public const string sUMVTableNameInvalid = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVTableNameInvalid";
        [TResourceKeyString]
        public const string sUMVTableNameSQLReserved = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVTableNameSQLReserved";
        [TResourceKeyString]
        public const string sUMVTableNameExists = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVTableNameExists";
        [TResourceKeyString]
        public const string sUMVColumnNameInvalid = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVColumnNameInvalid";
        [TResourceKeyString]
        public const string sUMVColumnNameSQLReserved = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVColumnNameSQLReserved";
        [TResourceKeyString]
        public const string sUMVColumnNameExists = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVColumnNameExists";
        [TResourceKeyString]
        public const string sUMVMemberNameEmpty = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVMemberNameEmpty";
        [TResourceKeyString]
        public const string sUMVMemberNameExists = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVMemberNameExists";
        [TResourceKeyString]
        public const string sUMVAttributeUnknownMapper = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVAttributeUnknownMapper";
        /// <summary>
        /// Long names are kept in full on both sides of the key; none is shortened after the colon.
        /// </summary>
        [TResourceKeyString]
        public const string sUMVAssociationEndIsMultiWithOtherEndComposite = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationEndIsMultiWithOtherEndComposite";
        [TResourceKeyString]
        public const string sUMVAssociationEndUnknownClass = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationEndUnknownClass";
        [TResourceKeyString]
        public const string sUMVAssociationEndUnknownMapper = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationEndUnknownMapper";
        [TResourceKeyString]
        public const string sUMVAssociationEndCantStore = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationEndCantStore";

        [TResourceKeyString]
        public const string sUMVInvalidAssociationEndIndirectAndEmbed = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVInvalidAssociationEndIndirectAndEmbed";

        [TResourceKeyString]
        public const string sUMVInvalidAssociationEndMultiAndEmbed = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVInvalidAssociationEndMultiAndEmbed";

        [TResourceKeyString]
        public const string sUMVInvalidAssociationEndOrderedandSingle = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVInvalidAssociationEndOrderedandSingle";

        [TResourceKeyString]
        public const string sUMVSingleAssociationEndsEmbeddedInBothEnds = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVSingleAssociationEndsEmbeddedInBothEnds";

        [TResourceKeyString]
        public const string sUMVAssociationNeedsTwoRoles = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationNeedsTwoRoles";

        [TResourceKeyString]
        public const string sUMVAssociationEndNeedsType = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationEndNeedsType";

        [TResourceKeyString]
        public const string sUMVDerivedAssociationCanNotHaveClass = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVDerivedAssociationCanNotHaveClass";

        [TResourceKeyString]
        public const string sUMVAssociationM2MNeedsClass = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationM2MNeedsClass";

        [TResourceKeyString]
        public const string sUMVAssociationRolesNeedClass = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationRolesNeedClass";

        [TResourceKeyString]
        public const string sUMVAssociationClassCannotBePart = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationClassCannotBePart";

        [TResourceKeyString]
        public const string sUMVPersistenceSubClass = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVPersistenceSubClass";

        [TResourceKeyString]
        public const string sUMVParentMappedClass = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVParentMappedClass";

        [TResourceKeyString]
        public const string sUMVChildrenMappedClass = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVChildrenMappedClass";

        [TResourceKeyString]
        public const string sUMVRecursiveMapping = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVRecursiveMapping";

        [TResourceKeyString]
        public const string sUMVParentMappedWithNotNullAttribute = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVParentMappedWithNotNullAttribute";

        [TResourceKeyString]
        public const string sUMVAttributeDerivedAndPersistent = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVAttributeDerivedAndPersistent";

        [TResourceKeyString]
        public const string sUMVAssociationDerivedAndPersistent = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationDerivedAndPersistent";
        [TResourceKeyString]
        public const string sUMVAssociationWithTwoAggregatedEnds = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationWithTwoAggregatedEnds";
        [TResourceKeyString]
        public const string sUMVDuplicateAssociationEndName = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVDuplicateAssociationEndName";
        [TResourceKeyString]
        public const string sUMVVersionedClassWithNonVersionedSuperClass = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVVersionedClassWithNonVersionedSuperClass";
        /// <summary>
        /// The key copies the field name letter for letter, including its casing, which keeps the
        /// name-to-key rule the rest of the class follows.
        /// </summary>
        [TResourceKeyString]
        public const string sUMVAssociationEndIsSingleAndNotNAvigable = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationEndIsSingleAndNotNAvigable";
        [TResourceKeyString]
        public const string sUMVAssociationEndIllegalQualifier = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationEndIllegalQualifier";
        [TResourceKeyString]
        public const string sUMVAssociationEndQualifiedAndMulti = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationEndQualifiedAndMulti";
        [TResourceKeyString]
        public const string sUMVRootClassMissing = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVRootClassMissing";
        [TResourceKeyString]
        public const string sUMVLinkClassWithSuperClassAsEnd = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVLinkClassWithSuperClassAsEnd";
        [TResourceKeyString]
        public const string sUMVAssociationAndClassNotEquallyPersistent = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationAndClassNotEquallyPersistent";
        [TResourceKeyString]
        public const string sUMVInvalidMappingModeTimeStamp = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVInvalidMappingModeTimeStamp";
        [TResourceKeyString]
        public const string sUMVUseTimeStampRequired = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVUseTimeStampRequired";
        [TResourceKeyString]
        public const string sUMVNoClassesInModel = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVNoClassesInModel";
        [TResourceKeyString]
        public const string sUMVUMLModelNotAssigned = "Elrevia.Eco.Internal.BoldMoldConsts:sUMVUMLModelNotAssigned";
        /// <summary>
        /// sExpressionForNonDerivedAssoc and sExpressionForNonDerivedAttrib sit outside the sUMV
        /// group. The sExpressionRespecified keys further down are separate constants with their
        /// own keys, not aliases of these two.
        /// </summary>
        [TResourceKeyString]
        public const string sExpressionForNonDerivedAssoc = "Elrevia.Eco.Internal.BoldMoldConsts:sExpressionForNonDerivedAssoc";
        [TResourceKeyString]
        public const string sExpressionForNonDerivedAttrib = "Elrevia.Eco.Internal.BoldMoldConsts:sExpressionForNonDerivedAttrib";

        /// <summary>
        /// From here on the keys again follow the same prefix and field-name rule; their values
        /// differ only in the part after the colon.
        /// </summary>
        [TResourceKeyString]
        public const string sErrorHeader = "Elrevia.Eco.Internal.BoldMoldConsts:sErrorHeader";
        [TResourceKeyString]
        public const string sViolationMessage = "Elrevia.Eco.Internal.BoldMoldConsts:sViolationMessage";
        [TResourceKeyString]
        public const string sViolationMessageWithDesc = "Elrevia.Eco.Internal.BoldMoldConsts:sViolationMessageWithDesc";
        [TResourceKeyString]
        public const string sUnsupportedContextType = "Elrevia.Eco.Internal.BoldMoldConsts:sUnsupportedContextType";
        /// <summary>
        /// sMsgInternalError, sMsgError and sMsgException are three distinct keys, even though
        /// their names differ only slightly.
        /// </summary>
        [TResourceKeyString]
        public const string sMsgInternalError = "Elrevia.Eco.Internal.BoldMoldConsts:sMsgInternalError";
        [TResourceKeyString]
        public const string sMsgError = "Elrevia.Eco.Internal.BoldMoldConsts:sMsgError";
        [TResourceKeyString]
        public const string sMsgException = "Elrevia.Eco.Internal.BoldMoldConsts:sMsgException";
        [TResourceKeyString]
        public const string sTypeMismatch = "Elrevia.Eco.Internal.BoldMoldConsts:sTypeMismatch";
        /// <summary>
        /// sLogValidatingOCL and sLogValidatingModel, further up, are separate keys, so each can be
        /// resolved on its own.
        /// </summary>
        [TResourceKeyString]
        public const string sLogValidatingOCL = "Elrevia.Eco.Internal.BoldMoldConsts:sLogValidatingOCL";
        [TResourceKeyString]
        public const string sExpressionRespecifiedForNonDerivedAttrib = "Elrevia.Eco.Internal.BoldMoldConsts:sExpressionRespecifiedForNonDerivedAttrib";
        [TResourceKeyString]
        public const string sExpressionRespecifiedForCodeDerivedAttrib = "Elrevia.Eco.Internal.BoldMoldConsts:sExpressionRespecifiedForCodeDerivedAttrib";
        [TResourceKeyString]
        public const string sExpressionRespecifiedForNonDerivedAssoc = "Elrevia.Eco.Internal.BoldMoldConsts:sExpressionRespecifiedForNonDerivedAssoc";
        [TResourceKeyString]
        public const string sExpressionRespecifiedForCodeDerivedAssoc = "Elrevia.Eco.Internal.BoldMoldConsts:sExpressionRespecifiedForCodeDerivedAssoc";
        [TResourceKeyString]
        public const string sElementNameNotAnElement = "Elrevia.Eco.Internal.BoldMoldConsts:sElementNameNotAnElement";
        /// <summary>
        /// sValidationMessage, sValidationError, sValidationWarning and sValidationHint close the
        /// list. Like the rest, they are plain strings and carry no level or other value of their
        /// own here.
        /// </summary>
        [TResourceKeyString]
        public const string sValidationMessage = "Elrevia.Eco.Internal.BoldMoldConsts:sValidationMessage";
        [TResourceKeyString]
        public const string sValidationError = "Elrevia.Eco.Internal.BoldMoldConsts:sValidationError";
        [TResourceKeyString]
        public const string sValidationWarning = "Elrevia.Eco.Internal.BoldMoldConsts:sValidationWarning";
        [TResourceKeyString]
        public const string sValidationHint = "Elrevia.Eco.Internal.BoldMoldConsts:sValidationHint";

        /// <summary>
        /// Accessing any of the const keys never runs this constructor. It runs only when something
        /// triggers it, such as BoldMeta's RunClassConstructor call or a call to
        /// InitializeMoldConsts.
        /// </summary>
        static BoldMoldConsts()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
            InitializeMoldConsts();
        }

        /// <summary>
        /// If a caller invokes this directly before the static constructor has run, the constructor
        /// runs first and itself calls this method. That first direct call therefore executes the
        /// body twice.
        /// </summary>
        public static void InitializeMoldConsts()
        {
        }

    }
}
