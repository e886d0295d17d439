using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco.Cache;
using ExistenceState = Elrevia.Eco.Cache.ExistenceState;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Internal.CoreGate;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Options for creating an object in the cache; callers pass the default, no option set.
	/// </summary>
	[Flags]
	public enum CreationFlags
	{
		None = 0
	}

	/// <summary>
	/// The object of the cache. It holds one slot per structural feature of its class (the boxed
	/// attribute value, a locator, a TBoldSingleLinkContents or a locator list, as the member's
	/// controller puts there), one flag byte per member and the object flags of TBoldFlaggedObject:
	/// persistence state in bits 24-25, existence state in bits 26-27 and the bef* bits below.
	/// Slots and member flags are addressed by IndexInAllStructuralFeatures, the same index the
	/// class cache policy uses for its controllers.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSystem")]
	public class TBoldObject : TBoldFlaggedObject
	{
		private ClassCachePolicy classCachePolicy;
		private IDefaultCacheLocatorInternal locator;
		/// <summary>
		/// One slot per member; when the object stores a timestamp one more slot follows, holding a
		/// TBoldTimeStampHolder.
		/// </summary>
		private object[] memberValues;
		/// <summary>
		/// Per member: persistence state in the two low bits (BoldMemberPersistenceStateMask) and
		/// the bmfMayBeOutOfOrder bit.
		/// </summary>
		private byte[] memberFlags;

		/// <summary>
		/// Creates an object of the policy's class. A new object gets a fresh locator from the
		/// policy's system; its persistent members start Modified, so a save writes all of them, and
		/// the others Transient. The caller then makes it existent and new through the cache.
		/// </summary>
		public TBoldObject(ClassCachePolicy ClassCachePolicy, bool IsNew, CreationFlags Flags)
			: this(ClassCachePolicy, IsNew ? TLocatorHelper.CreateWithClassId(ClassCachePolicy.Owner, ClassCachePolicy.UmlClass.EcoClass.InternalIndex) : null, IsNew)
		{
		}

		/// <summary>
		/// Shared by both creation paths: stores the object in the locator, so the locator finds it
		/// again, and sets up the member slots.
		/// </summary>
		private TBoldObject(ClassCachePolicy ClassCachePolicy, IDefaultCacheLocatorInternal Locator, bool IsNew)
		{
			classCachePolicy = ClassCachePolicy;
			locator = Locator;
			locator.Object_ = this;
			IStructuralFeatureCollection features = ClassCachePolicy.UmlClass.EcoClass.AllStructuralFeatures;
			memberValues = new object[features.Count];
			memberFlags = new byte[features.Count];
			bool persistentClass = ClassCachePolicy.UmlClass.EcoClass.Persistent;
			SetElementFlag(BoldSystem.befPersistent, persistentClass);
			// Object state starts as NotCreated; a class that is not persistent is Transient, any
			// other object Current until the cache sets its state.
			SetInternalState(BoldSystem.BoldExistenceStateMask, BoldSystem.BoldESShift, (uint)ExistenceState.NotCreated);
			SetInternalState(BoldSystem.BoldPersistenceStateMask, BoldSystem.BoldPSShift, (uint)(persistentClass ? PersistenceState.Current : PersistenceState.Transient));
			for (int i = 0; i < features.Count; i++)
			{
				PersistenceState state;
				// A derived member has no value in the cache (no controller), so it never counts as loaded.
				if (features[i].EcoStructuralFeature.IsDerived)
					state = PersistenceState.Invalid;
				else if (!persistentClass || !features[i].EcoStructuralFeature.Persistent)
					state = PersistenceState.Transient;
				else if (IsNew)
					state = PersistenceState.Modified;
				else
					state = PersistenceState.Invalid;
				memberFlags[i] = (byte)state;
				// A new object's attributes start at their modelled initial value (the type's default).
				if (IsNew && features[i] is IAttribute && !features[i].EcoStructuralFeature.IsDerived)
					memberValues[i] = ((IAttribute)features[i]).EcoAttribute.InitialValueAsObject;
			}
		}

		/// <summary>
		/// Rebuilds the object of a known locator that has no object loaded: a hollow object whose
		/// persistent members are Invalid, so they are fetched on first use.
		/// </summary>
		public static TBoldObject ReCreateByTypeInfo(ClassCachePolicy ClassCachePolicy, IDefaultCacheLocatorInternal Locator)
		{
			return new TBoldObject(ClassCachePolicy, Locator, false);
		}

		[System.ComponentModel.Browsable(false)]
		public IDefaultCacheLocatorInternal BoldObjectLocator { get { return locator; } }

		/// <summary>
		/// The object's class in the type system (a TBoldClassTypeInfo), as its cache policy holds it.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public IClass BoldClassTypeInfo { get { return classCachePolicy.UmlClass; } }

		[System.ComponentModel.Browsable(false)]
		public int BoldMemberCount { get { return memberFlags.Length; } }

		private TBoldSystem BoldSystem_ { get { return classCachePolicy.Owner; } }

		private static int MemberIndex(IStructuralFeature Feature)
		{
			return Feature.EcoStructuralFeature.IndexInAllStructuralFeatures;
		}

		/// <summary>
		/// The member's raw slot. Reading and writing has no side effects; the member controllers
		/// record old values and report changes themselves.
		/// </summary>
		public object this[IStructuralFeature Feature]
		{
			get { return memberValues[MemberIndex(Feature)]; }
			set { memberValues[MemberIndex(Feature)] = value; }
		}

		/// <summary>
		/// The controller the class cache policy made for the member; null for a derived member.
		/// </summary>
		public MemberCacheController GetControllerForMember(IStructuralFeature Feature)
		{
			return classCachePolicy.Members[MemberIndex(Feature)];
		}

		public PersistenceState GetMemberPersistenceState(IStructuralFeature Feature)
		{
			return (PersistenceState)(memberFlags[MemberIndex(Feature)] & BoldSystem.BoldMemberPersistenceStateMask);
		}

		/// <summary>
		/// The old-value handler sees the change first, while the member still has its old state.
		/// A member becoming Modified puts the object on the dirty list; a member leaving Modified
		/// asks the dirty list to check the object again.
		/// </summary>
		public void SetMemberPersistenceState(IStructuralFeature Feature, PersistenceState Value)
		{
			PersistenceState oldState = GetMemberPersistenceState(Feature);
			if (oldState == Value)
				return;
			classCachePolicy.OldValueHandler.MemberPersistenceStatePreChange(this, Feature, Value);
			int index = MemberIndex(Feature);
			memberFlags[index] = (byte)((memberFlags[index] & ~BoldSystem.BoldMemberPersistenceStateMask) | (int)Value);
			if (Value == PersistenceState.Modified)
			{
				SetElementFlag(BoldSystem.befMemberModified, true);
				SetElementFlag(BoldSystem.befMemberModifiedKnown, true);
				BoldSystem_.MarkObjectDirty(this);
			}
			else if (oldState == PersistenceState.Modified)
			{
				// Another member may still be modified; the next BoldDirty looks again.
				SetElementFlag(BoldSystem.befMemberModifiedKnown, false);
				MarkPossiblyCleaner();
			}
		}

		public bool GetMemberMayBeOutOfOrder(IAssociationEnd AssociationEnd)
		{
			return (memberFlags[MemberIndex(AssociationEnd)] & BoldSystem.bmfMayBeOutOfOrder) != 0;
		}

		public void SetMemberMayBeOutOfOrder(IAssociationEnd AssociationEnd, bool Value)
		{
			int index = MemberIndex(AssociationEnd);
			if (Value)
				memberFlags[index] |= BoldSystem.bmfMayBeOutOfOrder;
			else
				memberFlags[index] = (byte)(memberFlags[index] & ~BoldSystem.bmfMayBeOutOfOrder);
		}

		public bool GetMemberDirty(IStructuralFeature Feature)
		{
			return GetMemberPersistenceState(Feature) == PersistenceState.Modified;
		}

		/// <summary>
		/// The member in the form old values and the persistence layer use (for a link a
		/// SingleAssociationEnd rather than the locator), as the member's controller gives it.
		/// </summary>
		public object GetMemberBoxedContent(IStructuralFeature Feature)
		{
			return GetControllerForMember(Feature).GetBoxedContent(this);
		}

		private ObjectContents OldContents
		{
			get { return classCachePolicy.OldValueHandler.OldValues.GetObjectContents(TLocatorHelper.GetBoldObjectId(locator)); }
		}

		/// <summary>
		/// True when the old-value handler has recorded an original value for the member.
		/// </summary>
		public bool GetMemberHasOldValue(IStructuralFeature Feature)
		{
			ObjectContents contents = OldContents;
			return contents != null && contents.IsMemberAssigned(MemberIndex(Feature));
		}

		/// <summary>
		/// The original value recorded for the member; callers check GetMemberHasOldValue first.
		/// </summary>
		public object GetMemberOldBoxedValue(IStructuralFeature Feature)
		{
			return OldContents.GetMember(MemberIndex(Feature));
		}

		/// <summary>
		/// Reports a changed member to the cache's value-changed listener. Silent changes are not
		/// reported.
		/// </summary>
		public void MemberChanged(IStructuralFeature Feature, bool Silent)
		{
			if (!Silent)
			{
				ValueChangedDelegate handler = BoldSystem_.GetValueChangedHandler();
				if (handler != null)
					handler((Locator)(object)locator, Feature);
			}
		}

		/// <summary>
		/// Loads a member that is not loaded yet through the system's persistence handler.
		/// </summary>
		public void EnsurememberContentsCurrent(IStructuralFeature Feature)
		{
			if (GetMemberPersistenceState(Feature) == PersistenceState.Invalid)
				BoldSystem_.SystemPersistenceHandler.Fetch((Locator)(object)locator, Feature);
		}

		/// <summary>
		/// Ends a fetch of the given members (all members when none are given): multi links that
		/// the fetch filled out of order are sorted again.
		/// </summary>
		public void EndFetchMembers(int[] Members)
		{
			IStructuralFeatureCollection features = classCachePolicy.UmlClass.EcoClass.AllStructuralFeatures;
			bool all = Members == null || Members.Length == 0;
			int count = all ? features.Count : Members.Length;
			for (int i = 0; i < count; i++)
			{
				int index = all ? i : Members[i];
				TBoldMultiLinkController controller = classCachePolicy.Members[index] as TBoldMultiLinkController;
				if (controller != null)
					controller.EnsureOrder(this);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public PersistenceState BoldPersistenceState
		{
			get { return (PersistenceState)GetInternalState(BoldSystem.BoldPersistenceStateMask, BoldSystem.BoldPSShift); }
		}

		/// <summary>
		/// A Modified object (new, or deleted and not yet saved) goes on the dirty list; leaving
		/// Modified asks the dirty list to check the object again.
		/// </summary>
		public void SetBoldPersistenceState(PersistenceState Value)
		{
			PersistenceState oldState = BoldPersistenceState;
			if (oldState == Value)
				return;
			SetInternalState(BoldSystem.BoldPersistenceStateMask, BoldSystem.BoldPSShift, (uint)Value);
			if (Value == PersistenceState.Modified)
				BoldSystem_.MarkObjectDirty(this);
			else if (oldState == PersistenceState.Modified)
				MarkPossiblyCleaner();
		}

		[System.ComponentModel.Browsable(false)]
		public ExistenceState BoldExistenceState
		{
			get { return (ExistenceState)GetInternalState(BoldSystem.BoldExistenceStateMask, BoldSystem.BoldESShift); }
		}

		/// <summary>
		/// Sets the existence state, tells the system's extents of an object coming into or going
		/// out of existence, and reports a change to the cache's existence listener.
		/// </summary>
		public void a(ExistenceState Value)
		{
			if (BoldExistenceState == Value)
				return;
			SetInternalState(BoldSystem.BoldExistenceStateMask, BoldSystem.BoldESShift, (uint)Value);
			if (Value == ExistenceState.Existing)
				BoldSystem_.ExtentHandler.ObjectCreated(BoldSystem_.ObjectRepresentationProvider.IObjectForLocator((Locator)(object)locator));
			else if (Value == ExistenceState.Deleted)
				BoldSystem_.ExtentHandler.ObjectDeleted(BoldSystem_.ObjectRepresentationProvider.IObjectForLocator((Locator)(object)locator));
			ExistenceChangedDelegate handler = BoldSystem_.GetExistenceChangedHandler();
			if (handler != null)
				handler((Locator)(object)locator);
		}

		/// <summary>
		/// -1 while the object has no timestamp.
		/// </summary>
		public int GetTimeStamp()
		{
			if (!GetElementFlag(BoldSystem.befStoresTimeStamp))
				return -1;
			return ((TBoldTimeStampHolder)memberValues[memberValues.Length - 1]).TimeStamp;
		}

		/// <summary>
		/// Sets the timestamp; the first one adds the holder slot after the members.
		/// </summary>
		public void a(int Value)
		{
			if (!GetElementFlag(BoldSystem.befStoresTimeStamp))
			{
				Array.Resize(ref memberValues, memberValues.Length + 1);
				memberValues[memberValues.Length - 1] = new TBoldTimeStampHolder();
				SetElementFlag(BoldSystem.befStoresTimeStamp, true);
			}
			((TBoldTimeStampHolder)memberValues[memberValues.Length - 1]).TimeStamp = Value;
		}

		[System.ComponentModel.Browsable(false)]
		public bool BoldPersistent { get { return GetElementFlag(BoldSystem.befPersistent); } }

		/// <summary>
		/// Created in the cache and not yet saved.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool BoldObjectIsNew
		{
			get { return BoldExistenceState == ExistenceState.Existing && BoldPersistenceState == PersistenceState.Modified; }
		}

		/// <summary>
		/// Deleted in the cache and the deletion not yet saved.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool BoldObjectIsDeleted
		{
			get { return BoldExistenceState == ExistenceState.Deleted && BoldPersistenceState == PersistenceState.Modified; }
		}

		/// <summary>
		/// A persistent object with unsaved changes: its existence is Modified, or it is not deleted
		/// and a member is Modified (a deleted object whose deletion needs no saving has nothing
		/// left to write). The member scan is kept in befMemberModified until a member leaves
		/// Modified.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool BoldDirty
		{
			get { return BoldPersistent && (BoldPersistenceState == PersistenceState.Modified || (BoldExistenceState != ExistenceState.Deleted && MemberModified)); }
		}

		private bool MemberModified
		{
			get
			{
				if (!GetElementFlag(BoldSystem.befMemberModifiedKnown))
				{
					bool modified = false;
					for (int i = 0; i < memberFlags.Length && !modified; i++)
						modified = (memberFlags[i] & BoldSystem.BoldMemberPersistenceStateMask) == (int)PersistenceState.Modified;
					SetElementFlag(BoldSystem.befMemberModified, modified);
					SetElementFlag(BoldSystem.befMemberModifiedKnown, true);
				}
				return GetElementFlag(BoldSystem.befMemberModified);
			}
		}

		/// <summary>
		/// True while the object is on the system's dirty list.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool IsDirty { get { return GetElementFlag(BoldSystem.befInDirtyList); } }

		/// <summary>
		/// Called by the system when it puts the object on the dirty list (true) or takes it off
		/// (false).
		/// </summary>
		public void ReceiveChanged(bool Dirty)
		{
			SetElementFlag(BoldSystem.befInDirtyList, Dirty);
		}

		private void MarkPossiblyCleaner()
		{
			if (IsDirty)
				BoldSystem_.MarkObjectPossiblyCleaner(BoldSystem_.ObjectRepresentationProvider.IObjectForLocator((Locator)(object)locator));
		}

		public class BoldObjectFactory : BoldFlaggedObjectFactory {}

		/// <summary>
		/// Forces the BoldSystem unit's class constructor to run before this type is used.
		/// </summary>
		static TBoldObject()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSystem).TypeHandle);
		}
	}
}
