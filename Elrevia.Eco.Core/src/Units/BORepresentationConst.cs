/*
 * Holds resource keys for error and log messages as string constants. Each key is marked with
 * TResourceKeyString, and its value is the qualified class name, a colon and the constant's own
 * name. A caller passes a key together with typeof(BORepresentationConst) to LoadResourceString to
 * get the message text, as FrontsidePolicy.CreateWithContent does. The static constructor runs the
 * Delphi System unit's initializer first and then calls the empty InitRepresentationConst.
 */
using Elrevia.Delphi;
namespace Elrevia.Eco.Internal.Units
{
	/// <summary>
	/// The class holds only constants and static members. Const values are compiled into every
	/// assembly that references them, so a changed key value reaches such an assembly only after it
	/// is rebuilt.
	/// </summary>
	public sealed class BORepresentationConst
	{
		//    { BoldModel}
		[TResourceKeyString]
		public const string sRoleNotQualified = "Elrevia.Eco.Internal.BORepresentationConst:sRoleNotQualified";
		[TResourceKeyString]
		public const string sNoCommonSuperClass = "Elrevia.Eco.Internal.BORepresentationConst:sNoCommonSuperClass";
		[TResourceKeyString]
		public const string sNoSuchRoleInClass = "Elrevia.Eco.Internal.BORepresentationConst:sNoSuchRoleInClass";
		[TResourceKeyString]
		public const string sNoPersistenceControllerAvailable = "Elrevia.Eco.Internal.BORepresentationConst:sNoPersistenceControllerAvailable";
		[TResourceKeyString]
		public const string sForeignObjectsInUpdateDatabase = "Elrevia.Eco.Internal.BORepresentationConst:sForeignObjectsInUpdateDatabase";
		[TResourceKeyString]
		public const string sStateError = "Elrevia.Eco.Internal.BORepresentationConst:sStateError";
		/// <summary>
		/// sRegionHasWrongRootClass starts a run of three keys with the sRegion prefix. Reading
		/// this or any other constant here does not run the static constructor, because const
		/// access is replaced by the value at compile time.
		/// </summary>
		[TResourceKeyString]
		public const string sRegionHasWrongRootClass = "Elrevia.Eco.Internal.BORepresentationConst:sRegionHasWrongRootClass";
		[TResourceKeyString]
		public const string sRegionLogAddedRegions = "Elrevia.Eco.Internal.BORepresentationConst:sRegionLogAddedRegions";
		[TResourceKeyString]
		public const string sRegionLogExpandingParents = "Elrevia.Eco.Internal.BORepresentationConst:sRegionLogExpandingParents";
		[TResourceKeyString]
		public const string sRegionLogExpandingSubregions = "Elrevia.Eco.Internal.BORepresentationConst:sRegionLogExpandingSubregions";
		/// <summary>
		/// The parse keys, from here to sParseUndefinedReference, keep their names exactly as
		/// spelled, sParseClasNameExpected included. The key string repeats the name, so respelling
		/// a constant would also change the key it stands for.
		/// </summary>
		[TResourceKeyString]
		public const string sParseErrorMessage = "Elrevia.Eco.Internal.BORepresentationConst:sParseErrorMessage";
		[TResourceKeyString]
		public const string sParseWrongToken = "Elrevia.Eco.Internal.BORepresentationConst:sParseWrongToken";
		[TResourceKeyString]
		public const string sParseClasNameExpected = "Elrevia.Eco.Internal.BORepresentationConst:sParseClasNameExpected";
		[TResourceKeyString]
		public const string sParseMemberNameExpected = "Elrevia.Eco.Internal.BORepresentationConst:sParseMemberNameExpected";
		[TResourceKeyString]
		public const string sParseRegionNameExpected = "Elrevia.Eco.Internal.BORepresentationConst:sParseRegionNameExpected";
		/// <summary>
		/// The constant carries no format arguments. The X and Y in its name are simply part of the
		/// key string as written.
		/// </summary>
		[TResourceKeyString]
		public const string sParseXNotaMemberOfY = "Elrevia.Eco.Internal.BORepresentationConst:sParseXNotaMemberOfY";
		[TResourceKeyString]
		public const string sParseMemberNotARole = "Elrevia.Eco.Internal.BORepresentationConst:sParseMemberNotARole";
		[TResourceKeyString]
		public const string sParseMultipleDefinitions = "Elrevia.Eco.Internal.BORepresentationConst:sParseMultipleDefinitions";
		[TResourceKeyString]
		public const string sParseUnknownClassName = "Elrevia.Eco.Internal.BORepresentationConst:sParseUnknownClassName";
		[TResourceKeyString]
		public const string sParseUndefinedReference = "Elrevia.Eco.Internal.BORepresentationConst:sParseUndefinedReference";
		[TResourceKeyString]
		public const string sLocatorInList = "Elrevia.Eco.Internal.BORepresentationConst:sLocatorInList";
		/// <summary>
		/// The link keys run from here to sCannotSetOrderNumOnUnassignedLink. Like the rest, each
		/// one is a plain key string, and the checks that raise these messages live in the code
		/// that loads them.
		/// </summary>
		[TResourceKeyString]
		public const string sMultiLinksNotModifiableInICache = "Elrevia.Eco.Internal.BORepresentationConst:sMultiLinksNotModifiableInICache";
		[TResourceKeyString]
		public const string sCannotSetLinkObjectReference = "Elrevia.Eco.Internal.BORepresentationConst:sCannotSetLinkObjectReference";
		[TResourceKeyString]
		public const string sCannotLinkLinkedSingleLink = "Elrevia.Eco.Internal.BORepresentationConst:sCannotLinkLinkedSingleLink";
		[TResourceKeyString]
		public const string sCannotLinkAssignedSingleLink = "Elrevia.Eco.Internal.BORepresentationConst:sCannotLinkAssignedSingleLink";
		[TResourceKeyString]
		public const string sCannotSetOrderNumOnUnassignedLink = "Elrevia.Eco.Internal.BORepresentationConst:sCannotSetOrderNumOnUnassignedLink";
		/// <summary>
		/// sNotImplemented closes the BoldModel group. sNotImplementedYet further down is a
		/// different key with a different value, so the two are not interchangeable wherever a
		/// lookup depends on the exact string.
		/// </summary>
		[TResourceKeyString]
		public const string sNotImplemented = "Elrevia.Eco.Internal.BORepresentationConst:sNotImplemented";

		//  { BoldElements }
		[TResourceKeyString]
		public const string sAllowObjectDestructionMatchingCallMissing = "Elrevia.Eco.Internal.BORepresentationConst:sAllowObjectDestructionMatchingCallMissing";
		/// <summary>
		/// Keys from here to the end sit under the BoldElements marker and follow the same pattern:
		/// the class name, a colon, then the constant's name.
		/// </summary>
		[TResourceKeyString]
		public const string sObjectNotDestroyable = "Elrevia.Eco.Internal.BORepresentationConst:sObjectNotDestroyable";
		[TResourceKeyString]
		public const string sCantInstansiateAbstract = "Elrevia.Eco.Internal.BORepresentationConst:sCantInstansiateAbstract";
		[TResourceKeyString]
		public const string sCannotDestroyDirectly = "Elrevia.Eco.Internal.BORepresentationConst:sCannotDestroyDirectly";
		[TResourceKeyString]
		public const string sObjectIsDirty = "Elrevia.Eco.Internal.BORepresentationConst:sObjectIsDirty";
		[TResourceKeyString]
		public const string sNoMemberWithName = "Elrevia.Eco.Internal.BORepresentationConst:sNoMemberWithName";
		[TResourceKeyString]
		public const string sCannotMakePersistent = "Elrevia.Eco.Internal.BORepresentationConst:sCannotMakePersistent";
		[TResourceKeyString]
		public const string sCannotMakeLinkPersistent = "Elrevia.Eco.Internal.BORepresentationConst:sCannotMakeLinkPersistent";
		[TResourceKeyString]
		public const string sErrorString = "Elrevia.Eco.Internal.BORepresentationConst:sErrorString";
		[TResourceKeyString]
		public const string sObjectIDIsInternal = "Elrevia.Eco.Internal.BORepresentationConst:sObjectIDIsInternal";
		[TResourceKeyString]
		public const string sUnknownTypeOfLink = "Elrevia.Eco.Internal.BORepresentationConst:sUnknownTypeOfLink";
		[TResourceKeyString]
		public const string sObjectNotAssigned = "Elrevia.Eco.Internal.BORepresentationConst:sObjectNotAssigned";
		[TResourceKeyString]
		public const string sElementNotObject = "Elrevia.Eco.Internal.BORepresentationConst:sElementNotObject";
		/// <summary>
		/// FrontsidePolicy.CreateWithContent loads the text for this key and throws it when a type
		/// has no public constructor that takes a single IContent.
		/// </summary>
		[TResourceKeyString]
		public const string sNoSuitableConstructorFound = "Elrevia.Eco.Internal.BORepresentationConst:sNoSuitableConstructorFound";
		[TResourceKeyString]
		public const string sElementIsReadOnly = "Elrevia.Eco.Internal.BORepresentationConst:sElementIsReadOnly";
		[TResourceKeyString]
		public const string sListIsReadOnly = "Elrevia.Eco.Internal.BORepresentationConst:sListIsReadOnly";
		[TResourceKeyString]
		public const string sPreDeleteFailed = "Elrevia.Eco.Internal.BORepresentationConst:sPreDeleteFailed";
		[TResourceKeyString]
		public const string sParameterNotReferingAnEcoObject = "Elrevia.Eco.Internal.BORepresentationConst:sParameterNotReferingAnEcoObject";
		[TResourceKeyString]
		public const string sCannotDeleteDeletedObject = "Elrevia.Eco.Internal.BORepresentationConst:sCannotDeleteDeletedObject";
		[TResourceKeyString]
		public const string sCannotDeleteObject = "Elrevia.Eco.Internal.BORepresentationConst:sCannotDeleteObject";
		[TResourceKeyString]
		public const string sCannotSetAssociationEndDirectly = "Elrevia.Eco.Internal.BORepresentationConst:sCannotSetAssociationEndDirectly";
		[TResourceKeyString]
		public const string sCannotSetOrderNo_NotAReference = "Elrevia.Eco.Internal.BORepresentationConst:sCannotSetOrderNo_NotAReference";
		[TResourceKeyString]
		public const string sInternalIDFromOtherEcoSpace = "Elrevia.Eco.Internal.BORepresentationConst:sInternalIDFromOtherEcoSpace";
		[TResourceKeyString]
		public const string sEcoSpaceIsNotActive = "Elrevia.Eco.Internal.BORepresentationConst:sEcoSpaceIsNotActive";
		[TResourceKeyString]
		public const string sNotImplementedYet = "Elrevia.Eco.Internal.BORepresentationConst:sNotImplementedYet";
		[TResourceKeyString]
		public const string sListOfLinkObjectsIsReadOnly = "Elrevia.Eco.Internal.BORepresentationConst:sListOfLinkObjectsIsReadOnly";
		[TResourceKeyString]
		public const string sEndOfLinkObjectIsReadOnly = "Elrevia.Eco.Internal.BORepresentationConst:sEndOfLinkObjectIsReadOnly";
		[TResourceKeyString]
		public const string sMemberIsDerived = "Elrevia.Eco.Internal.BORepresentationConst:sMemberIsDerived";
		[TResourceKeyString]
		public const string sDerivedAssociationIsReadOnly = "Elrevia.Eco.Internal.BORepresentationConst:sDerivedAssociationIsReadOnly";
		[TResourceKeyString]
		public const string sEnumeratorIsPositionedBeforeFirstElement = "Elrevia.Eco.Internal.BORepresentationConst:sEnumeratorIsPositionedBeforeFirstElement";
		[TResourceKeyString]
		public const string sEnumeratorIsPositionedAfterLastElement = "Elrevia.Eco.Internal.BORepresentationConst:sEnumeratorIsPositionedAfterLastElement";
		[TResourceKeyString]
		public const string sClassIsNotInModel = "Elrevia.Eco.Internal.BORepresentationConst:sClassIsNotInModel";
		[TResourceKeyString]
		public const string sStringTooLong = "Elrevia.Eco.Internal.BORepresentationConst:sStringTooLong";
		/// <summary>
		/// sIncompatibleTypesInSetAsObject is the last key. A new key added here needs its own name
		/// after the colon so that it does not collide with an existing one.
		/// </summary>
		[TResourceKeyString]
		public const string sIncompatibleTypesInSetAsObject = "Elrevia.Eco.Internal.BORepresentationConst:sIncompatibleTypesInSetAsObject";

		// Static initializer shim
		static BORepresentationConst()
		{
			// This forces the Delphi System unit's type initializer to run before
			// InitRepresentationConst. RunClassConstructor runs a type initializer at most once,
			// so the same call made later from other classes does nothing more.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			// InitRepresentationConst has an empty body. Because it is a public static method,
			// calling it from outside first triggers this static constructor and has no other
			// effect.
			InitRepresentationConst();
		}
		/// <summary>
		/// Static initializer
		/// </summary>
		public static void InitRepresentationConst()
		{
		}
	}

}
