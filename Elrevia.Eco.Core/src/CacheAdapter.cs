/*
 * Adapts a TBoldSystem to the ICache interface. For each locator-based call, the Locator is cast
 * to IDefaultCacheLocatorInternal and TLocatorHelper supplies the TBoldObject behind it. The call
 * then works on that object directly, or on the member cache controller chosen by index from the
 * class cache policy. Id lookups and id changes go through the system's locator list, and event
 * subscriptions are handed straight to the system. The wrapped system, fixed by the constructor,
 * is the only state. The same member index selects both an entry of the class's
 * AllStructuralFeatures and an entry of the policy's Members, so those two lists must stay in the
 * same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Delphi.Old;
using Elrevia.Delphi.Units;
using Elrevia.Eco;
using Elrevia.Eco.Cache;
using ExistenceState = Elrevia.Eco.Cache.ExistenceState;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Internal.CoreGate;
using Elrevia.Eco.Internal;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.Ocl;
using Elrevia.Eco.UmlRt;
namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// a bridge between the ICache interface and TBoldSystem
	/// </summary>
	internal sealed partial class CacheAdapter : ICache
	{
		// Interface members over the get_/set_ methods of this class.
		event ValueChangedDelegate ICache.ValueChanged { add => add_ValueChanged(value); remove => remove_ValueChanged(value); }
		event ExistenceChangedDelegate ICache.ExistenceChanged { add => add_ExistenceChanged(value); remove => remove_ExistenceChanged(value); }
		event CanDestroyDelegate ICache.CanDestroy { add => add_CanDestroy(value); remove => remove_CanDestroy(value); }
		/// <summary>
		/// Returns a new array holding the system's locators, so the caller can change that array
		/// without affecting the system. A negative Count is clamped to length 0; for example,
		/// three locators give an array of length 3 filled by CopyTo.
		/// </summary>
		public Locator[] GetAllLocators()
		{
			var locators = ProxedSystem.Locators.GetLocators();
			Locator[] result = new Locator[locators.Count < 0 ? 0 : locators.Count];
			locators.CopyTo(result, 0);
			return result;
		}
		
		public void ApplyTranslationList(IdTranslationList IdTranslationList)
		{
			// Walks the old ids in the translation list. An id without an
			// IDefaultCacheLocatorInternal locator in the system is skipped, so ids that are
			// unknown here do no harm.
			IEnumerator translationsEnumerator = IdTranslationList.OldIds.GetEnumerator();
			while (translationsEnumerator.MoveNext())
			{
				ObjectId objectId = translationsEnumerator.Current as ObjectId;
				IDefaultCacheLocatorInternal ersatzLocator = ProxedSystem.Locators[objectId] as IDefaultCacheLocatorInternal;
				// Passes false as the last UpdateID argument, whereas SetObjectId passes true.
				if (ersatzLocator != null) ProxedSystem.Locators.UpdateID(ersatzLocator, IdTranslationList.TranslateToNewId(objectId), false);
			}
			// Old values are translated after the locators. Once the call returns, both the live
			// objects and their stored old values refer to the new ids.
			ProxedSystem.OldValueHandler.OldValues.ApplyTranslationList(IdTranslationList);
		}

		public void SetObjectId(Locator locator, ObjectId newId)
		{
			// The as cast gives null when the locator is not an IDefaultCacheLocatorInternal, and
			// that null is what reaches UpdateID.
			ProxedSystem.Locators.UpdateID(locator as IDefaultCacheLocatorInternal, newId, true);
		}

		public UmlRt.IClass GetUmlClass(Locator locator)
		{
			// Returns the exact class of the object behind the locator, found through
			// TLocatorHelper.
			return TLocatorHelper.GetExactBoldType(locator as IDefaultCacheLocatorInternal);
		}

		public void SetExistenceState(Locator locator, ExistenceState value)
		{
			TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(locator as IDefaultCacheLocatorInternal).a(value);
		}

		public ExistenceState GetExistenceState(Locator locator)
		{
			// Reads BoldExistenceState from the object that TLocatorHelper resolves from the
			// locator.
			return TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(locator as IDefaultCacheLocatorInternal).BoldExistenceState;
		}

		public void SetPersistenceState(Locator locator, PersistenceState value)
		{
			// Writes the state through SetBoldPersistenceState, not by assigning the property that
			// GetPersistenceState reads.
			TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(locator as IDefaultCacheLocatorInternal).SetBoldPersistenceState(value);
		}

		public PersistenceState GetPersistenceState(Locator locator)
		{
			return TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(locator as IDefaultCacheLocatorInternal).BoldPersistenceState;
		}

		/// <summary>
		/// Destruction is handed to the system's DestroyObjectIfAllowed, and nothing is returned to
		/// tell the caller what happened.
		/// </summary>
		public void DestroyObject(Locator locator)
		{
			ProxedSystem.DestroyObjectIfAllowed(TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(locator as IDefaultCacheLocatorInternal));
		}

		/// <summary>
		/// The write goes through the member's cache controller, not the object itself, so the
		/// controller selected by memberIndex decides how the value is stored. Note the argument
		/// order of SetCurrentValue_cache: object first, then value.
		/// </summary>
		public void SetCurrentValue(Locator locator, int memberIndex, object value)
		{
			IDefaultCacheLocatorInternal ersatzLocator = locator as IDefaultCacheLocatorInternal;
			TBoldObject bo = TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(ersatzLocator);
			GetCacheControllerForMember(ersatzLocator, memberIndex).SetCurrentValue_cache(bo, value);
		}

		public object GetCurrentValue(Locator locator, int memberIndex)
		{
			IDefaultCacheLocatorInternal ersatzLocator = locator as IDefaultCacheLocatorInternal;
			TBoldObject bo = TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(ersatzLocator);
			return GetCacheControllerForMember(ersatzLocator, memberIndex).GetCurrentValue_cache(bo);
		}

		public PersistenceState GetMemberPersistenceState(Locator locator, int memberIndex)
		{
			IDefaultCacheLocatorInternal ersatzLocator = locator as IDefaultCacheLocatorInternal;
			TBoldObject bo = TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(ersatzLocator);
			// The feature is found by memberIndex in the object's own class list, and the object
			// answers for that feature.
			return bo.GetMemberPersistenceState(bo.BoldClassTypeInfo.EcoClass.AllStructuralFeatures[memberIndex]);
		}

		public void SetMemberPersistenceState(Locator locator, int memberIndex, PersistenceState value)
		{
			IDefaultCacheLocatorInternal ersatzLocator = locator as IDefaultCacheLocatorInternal;
			TBoldObject bo = TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(ersatzLocator);
			bo.SetMemberPersistenceState(bo.BoldClassTypeInfo.EcoClass.AllStructuralFeatures[memberIndex], value);
		}

		public Locator CreateNewObject(UmlRt.IClass class_)
		{
			// The new object takes the cache policy stored under the class's InternalIndex. Its
			// locator is returned through an as cast, so the result is null if that locator is not
			// a Locator.
			TBoldObject bo = new TBoldObject(ProxedSystem.ClassCachePolicies[class_.EcoClass.InternalIndex], true, default(CreationFlags));
			return bo.BoldObjectLocator as Locator;
		}

		/// <summary>
		/// Only a single-valued association end accepts an order number. For any attribute, and for
		/// any multi-valued end, InvalidOperationException is thrown before the controller is
		/// touched; for example, a single end passes and a many end throws. This method writes
		/// through SetOrderNo_fcache.
		/// </summary>
		public void SetCurrentOrderNo(Locator locator, int memberIndex, int orderNo)
		{
			IDefaultCacheLocatorInternal ersatzLocator = locator as IDefaultCacheLocatorInternal;
			TBoldObject ersatzBold = TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(ersatzLocator);
			UmlRt.IStructuralFeature feature = ersatzBold.BoldClassTypeInfo.EcoClass.AllStructuralFeatures[memberIndex];
			if(feature.FeatureType != UmlRt.FeatureType.AssociationEnd || !feature.Multiplicity.IsSingle)
				throw new InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sCannotSetOrderNo_NotAReference"));
			(GetCacheControllerForMember(ersatzLocator, memberIndex) as TBoldAbstractObjectReferenceController).SetOrderNo_fcache(orderNo, ersatzBold);
		}

		/// <summary>
		/// Same check as SetCurrentOrderNo, but the value is written through SetOrderNo_cache
		/// instead of SetOrderNo_fcache.
		/// </summary>
		public void SetCurrentAndFetchedOrderNo(Locator locator, int memberIndex, int orderNo)
		{
			IDefaultCacheLocatorInternal ersatzLocator = locator as IDefaultCacheLocatorInternal;
			TBoldObject bo = TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(ersatzLocator);
			UmlRt.IStructuralFeature feature = bo.BoldClassTypeInfo.EcoClass.AllStructuralFeatures[memberIndex];
			if (feature.FeatureType != UmlRt.FeatureType.AssociationEnd || !feature.Multiplicity.IsSingle)
				throw new InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sCannotSetOrderNo_NotAReference"));
			(GetCacheControllerForMember(ersatzLocator, memberIndex) as TBoldAbstractObjectReferenceController).SetOrderNo_cache(orderNo, bo);
		}

		/// <summary>
		/// Accepts only a single-valued association end, like the setters, and reads the number
		/// back through GetOrderNo_fcache.
		/// </summary>
		public int GetCurrentOrderNo(Locator locator, int memberIndex)
		{
			IDefaultCacheLocatorInternal ersatzLocator = locator as IDefaultCacheLocatorInternal;
			TBoldObject ersatzBold = TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(ersatzLocator);
			UmlRt.IStructuralFeature feature = ersatzBold.BoldClassTypeInfo.EcoClass.AllStructuralFeatures[memberIndex];
			if (feature.FeatureType != UmlRt.FeatureType.AssociationEnd || !feature.Multiplicity.IsSingle)
				throw new InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sCannotSetOrderNo_NotAReference"));
			return (GetCacheControllerForMember(ersatzLocator, memberIndex) as TBoldAbstractObjectReferenceController).GetOrderNo_fcache(ersatzBold);
		}

		/// <summary>
		/// Handlers are registered on the wrapped system; the adapter keeps no list of subscribers.
		/// </summary>
		public void add_ValueChanged(ValueChangedDelegate value)
		{
			ProxedSystem.AddValueChangedHandler(value);
		}

		public void remove_ValueChanged(ValueChangedDelegate value)
		{
			ProxedSystem.RemoveValueChangedHandler(value);
		}

		public void add_ExistenceChanged(ExistenceChangedDelegate value)
		{
			ProxedSystem.AddExistenceChangedHandler(value);
		}

		public void remove_ExistenceChanged(ExistenceChangedDelegate value)
		{
			ProxedSystem.RemoveExistenceChangedHandler(value);
		}

		public void add_CanDestroy(CanDestroyDelegate value)
		{
			ProxedSystem.AddCanDestroyHandler(value);
		}

		public void remove_CanDestroy(CanDestroyDelegate value)
		{
			ProxedSystem.RemoveCanDestroyHandler(value);
		}

		/// <summary>
		/// Uses the system's own indexer, whereas GetLocatorById looks only in the locator list.
		/// </summary>
		public Locator GetEnsuredLocatorById(ObjectId objectId)
		{
			return ProxedSystem[objectId] as Locator;
		}

		public Locator GetLocatorById(ObjectId objectId)
		{
			return ProxedSystem.Locators[objectId] as Locator;
		}

		public ObjectId GetIdByLocator(Locator locator)
		{
			// Resolves the id through TLocatorHelper and does not use the wrapped system.
			return TLocatorHelper.GetBoldObjectId(locator as IDefaultCacheLocatorInternal);
		}

		public bool IsPersistent(Locator locator)
		{
			return TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(locator as IDefaultCacheLocatorInternal).BoldPersistent;
		}

		public bool Contains(Locator locator)
		{
			// The type test runs first, so a Locator from elsewhere returns false instead of
			// passing null to Contains.
			return locator is IDefaultCacheLocatorInternal && ProxedSystem.Locators.Contains(locator as IDefaultCacheLocatorInternal);
		}

		public int GetTimestamp(Locator locator)
		{
			// Reads the stamp through the object's GetTimeStamp.
			return TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(locator as IDefaultCacheLocatorInternal).GetTimeStamp();
		}

		public void SetTimestamp(Locator locator, int value)
		{
			IDefaultCacheLocatorInternal ersatzLocator = locator as IDefaultCacheLocatorInternal;
			TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(ersatzLocator).a(value);
		}

		/// <summary>
		/// Unlike SetCurrentValue_cache, the controller's SetCurrentAndFetchedValue takes the value
		/// before the object.
		/// </summary>
		public void SetCurrentAndFetchedValue(Locator locator, int index, object value)
		{
			IDefaultCacheLocatorInternal ersatzLocator = locator as IDefaultCacheLocatorInternal;
			TBoldObject bo = TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(ersatzLocator);
			GetCacheControllerForMember(ersatzLocator, index).SetCurrentAndFetchedValue(value, bo);
		}

		public object GetFetchedValue(Locator locator, int index)
		{
			IDefaultCacheLocatorInternal ersatzLocator = locator as IDefaultCacheLocatorInternal;
			TBoldObject bo = TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(ersatzLocator);
			IStructuralFeature strucFeature = bo.BoldClassTypeInfo.EcoClass.AllStructuralFeatures[index];
			object fetchedValue;
			// The controller's stored fetched value is read only when the member has an old value.
			// Otherwise the current value is returned as the fetched one, so the two reads agree
			// for a member without an old value.
			if (bo.GetMemberHasOldValue(strucFeature))
				fetchedValue = GetCacheControllerForMember(ersatzLocator, index).GetFetchedValue(bo);
			else
				fetchedValue = GetCurrentValue(locator, index);
			return fetchedValue;
		}

		public void SetFetchedValue(Locator locator, int index, object value)
		{
			IDefaultCacheLocatorInternal ersatzLocator = locator as IDefaultCacheLocatorInternal;
			TBoldObject bo = TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(ersatzLocator);
			// Writes only the fetched value through the controller, with the object first and the
			// value second.
			GetCacheControllerForMember(ersatzLocator, index).SetFetchedValue(bo, value);
		}

		/// <summary>
		/// Looks up the locator's class cache policy and returns its member controller at
		/// memberIndex, which is the same index used for AllStructuralFeatures.
		/// </summary>
		public MemberCacheController GetCacheControllerForMember(IDefaultCacheLocatorInternal locator, int memberIndex)
		{
			return TLocatorHelper.GetClassCachePolicy(locator).Members[memberIndex];
		}

		protected TBoldSystem ProxedSystem { get { return proxedSystem; } }
		//private:
		private TBoldSystem proxedSystem;

		/// <summary>
		/// Stores the system as given. Many ICache members dereference it, so passing null leaves
		/// them unusable.
		/// </summary>
		public CacheAdapter(TBoldSystem ProxedSystem)
		{
			this.proxedSystem = ProxedSystem;
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}
		
		/// <summary>
		/// Class-reference type used as the Self parameter of the static runtime-type members
		/// below.
		/// </summary>
		public class CacheAdapterClassRef : ClassReference {}

		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethodAttribute(4)]
		public static string ClassName(CacheAdapter.CacheAdapterClassRef Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethodAttribute(4)]
		public static bool ClassNameIs(CacheAdapter.CacheAdapterClassRef Self, [In]string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethodAttribute(4)]
		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public static ClassReference ClassParent(CacheAdapter.CacheAdapterClassRef Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethodAttribute(4)]
		public static Type ClassInfo(CacheAdapter.CacheAdapterClassRef Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethodAttribute(4)]
		public static bool InheritsFrom(CacheAdapter.CacheAdapterClassRef Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethodAttribute(4)]
		public static MemberInfo MethodAddress(CacheAdapter.CacheAdapterClassRef Self, [In]string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethodAttribute(4)]
		public static string MethodName(CacheAdapter.CacheAdapterClassRef Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([In]string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		/// <summary>
		/// Runs the BoldSystem unit constructor before the adapter is used, so that unit's static
		/// state is initialised.
		/// </summary>
		static CacheAdapter()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Units.BoldSystem).TypeHandle);
		}

	}
}
