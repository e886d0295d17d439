/*
 * Declares string constants used as resource lookup keys for error messages, plus a static
 * initialization path. Each constant has TResourceKeyStringAttribute, and its value is
 * "Elrevia.Eco.Internal.BoldOclError:" followed by the exact field name. The names carry several
 * prefixes (boe, borte, boert), which are copied unchanged into the keys. The static constructor
 * forces the static constructors of System, BoldUtils and BoldDefs to run, in that order, and then
 * calls the empty InitializeErrors hook. Reading a constant does not start that sequence, because
 * const values are compiled into the code that reads them.
 */
namespace Elrevia.Eco.Internal.Units {
    
    
    /// <summary>
    /// The class has 70 key constants and no instance state. The keys are plain literals: the
    /// namespace segment Units is not part of them, and renaming or moving the class does not
    /// change them.
    /// </summary>
    public sealed class BoldOclError {
        
        /// <summary>
        /// Example: the value of boeOverloadNotSupportedForIterators is
        /// "Elrevia.Eco.Internal.BoldOclError:" followed by "boeOverloadNotSupportedForIterators".
        /// Every entry below follows the same pattern, and the part after the colon must match the
        /// resource entry exactly.
        /// </summary>
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeOverloadNotSupportedForIterators = "Elrevia.Eco.Internal.BoldOclError:boeOverloadNotSupportedForIterators";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeUserSpecifiedCollections = "Elrevia.Eco.Internal.BoldOclError:boeUserSpecifiedCollections";
        
        /// <summary>
        /// The mixed casing in names such as boeTimeExpressionsUnIMpl is repeated character for
        /// character in the value. Keep value and resource entry identical when editing.
        /// </summary>
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeTimeExpressionsUnIMpl = "Elrevia.Eco.Internal.BoldOclError:boeTimeExpressionsUnIMpl";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeUserSpecifiedEnumsUnImpl = "Elrevia.Eco.Internal.BoldOclError:boeUserSpecifiedEnumsUnImpl";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boePackageSpecUnImpl = "Elrevia.Eco.Internal.BoldOclError:boePackageSpecUnImpl";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeConversionError = "Elrevia.Eco.Internal.BoldOclError:boeConversionError";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeInvalidMemberName = "Elrevia.Eco.Internal.BoldOclError:boeInvalidMemberName";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeInvalidMethodName = "Elrevia.Eco.Internal.BoldOclError:boeInvalidMethodName";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeInvalidEnumName = "Elrevia.Eco.Internal.BoldOclError:boeInvalidEnumName";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeInvalidLoopVariable = "Elrevia.Eco.Internal.BoldOclError:boeInvalidLoopVariable";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeOperationWithOutContext = "Elrevia.Eco.Internal.BoldOclError:boeOperationWithOutContext";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeInvalidQualifier = "Elrevia.Eco.Internal.BoldOclError:boeInvalidQualifier";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeInvalidTimeSpecifier = "Elrevia.Eco.Internal.BoldOclError:boeInvalidTimeSpecifier";
        
        /// <summary>
        /// Another key, borteOperationNotDefinedOnArgTypes, has the same ending with a different
        /// prefix. The two full strings differ, so they resolve to separate resource entries.
        /// </summary>
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeOperationNotDefinedOnArgTypes = "Elrevia.Eco.Internal.BoldOclError:boeOperationNotDefinedOnArgTypes";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeNoConform = "Elrevia.Eco.Internal.BoldOclError:boeNoConform";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeSystemAsOperationArgument = "Elrevia.Eco.Internal.BoldOclError:boeSystemAsOperationArgument";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeUndefinedOperation = "Elrevia.Eco.Internal.BoldOclError:boeUndefinedOperation";
        
        /// <summary>
        /// boeWrongNumberOfArgs, boeNoOverloadWithParameterCount and
        /// boeNoOverloadWithTheseParameterTypes are three distinct keys, and each needs its own
        /// resource entry.
        /// </summary>
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeWrongNumberOfArgs = "Elrevia.Eco.Internal.BoldOclError:boeWrongNumberOfArgs";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeNoOverloadWithParameterCount = "Elrevia.Eco.Internal.BoldOclError:boeNoOverloadWithParameterCount";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeNoOverloadWithTheseParameterTypes = "Elrevia.Eco.Internal.BoldOclError:boeNoOverloadWithTheseParameterTypes";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeInvalidOperationOnAttr = "Elrevia.Eco.Internal.BoldOclError:boeInvalidOperationOnAttr";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeMethodsNotImplemented = "Elrevia.Eco.Internal.BoldOclError:boeMethodsNotImplemented";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeUnknownClass = "Elrevia.Eco.Internal.BoldOclError:boeUnknownClass";
        
        /// <summary>
        /// boeUnknownMember and boeUnknownMemberType (next) are separate keys. One name starts with
        /// the other, but the complete strings differ.
        /// </summary>
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeUnknownMember = "Elrevia.Eco.Internal.BoldOclError:boeUnknownMember";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeUnknownMemberType = "Elrevia.Eco.Internal.BoldOclError:boeUnknownMemberType";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeNotAnOperation = "Elrevia.Eco.Internal.BoldOclError:boeNotAnOperation";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeUnknownVariable = "Elrevia.Eco.Internal.BoldOclError:boeUnknownVariable";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeOperationWithLoopvar = "Elrevia.Eco.Internal.BoldOclError:boeOperationWithLoopvar";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeNonListArgumentToCopyArg1Elem = "Elrevia.Eco.Internal.BoldOclError:boeNonListArgumentToCopyArg1Elem";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeNoCommonSuperClass = "Elrevia.Eco.Internal.BoldOclError:boeNoCommonSuperClass";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeNoRootElement = "Elrevia.Eco.Internal.BoldOclError:boeNoRootElement";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeUnKnownRoot = "Elrevia.Eco.Internal.BoldOclError:boeUnKnownRoot";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeExpressionNeedsContext = "Elrevia.Eco.Internal.BoldOclError:boeExpressionNeedsContext";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeExpressionNeedsRoot = "Elrevia.Eco.Internal.BoldOclError:boeExpressionNeedsRoot";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeVariableNotAssigned = "Elrevia.Eco.Internal.BoldOclError:boeVariableNotAssigned";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeSubscribeBeforeEval = "Elrevia.Eco.Internal.BoldOclError:boeSubscribeBeforeEval";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeCollectionNotValidLiteral = "Elrevia.Eco.Internal.BoldOclError:boeCollectionNotValidLiteral";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeElementnotConformToCollection = "Elrevia.Eco.Internal.BoldOclError:boeElementnotConformToCollection";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeRangeMustBeInt = "Elrevia.Eco.Internal.BoldOclError:boeRangeMustBeInt";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeInvalidCharacter = "Elrevia.Eco.Internal.BoldOclError:boeInvalidCharacter";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeUnMatchedParentesis = "Elrevia.Eco.Internal.BoldOclError:boeUnMatchedParentesis";
        
        /// <summary>
        /// The spelling in boeunterminatedQoute is part of the key itself. Correcting it in the
        /// value without correcting the resource entry would make the lookup miss.
        /// </summary>
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeunterminatedQoute = "Elrevia.Eco.Internal.BoldOclError:boeunterminatedQoute";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeUnKnownIterator = "Elrevia.Eco.Internal.BoldOclError:boeUnKnownIterator";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeUnknownContext = "Elrevia.Eco.Internal.BoldOclError:boeUnknownContext";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeUnKnownTypeOfLoopVar = "Elrevia.Eco.Internal.BoldOclError:boeUnKnownTypeOfLoopVar";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeModelIsNoModel = "Elrevia.Eco.Internal.BoldOclError:boeModelIsNoModel";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeInvalidTypeNameName = "Elrevia.Eco.Internal.BoldOclError:boeInvalidTypeNameName";
        
        /// <summary>
        /// boeunknownType and boeunknownTypeButMember begin with a lowercase "u", unlike
        /// boeUnknownMember. The value keeps the field's casing exactly.
        /// </summary>
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeunknownType = "Elrevia.Eco.Internal.BoldOclError:boeunknownType";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeunknownTypeButMember = "Elrevia.Eco.Internal.BoldOclError:boeunknownTypeButMember";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeMemberofType = "Elrevia.Eco.Internal.BoldOclError:boeMemberofType";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeMemberofAttr = "Elrevia.Eco.Internal.BoldOclError:boeMemberofAttr";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeEnvSizeError = "Elrevia.Eco.Internal.BoldOclError:boeEnvSizeError";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeunknownExprtypeinDeduce = "Elrevia.Eco.Internal.BoldOclError:boeunknownExprtypeinDeduce";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeOperationNotOclable = "Elrevia.Eco.Internal.BoldOclError:boeOperationNotOclable";
        
        /// <summary>
        /// From here most names start with "borte" or "boert" rather than "boe". The prefix is just
        /// part of the name and is carried into the key like any other character.
        /// </summary>
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string borteAtIndexOutOfBounds = "Elrevia.Eco.Internal.BoldOclError:borteAtIndexOutOfBounds";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string borteDivisionByZero = "Elrevia.Eco.Internal.BoldOclError:borteDivisionByZero";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string borteInvalidCast = "Elrevia.Eco.Internal.BoldOclError:borteInvalidCast";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string borteOperationNotDefinedOnArgTypes = "Elrevia.Eco.Internal.BoldOclError:borteOperationNotDefinedOnArgTypes";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string borteNonClassAttribute = "Elrevia.Eco.Internal.BoldOclError:borteNonClassAttribute";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string bortePadStringEmpty = "Elrevia.Eco.Internal.BoldOclError:bortePadStringEmpty";
        
        /// <summary>
        /// boeArgrtIsNotList and boeArgrtIsNottype differ only in their last word and map to
        /// different entries.
        /// </summary>
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeArgrtIsNotList = "Elrevia.Eco.Internal.BoldOclError:boeArgrtIsNotList";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeArgrtIsNottype = "Elrevia.Eco.Internal.BoldOclError:boeArgrtIsNottype";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boertRangeNotAssigned = "Elrevia.Eco.Internal.BoldOclError:boertRangeNotAssigned";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boertEnumLiteralComparision = "Elrevia.Eco.Internal.BoldOclError:boertEnumLiteralComparision";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boertBadEnumLiteral = "Elrevia.Eco.Internal.BoldOclError:boertBadEnumLiteral";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boertCantGetAllInstances = "Elrevia.Eco.Internal.BoldOclError:boertCantGetAllInstances";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boertCantGetAllLoadedObjects = "Elrevia.Eco.Internal.BoldOclError:boertCantGetAllLoadedObjects";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boertAllInstancesAtTimeOnlyOnClasses = "Elrevia.Eco.Internal.BoldOclError:boertAllInstancesAtTimeOnlyOnClasses";
        
        /// <summary>
        /// The last two keys follow the same name-equals-suffix rule as the rest. A new key
        /// appended after them needs the attribute and a value built the same way.
        /// </summary>
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeParameterIsNotTOclType = "Elrevia.Eco.Internal.BoldOclError:boeParameterIsNotTOclType";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string boeExplicitTypesNotAllowed = "Elrevia.Eco.Internal.BoldOclError:boeExplicitTypesNotAllowed";
        /// <summary>
        /// The three RunClassConstructor calls are synchronous. When each returns, that type's
        /// static initialization has finished, unless it is already in progress on the current
        /// thread, in which case the runtime returns without waiting.
        /// </summary>
        static BoldOclError() {
            // System comes first here, matching the other static constructors in this namespace.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
            // BoldUtils is fully qualified, so this line always targets that type, whatever
            // namespaces are imported.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldUtils).TypeHandle);
            // BoldDefs is referenced without a namespace, so it resolves to
            // Elrevia.Eco.Internal.Units or an imported namespace. Moving that type changes what
            // this line loads.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
            // Runs only after all three dependencies above, so code added to InitializeErrors can
            // rely on their static state having been set up.
            InitializeErrors();
        }
        /// <summary>
        /// Empty and public. An outside call made before the type is initialized first triggers the
        /// static constructor, which calls this method too, so any added body runs twice on that
        /// first call.
        /// </summary>
        public static void InitializeErrors() {
        }
    }
}
