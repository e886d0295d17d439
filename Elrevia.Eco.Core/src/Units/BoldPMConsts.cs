/*
 * Holds a flat table of public string constants used as resource keys, plus a hook that ties this
 * class's initialisation to Elrevia.Delphi.Units.System. Each value follows one rule: the fixed
 * text "Elrevia.Eco.Internal.BoldPMConsts:" followed by the constant's own name, so any key can be
 * read off from its identifier. No member computes anything at run time, and callers simply read
 * the constants. The static constructor runs the runtime unit's class constructor first and then
 * calls EnsureUnitInitialized, which other code can call to force that chain. Reading a constant
 * on its own does not start it.
 */
namespace Elrevia.Eco.Internal.Units
{
  using System;

  /// <summary>
  /// Sealed, so no type can derive from it and extend the key set under this class; new keys have
  /// to be added here. Apart from the static constructor and EnsureUnitInitialized, every member is
  /// a const string. The class therefore carries no mutable state, and nothing in it needs locking
  /// or resetting between uses.
  /// </summary>
  public sealed class BoldPMConsts
  {
    /// <summary>
    /// Every key is "Elrevia.Eco.Internal.BoldPMConsts:" followed by the field name. The prefix is
    /// written out in full and does not follow the namespace this class is declared in. Moving the
    /// class or renaming a field therefore leaves the key string as it is, and the resource entry
    /// must still match that exact text. Two fields with the same key string would resolve to the
    /// same message, so a new key needs a field name not already used here. The attribute tags the
    /// constant as a resource key for the Delphi runtime, and every new entry carries it the same
    /// way.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sUnknownColumn = "Elrevia.Eco.Internal.BoldPMConsts:sUnknownColumn";

    /// <summary>
    /// Because these are const fields, C# copies each value into every compiled caller at build
    /// time. An assembly that reads sCallToAbstractMethodOnCustomMapper keeps the string it was
    /// built with. A change to a value here reaches such callers only after they are rebuilt, even
    /// if this assembly alone is replaced.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sCallToAbstractMethodOnCustomMapper = "Elrevia.Eco.Internal.BoldPMConsts:sCallToAbstractMethodOnCustomMapper";

    /// <summary>
    /// A worked example of the key rule: the prefix "Elrevia.Eco.Internal.BoldPMConsts:" is 34
    /// characters long. The key for sUnknownColumn above is therefore 34 + 14 = 48 characters. This
    /// key adds the 28 characters of sCannotFindPersistenceMapper, for 62 in all.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sCannotFindPersistenceMapper = "Elrevia.Eco.Internal.BoldPMConsts:sCannotFindPersistenceMapper";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sConditionWrongType = "Elrevia.Eco.Internal.BoldPMConsts:sConditionWrongType";

    /// <summary>
    /// This key and the next differ only in their last word, Versioned versus Persistent. Both are
    /// plain strings of the same type, so a caller that picks the wrong one still compiles and only
    /// the looked-up text shows the mix-up.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sSuperClassNotVersioned = "Elrevia.Eco.Internal.BoldPMConsts:sSuperClassNotVersioned";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sSuperClassNotPersistent = "Elrevia.Eco.Internal.BoldPMConsts:sSuperClassNotPersistent";

    /// <summary>
    /// This key and sMemberPMapperNotFound further down are separate entries. The WithReason suffix
    /// is part of the key text, so the shorter key is the leading part of this one. Any comparison
    /// of keys has to cover the whole string to keep them apart, and each needs its own resource
    /// entry.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sMemberPMapperNotFoundWithReason = "Elrevia.Eco.Internal.BoldPMConsts:sMemberPMapperNotFoundWithReason";

    /// <summary>
    /// The three sReason keys that follow are ordinary constants like the rest. Their place next to
    /// sMemberPMapperNotFoundWithReason groups them for readers but binds nothing, because each
    /// value depends only on its own field name, and moving a declaration changes no key.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sReasonTypo = "Elrevia.Eco.Internal.BoldPMConsts:sReasonTypo";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sReasonMapperNotInstalled = "Elrevia.Eco.Internal.BoldPMConsts:sReasonMapperNotInstalled";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sReasonUnitNotIncluded = "Elrevia.Eco.Internal.BoldPMConsts:sReasonUnitNotIncluded";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sMemberPMapperNotFound = "Elrevia.Eco.Internal.BoldPMConsts:sMemberPMapperNotFound";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sDuplicateMemberMappersInClass = "Elrevia.Eco.Internal.BoldPMConsts:sDuplicateMemberMappersInClass";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sObjectListIsEmpty = "Elrevia.Eco.Internal.BoldPMConsts:sObjectListIsEmpty";

    /// <summary>
    /// The value carries the spelling Initalized exactly as the field name does. The resource entry
    /// must be written with that same spelling. Changing the string here without changing the entry
    /// would leave the key with nothing to match.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sNotInitalized = "Elrevia.Eco.Internal.BoldPMConsts:sNotInitalized";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sExactificationByExtentIncomplete = "Elrevia.Eco.Internal.BoldPMConsts:sExactificationByExtentIncomplete";

    /// <summary>
    /// From here on, most keys carry the sInvalidMapping_ name prefix, and the underscore stays in
    /// the value, as in "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_TypeInformationAbsent".
    /// The run is broken by keys without it, such as sAttributeIsPartiallyMappedToAnId and
    /// sIncompatiblesColumnRequirements. A text search for the prefix therefore does not list every
    /// key in this stretch.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_TypeInformationAbsent = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_TypeInformationAbsent";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_TypeForAbstractIndeterminable = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_TypeForAbstractIndeterminable";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_UnableToDetermineTypeForSecondaryKey = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_UnableToDetermineTypeForSecondaryKey";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_DiscriminatorHasNoDefinedValueForClass = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_DiscriminatorHasNoDefinedValueForClass";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sAttributeIsPartiallyMappedToAnId = "Elrevia.Eco.Internal.BoldPMConsts:sAttributeIsPartiallyMappedToAnId";

    /// <summary>
    /// sKeyHasNoImplementationMappedToAttributes, declared a few entries later, shares the start
    /// and end of this name and differs only in Multiple versus No. They are distinct keys with
    /// distinct resource entries.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sKeyHasMultipleImplementationsMappedToAttributes = "Elrevia.Eco.Internal.BoldPMConsts:sKeyHasMultipleImplementationsMappedToAttributes";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_MappingMissingForConcreteMember = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_MappingMissingForConcreteMember";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_MissingClassDef = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_MissingClassDef";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_MultiColumnAttributesNotSupportedForIdColumns = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_MultiColumnAttributesNotSupportedForIdColumns";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_IncompatibleAttributeMappingsForKey = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_IncompatibleAttributeMappingsForKey";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sKeyHasNoImplementationMappedToAttributes = "Elrevia.Eco.Internal.BoldPMConsts:sKeyHasNoImplementationMappedToAttributes";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_UnsupportedComplexityInSecondaryKey = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_UnsupportedComplexityInSecondaryKey";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_UnableToFindJoinToMainAlias = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_UnableToFindJoinToMainAlias";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_TwoMembersStoredInSameColumn = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_TwoMembersStoredInSameColumn";

    /// <summary>
    /// This key and the next three differ only in the words after sInvalidMapping_NoMappingFor:
    /// Class, Attribute, SingleLink and LinkObjectLink. Each is a separate string and needs its own
    /// resource entry.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_NoMappingForClass = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_NoMappingForClass";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_NoMappingForAttribute = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_NoMappingForAttribute";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_NoMappingForSingleLink = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_NoMappingForSingleLink";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_NoMappingForLinkObjectLink = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_NoMappingForLinkObjectLink";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_UnknownAliasForMember = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_UnknownAliasForMember";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_AliasDefinesNoKeys = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_AliasDefinesNoKeys";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_NoKeysForConcreteClass = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_NoKeysForConcreteClass";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_NoIdKeyForConcreteClass = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_NoIdKeyForConcreteClass";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_UnknownTypeDiscriminatorInAlias = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_UnknownTypeDiscriminatorInAlias";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_TypeCondHasInvalidName = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_TypeCondHasInvalidName";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_TypeCondHasNoValue = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_TypeCondHasNoValue";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_TypeCondHasDuplicateValue = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_TypeCondHasDuplicateValue";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_TypeCondOverridesFinalValue = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_TypeCondOverridesFinalValue";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_DuplicateDiscriminatorDefs = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_DuplicateDiscriminatorDefs";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_DuplicateKeyDefs = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_DuplicateKeyDefs";

    /// <summary>
    /// The next key is this one with Class appended, so this key's text is the leading part of the
    /// other's. Code that compares keys must compare the whole string to keep the two apart.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_InvalidSingleLinkKeyDef = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_InvalidSingleLinkKeyDef";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_InvalidSingleLinkKeyDefClass = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_InvalidSingleLinkKeyDefClass";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_NonStoredMemberHasMapping = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_NonStoredMemberHasMapping";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_AttributesUsedAsKeysCanNotAllowNull = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_AttributesUsedAsKeysCanNotAllowNull";

    /// <summary>
    /// The value carries the form Incompatibles, with the trailing s, exactly as the field name
    /// does. A resource entry written as Incompatible would not match this key.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sIncompatiblesColumnRequirements = "Elrevia.Eco.Internal.BoldPMConsts:sIncompatiblesColumnRequirements";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_DuplicateAutoIncImplForKeyDef = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_DuplicateAutoIncImplForKeyDef";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_TemporalDbWithSecondaryKeyIndices = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_TemporalDbWithSecondaryKeyIndices";

    /// <summary>
    /// Three keys about AutoInc follow in a row, and their names differ in the middle words. The
    /// second one spells a lowercase "and" in MapperandMultiple. That lowercase letter is part of
    /// the key text, so the resource entry must carry it as written.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_ClassWithAutoIncMapperButNoAutoIncKeyImpl = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_ClassWithAutoIncMapperButNoAutoIncKeyImpl";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_ClassWithAutoIncMapperandMultipleAutoIncKeyImpls = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_ClassWithAutoIncMapperandMultipleAutoIncKeyImpls";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_ClassWithAutoIncKeyImplsButNoAutoIncKeyMapper = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_ClassWithAutoIncKeyImplsButNoAutoIncKeyMapper";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_AutoIncMappedMemberIsNotMarkedAsDbAssignedInModel = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_AutoIncMappedMemberIsNotMarkedAsDbAssignedInModel";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_AttributeThatIsIdIsNotMarkedAsFreezeInModel = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_AttributeThatIsIdIsNotMarkedAsFreezeInModel";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_DuplicateAliasName = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_DuplicateAliasName";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidMapping_EmptySignature = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_EmptySignature";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sModelErrors = "Elrevia.Eco.Internal.BoldPMConsts:sModelErrors";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sMappingErrors = "Elrevia.Eco.Internal.BoldPMConsts:sMappingErrors";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sMemberNameTooLong = "Elrevia.Eco.Internal.BoldPMConsts:sMemberNameTooLong";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sVersionedClassesNotSupportedByMapper = "Elrevia.Eco.Internal.BoldPMConsts:sVersionedClassesNotSupportedByMapper";

    /// <summary>
    /// Three sBlobValue keys follow. The first two differ only in Object versus Value before
    /// NotInValueSpace. The second and third both contain the doubled word ValueValue, and that
    /// doubling is part of each key's text.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sBlobValueObjectNotInValueSpace = "Elrevia.Eco.Internal.BoldPMConsts:sBlobValueObjectNotInValueSpace";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sBlobValueValueNotInValueSpace = "Elrevia.Eco.Internal.BoldPMConsts:sBlobValueValueNotInValueSpace";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sBlobValueValueNotBlob = "Elrevia.Eco.Internal.BoldPMConsts:sBlobValueValueNotBlob";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sCustomCompareRequired = "Elrevia.Eco.Internal.BoldPMConsts:sCustomCompareRequired";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sTriedUpdateColumnMappedAsKey = "Elrevia.Eco.Internal.BoldPMConsts:sTriedUpdateColumnMappedAsKey";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sAllowNullNotAllowed = "Elrevia.Eco.Internal.BoldPMConsts:sAllowNullNotAllowed";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sCannotCompareNonStoredLink = "Elrevia.Eco.Internal.BoldPMConsts:sCannotCompareNonStoredLink";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sOptimisticLockingOnLinkFailed = "Elrevia.Eco.Internal.BoldPMConsts:sOptimisticLockingOnLinkFailed";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sObjectListNotHomogenous = "Elrevia.Eco.Internal.BoldPMConsts:sObjectListNotHomogenous";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sObjectListContainsMultipleTimeStamps = "Elrevia.Eco.Internal.BoldPMConsts:sObjectListContainsMultipleTimeStamps";

    /// <summary>
    /// This is the first key whose name starts with sLog. The sLog keys appear in several runs
    /// through the rest of the class rather than in one block. Their position carries no meaning,
    /// because each value is fixed by its own name alone.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogFetchedIDsForNonEmbeddedLinks = "Elrevia.Eco.Internal.BoldPMConsts:sLogFetchedIDsForNonEmbeddedLinks";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sChildMappedLinkObjectsNotSupported = "Elrevia.Eco.Internal.BoldPMConsts:sChildMappedLinkObjectsNotSupported";

    /// <summary>
    /// Four keys start with sLogWriting. Three of them add First followed by Clock, ID or
    /// TimeStamp, and the fourth, sLogWritingTableNames, drops the word First.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogWritingFirstClock = "Elrevia.Eco.Internal.BoldPMConsts:sLogWritingFirstClock";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogWritingFirstID = "Elrevia.Eco.Internal.BoldPMConsts:sLogWritingFirstID";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogWritingFirstTimeStamp = "Elrevia.Eco.Internal.BoldPMConsts:sLogWritingFirstTimeStamp";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogWritingTableNames = "Elrevia.Eco.Internal.BoldPMConsts:sLogWritingTableNames";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogInitializingDefaultPS = "Elrevia.Eco.Internal.BoldPMConsts:sLogInitializingDefaultPS";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogCommittingInitialData = "Elrevia.Eco.Internal.BoldPMConsts:sLogCommittingInitialData";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sUnknownDBGenerationMode = "Elrevia.Eco.Internal.BoldPMConsts:sUnknownDBGenerationMode";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sUnableToFindAJoinBetweenAliases = "Elrevia.Eco.Internal.BoldPMConsts:sUnableToFindAJoinBetweenAliases";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sNoDatabase = "Elrevia.Eco.Internal.BoldPMConsts:sNoDatabase";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sUnknownSQLStyle = "Elrevia.Eco.Internal.BoldPMConsts:sUnknownSQLStyle";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sIllegalIndex = "Elrevia.Eco.Internal.BoldPMConsts:sIllegalIndex";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sSomeColumnsNotFoundInTable = "Elrevia.Eco.Internal.BoldPMConsts:sSomeColumnsNotFoundInTable";

    /// <summary>
    /// This key differs from sLogCreatingTable further down only by the trailing s. The values
    /// differ in the same place, so each needs its own entry, and choosing the wrong one compiles
    /// without complaint.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogCreatingTables = "Elrevia.Eco.Internal.BoldPMConsts:sLogCreatingTables";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogCleaningPS = "Elrevia.Eco.Internal.BoldPMConsts:sLogCleaningPS";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogDeletingTable = "Elrevia.Eco.Internal.BoldPMConsts:sLogDeletingTable";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogKeepingTable = "Elrevia.Eco.Internal.BoldPMConsts:sLogKeepingTable";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogErrorDeletingTable = "Elrevia.Eco.Internal.BoldPMConsts:sLogErrorDeletingTable";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogAddingColumn = "Elrevia.Eco.Internal.BoldPMConsts:sLogAddingColumn";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogAddingPrimaryIx = "Elrevia.Eco.Internal.BoldPMConsts:sLogAddingPrimaryIx";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogCreatingTable = "Elrevia.Eco.Internal.BoldPMConsts:sLogCreatingTable";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogLocatingTable = "Elrevia.Eco.Internal.BoldPMConsts:sLogLocatingTable";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogTableNotPresent = "Elrevia.Eco.Internal.BoldPMConsts:sLogTableNotPresent";

    /// <summary>
    /// The value carries Commiting with a single t, exactly as the field name does. An entry
    /// written with any other spelling would not match this key. The paired
    /// sLogRollBackMetaDataChanges follows it.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogCommitingMetaDataChanges = "Elrevia.Eco.Internal.BoldPMConsts:sLogCommitingMetaDataChanges";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogRollBackMetaDataChanges = "Elrevia.Eco.Internal.BoldPMConsts:sLogRollBackMetaDataChanges";

    /// <summary>
    /// sDeleteAllTables and the next key, sKeepAllTables, have no sLog prefix even though they sit
    /// among sLog keys. Nothing in this class reads the name prefixes, so a prefix only groups
    /// names for readers.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sDeleteAllTables = "Elrevia.Eco.Internal.BoldPMConsts:sDeleteAllTables";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sKeepAllTables = "Elrevia.Eco.Internal.BoldPMConsts:sKeepAllTables";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sNoPMapperDefinitionsInSQLDatabaseConfig = "Elrevia.Eco.Internal.BoldPMConsts:sNoPMapperDefinitionsInSQLDatabaseConfig";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sNoIdMapperDefinitionsInSQLDatabaseConfig = "Elrevia.Eco.Internal.BoldPMConsts:sNoIdMapperDefinitionsInSQLDatabaseConfig";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sNoKeyMapperFound = "Elrevia.Eco.Internal.BoldPMConsts:sNoKeyMapperFound";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sNoAttributeMapperFound = "Elrevia.Eco.Internal.BoldPMConsts:sNoAttributeMapperFound";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sIdMapperHasInvalidType = "Elrevia.Eco.Internal.BoldPMConsts:sIdMapperHasInvalidType";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sNoSingleColumnMappingFound = "Elrevia.Eco.Internal.BoldPMConsts:sNoSingleColumnMappingFound";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sTypeNotFoundInAssembly = "Elrevia.Eco.Internal.BoldPMConsts:sTypeNotFoundInAssembly";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sAssemblyNotFound = "Elrevia.Eco.Internal.BoldPMConsts:sAssemblyNotFound";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sChildMappedClassesNotSupported = "Elrevia.Eco.Internal.BoldPMConsts:sChildMappedClassesNotSupported";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sAliasHasNoIdKey = "Elrevia.Eco.Internal.BoldPMConsts:sAliasHasNoIdKey";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sCannotFindSQLSymbol = "Elrevia.Eco.Internal.BoldPMConsts:sCannotFindSQLSymbol";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sOrderByArgumentMustBeMember = "Elrevia.Eco.Internal.BoldPMConsts:sOrderByArgumentMustBeMember";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sOrderByArgumentMustHaveOneColumn = "Elrevia.Eco.Internal.BoldPMConsts:sOrderByArgumentMustHaveOneColumn";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sAliasHasCompositeKey = "Elrevia.Eco.Internal.BoldPMConsts:sAliasHasCompositeKey";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sAliasesDoesNotShareIdKey = "Elrevia.Eco.Internal.BoldPMConsts:sAliasesDoesNotShareIdKey";

    /// <summary>
    /// This key and the next, sDBNotOpened, are both about the database being opened but are
    /// distinct strings. Choosing between them has to be done by name, because neither key text
    /// contains the other.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sDBMustBeOpened = "Elrevia.Eco.Internal.BoldPMConsts:sDBMustBeOpened";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sDBNotOpened = "Elrevia.Eco.Internal.BoldPMConsts:sDBNotOpened";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogProcessingClass = "Elrevia.Eco.Internal.BoldPMConsts:sLogProcessingClass";

    /// <summary>
    /// From here on, sRemedy keys are interleaved with sLog keys: sRemedyUnsupportedTypes,
    /// sRemedyAddMissingEntries, sRemedyDeleteLinkObjects, sRemedyCleanRelation and
    /// sRemedyDeleteWronglyTypedObjects. Each is declared right after the sLog keys it sits among
    /// in the list.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sRemedyUnsupportedTypes = "Elrevia.Eco.Internal.BoldPMConsts:sRemedyUnsupportedTypes";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sRemedyAddMissingEntries = "Elrevia.Eco.Internal.BoldPMConsts:sRemedyAddMissingEntries";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogNotFoundInParentTable = "Elrevia.Eco.Internal.BoldPMConsts:sLogNotFoundInParentTable";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogTypeMismatch = "Elrevia.Eco.Internal.BoldPMConsts:sLogTypeMismatch";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogNotFoundInChildTable = "Elrevia.Eco.Internal.BoldPMConsts:sLogNotFoundInChildTable";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogLinkObjectDuplicates = "Elrevia.Eco.Internal.BoldPMConsts:sLogLinkObjectDuplicates";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogDanglingLinkObjects = "Elrevia.Eco.Internal.BoldPMConsts:sLogDanglingLinkObjects";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sRemedyDeleteLinkObjects = "Elrevia.Eco.Internal.BoldPMConsts:sRemedyDeleteLinkObjects";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogHalfDanglingLinkObjects = "Elrevia.Eco.Internal.BoldPMConsts:sLogHalfDanglingLinkObjects";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogObjectsHaveInvalidLinks = "Elrevia.Eco.Internal.BoldPMConsts:sLogObjectsHaveInvalidLinks";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sRemedyCleanRelation = "Elrevia.Eco.Internal.BoldPMConsts:sRemedyCleanRelation";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogLinkDirectionMissing = "Elrevia.Eco.Internal.BoldPMConsts:sLogLinkDirectionMissing";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogTypeIsWrong = "Elrevia.Eco.Internal.BoldPMConsts:sLogTypeIsWrong";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sRemedyDeleteWronglyTypedObjects = "Elrevia.Eco.Internal.BoldPMConsts:sRemedyDeleteWronglyTypedObjects";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogCheckingTable = "Elrevia.Eco.Internal.BoldPMConsts:sLogCheckingTable";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogColumnMissing = "Elrevia.Eco.Internal.BoldPMConsts:sLogColumnMissing";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogIndexMissing = "Elrevia.Eco.Internal.BoldPMConsts:sLogIndexMissing";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogNullValuesFound = "Elrevia.Eco.Internal.BoldPMConsts:sLogNullValuesFound";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogTableDoesNotExist = "Elrevia.Eco.Internal.BoldPMConsts:sLogTableDoesNotExist";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogDBHasClassNotInModel = "Elrevia.Eco.Internal.BoldPMConsts:sLogDBHasClassNotInModel";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogModelHasClassWithNoDBID = "Elrevia.Eco.Internal.BoldPMConsts:sLogModelHasClassWithNoDBID";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sAskCorrectMissingDBID = "Elrevia.Eco.Internal.BoldPMConsts:sAskCorrectMissingDBID";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogAddingDBType = "Elrevia.Eco.Internal.BoldPMConsts:sLogAddingDBType";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogDatabaseValidation = "Elrevia.Eco.Internal.BoldPMConsts:sLogDatabaseValidation";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogInconsistenciesFound = "Elrevia.Eco.Internal.BoldPMConsts:sLogInconsistenciesFound";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogValidationFailed = "Elrevia.Eco.Internal.BoldPMConsts:sLogValidationFailed";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogCannotPerformWithoutPHandle = "Elrevia.Eco.Internal.BoldPMConsts:sLogCannotPerformWithoutPHandle";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sNameAlreadyExistsInMapperList = "Elrevia.Eco.Internal.BoldPMConsts:sNameAlreadyExistsInMapperList";

    /// <summary>
    /// Three keys share the start sOptimisticLockingFailedOn and end in TimeStamp, Missing or
    /// Column. sOptimisticLockingOnLinkFailed, declared earlier, puts Failed at the end instead, so
    /// a search for the shared start misses it.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sOptimisticLockingFailedOnTimeStamp = "Elrevia.Eco.Internal.BoldPMConsts:sOptimisticLockingFailedOnTimeStamp";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sOptimisticLockingFailedOnMissing = "Elrevia.Eco.Internal.BoldPMConsts:sOptimisticLockingFailedOnMissing";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sOptimisticLockingFailedOnColumn = "Elrevia.Eco.Internal.BoldPMConsts:sOptimisticLockingFailedOnColumn";

    /// <summary>
    /// sFailureIDs and the next key, sShortFailingIDs, use different word forms, Failure and
    /// Failing. Neither key text is derived from the other, so code must use each name exactly.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sFailureIDs = "Elrevia.Eco.Internal.BoldPMConsts:sFailureIDs";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sShortFailingIDs = "Elrevia.Eco.Internal.BoldPMConsts:sShortFailingIDs";

    /// <summary>
    /// The three sPMLog keys use a different prefix from the sLog keys. sPMLogFetch is the leading
    /// text of both sPMLogFetchIDs and sPMLogFetchMissing, so the three can only be told apart by
    /// comparing them in full.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sPMLogFetch = "Elrevia.Eco.Internal.BoldPMConsts:sPMLogFetch";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sPMLogFetchIDs = "Elrevia.Eco.Internal.BoldPMConsts:sPMLogFetchIDs";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sPMLogFetchMissing = "Elrevia.Eco.Internal.BoldPMConsts:sPMLogFetchMissing";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sUnknownConditionType = "Elrevia.Eco.Internal.BoldPMConsts:sUnknownConditionType";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sCantFindDBID = "Elrevia.Eco.Internal.BoldPMConsts:sCantFindDBID";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sGetChangePointsNotSupported = "Elrevia.Eco.Internal.BoldPMConsts:sGetChangePointsNotSupported";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLinkInAliasWithoutIDKeyNotSupported = "Elrevia.Eco.Internal.BoldPMConsts:sLinkInAliasWithoutIDKeyNotSupported";

    /// <summary>
    /// These four keys form singular and plural pairs: sErrorReadingQueryField and Fields, and
    /// sErrorSettingQueryParam and Params. They are declared in the order singular, singular,
    /// plural, plural, and each pair differs only by the trailing s in the key text.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sErrorReadingQueryField = "Elrevia.Eco.Internal.BoldPMConsts:sErrorReadingQueryField";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sErrorSettingQueryParam = "Elrevia.Eco.Internal.BoldPMConsts:sErrorSettingQueryParam";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sErrorReadingQueryFields = "Elrevia.Eco.Internal.BoldPMConsts:sErrorReadingQueryFields";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sErrorSettingQueryParams = "Elrevia.Eco.Internal.BoldPMConsts:sErrorSettingQueryParams";

    /// <summary>
    /// These two keys follow the same rule as the rest, with lengths of 34 + 12 = 46 characters for
    /// sErrorString and 34 + 14 = 48 for sMessageString.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sErrorString = "Elrevia.Eco.Internal.BoldPMConsts:sErrorString";

    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sMessageString = "Elrevia.Eco.Internal.BoldPMConsts:sMessageString";

    /// <summary>
    /// Const fields are written into metadata by the compiler and are never assigned by the static
    /// constructor below. A key's position relative to that constructor therefore has no effect on
    /// when its value is available. Every key can be read even if initialisation never runs or
    /// fails.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sInvalidLockingModeTimeStamp = "Elrevia.Eco.Internal.BoldPMConsts:sInvalidLockingModeTimeStamp";

    /// <summary>
    /// Because the class declares a static constructor, the runtime runs it just before the first
    /// call to a static method here or the first creation of an instance, and not earlier. Reads of
    /// the keys above are compiled to literal strings. Code that only reads keys never triggers
    /// this constructor, while a call to EnsureUnitInitialized does.
    /// </summary>
    static BoldPMConsts()
    {
      // Forces the class constructor of Elrevia.Delphi.Units.System to run before this unit
      // finishes initialising. If that constructor has already run, RunClassConstructor has no
      // further effect, so reaching this line a second time through another path does not
      // initialise the runtime unit twice. It comes before the call below so the runtime unit is
      // always ready first.
      global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
      // This call is made while the static constructor is already running, so the runtime does not
      // start initialisation again and the empty method just returns. If the RunClassConstructor
      // call above throws, this line is never reached. The exception then leaves the class
      // uninitialised, and every later call to EnsureUnitInitialized throws
      // TypeInitializationException.
      EnsureUnitInitialized();
    }

    /// <summary>
    /// The body is empty because the call itself does the work. The first call from anywhere
    /// triggers the static constructor above, which in turn initialises
    /// Elrevia.Delphi.Units.System; later calls do nothing. Other units can call it to make sure
    /// this unit's initialisation has run before they depend on it.
    /// </summary>
    public static void EnsureUnitInitialized()
    {
    }
  }
}
