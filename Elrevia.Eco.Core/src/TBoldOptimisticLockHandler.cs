/*
 * Builds optimistic-locking preconditions for objects about to be saved and checks that a list of
 * objects covers every dirty object its lock regions reach. AddOptimisticLocks first writes old
 * member values or timestamps into the precondition's data block according to each class's locking
 * mode. Then, only when the system has a region factory, it gathers the regions touched by dirty
 * links and by modified objects or members, expands them, and locks every element of every region.
 * EnsureEnclosure runs the same collection and expansion for one object. All region sets are
 * TBoldRegionLookup instances, where a region is added only if its id string is not already
 * present.
 */
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Elrevia.Eco.Internal.CoreGate;
using Elrevia.Delphi;
using Elrevia.Eco.Cache;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldOptimisticLockingSupport")]
	public class TBoldOptimisticLockHandler : TBoldAbstractOptimisticLockHandler
	{
		/// <summary>
		/// Forces the static constructor of BoldOptimisticLockingSupport to run before this class
		/// is first used.
		/// </summary>
		static TBoldOptimisticLockHandler()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldOptimisticLockingSupport).TypeHandle);
		}

		public TBoldOptimisticLockHandler(TBoldSystem System)
			: base(System)
		{
		}

		[BrowsableAttribute(false)]
		public TBoldRegionFactory RegionFactory
		{
			get
			{
				return GetRegionFactory();
			}
		}

		public override void AddOptimisticLocks(IObjectList ObjectList, OptimisticLockingPrecondition PreCondition)
		{
			// Mode-based preconditions are always filled; the region-based locks below only add
			// entries to the same data block.
			FillLockPreconditions(ObjectList, PreCondition);
			if (BoldSystem.RegionFactory != null)
			{
				ExpandAndLock(ObjectList, PreCondition);
			}
		}

		/// <summary>
		/// ListIsEnclosure is only ever set to false here, so the caller must pass true for a
		/// useful answer. Nothing happens when there is no region factory.
		/// </summary>
		public override void EnsureEnclosure(TBoldObject Obj, IObjectList Enclosure, bool ValidateOnly, ref bool ListIsEnclosure)
		{
			TBoldRegionLookup OldDirtyRegions;
			TBoldRegionLookup AlreadyKnownRegions;
			TBoldRegionExpander Expander;
			if (RegionFactory != null)
			{
				OldDirtyRegions = new TBoldRegionLookup(BoldSystem.TypeSystem);
				Expander = new TBoldRegionExpander(BoldSystem.TypeSystem);
				AlreadyKnownRegions = new TBoldRegionLookup(BoldSystem.TypeSystem);
				CollectRegionsForObject(Obj, OldDirtyRegions);
				// One empty lookup is passed as both the already-expanded and the already-known
				// set, so found parents are filtered against a single shared set.
				Expander.ExpandParentRegions(OldDirtyRegions, AlreadyKnownRegions, AlreadyKnownRegions, BoldSystem);
				// Subregions are expanded from the newly found parent regions, not from the
				// object's own regions.
				Expander.ExpandSubregions(Expander.NewParentRegions, AlreadyKnownRegions, BoldSystem);
				// Only the expanded parent and subregion sets are validated; the regions collected
				// directly for Obj are not passed to ValidateRegions.
				ValidateRegions(Expander.NewParentRegions, Enclosure, ValidateOnly, ref ListIsEnclosure);
				ValidateRegions(Expander.NewSubRegions, Enclosure, ValidateOnly, ref ListIsEnclosure);
			}
		}

		/// <summary>
		/// A plain single end yields Id and an indirect single end yields Id2. Any other kind of
		/// end yields null, which ExpandOppositeEndRegions treats as nothing to do.
		/// </summary>
		internal DataRepresentation.ObjectId GetAssociationEndId(DataRepresentation.AssociationEnd associationEnd)
		{
			DataRepresentation.ObjectId id = null;
			if (associationEnd is SingleAssociationEnd) {
				id = ((SingleAssociationEnd)(associationEnd)).Id;
			}
			else if (associationEnd is IndirectSingleAssociationEnd) {
				id = ((IndirectSingleAssociationEnd)(associationEnd)).Id2;
			}
			return id;
		}

		/// <summary>
		/// Adds the regions of the member on the far side of a link, seen from the linked object.
		/// </summary>
		internal void ExpandOppositeEndRegions(DataRepresentation.ObjectId id, TBoldRegionLookup regions, IAssociationEnd associationEnd)
		{
			TBoldObject obj;
			IStructuralFeature oppositeFeature;
			if (id != null) {
				obj = TLocatorHelper.GetBoldObject(BoldSystem[id]);
				// If the id resolves to no object, no regions are added.
				if (obj != null) {
					// For inner-link ends, the persistence state is read from the member of the
					// opposite end's main association end rather than from the opposite end
					// itself.
					if (associationEnd.AssociationEndKind == AssociationEndKind.InnerLink) {
						oppositeFeature = obj.BoldClassTypeInfo.EcoClass.AllStructuralFeatures[((IEcoStructuralFeature)(associationEnd.OppositeEnd.EcoAssociationEnd.MainAssociationEnd.EcoAssociationEnd)).IndexInAllStructuralFeatures];
					}
					else {
						oppositeFeature = obj.BoldClassTypeInfo.EcoClass.AllStructuralFeatures[((IEcoStructuralFeature)(associationEnd.OppositeEnd.EcoAssociationEnd)).IndexInAllStructuralFeatures];
					}
					// Regions are added only when that opposite member is not Transient. They are
					// always taken for associationEnd.OppositeEnd, not for oppositeFeature.
					if (obj.GetMemberPersistenceState(oppositeFeature) != PersistenceState.Transient) {
						AddMemberRegions(obj, (IStructuralFeature)(associationEnd.OppositeEnd), regions);
					}
				}
			}
		}

		/// <summary>
		/// For each dirty single-valued association end, both the former target and the current
		/// target contribute the regions of their back-reference. For example, if A.b changes from
		/// X to Y, regions reached through X and through Y are both locked.
		/// </summary>
		internal void CollectDirtyLinkRegions(IObjectList objects, TBoldRegionLookup regions)
		{
			TBoldObject obj;
			IStructuralFeature member;
			DataRepresentation.ObjectId oldId;
			for (int objectIndex = 0; objectIndex < ((IObjectContainer)(objects)).Count; objectIndex++) {
				obj = TLocatorHelper.GetBoldObject((IDefaultCacheLocatorInternal)(BoldSystem.ObjectRepresentationProvider.LocatorForIObject(objects[objectIndex])));
				for (int memberIndex = 0; memberIndex < obj.BoldMemberCount; memberIndex++) {
					member = obj.BoldClassTypeInfo.EcoClass.AllStructuralFeatures[memberIndex];
					if (obj.GetMemberDirty(member) && member.FeatureType == FeatureType.AssociationEnd && member.Multiplicity.IsSingle) {
						if (obj.GetMemberHasOldValue(member)) {
							oldId = GetAssociationEndId((DataRepresentation.AssociationEnd)(obj.GetMemberOldBoxedValue(member)));
							ExpandOppositeEndRegions(oldId, regions, (IAssociationEnd)(member));
						}
						if (TBoldSingleLinkSupport.GetLocatorx(obj, (IAssociationEnd)(member)) != null) {
							ExpandOppositeEndRegions(TLocatorHelper.GetBoldObjectId(TBoldSingleLinkSupport.GetLocatorx(obj, (IAssociationEnd)(member))), regions, (IAssociationEnd)(member));
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes per-object expected database state into precondition.Datablock, in two passes per
		/// object.
		/// </summary>
		internal void FillLockPreconditions(IObjectList objects, OptimisticLockingPrecondition precondition)
		{
			TBoldObject obj;
			IStructuralFeature member;
			DataRepresentation.ObjectContents oppositeContents;
			DataRepresentation.ObjectContents contents;
			DataRepresentation.ObjectContents oldContents;
			object value;
			DataRepresentation.ObjectId id;
			OptimisticLockingMode mode;
			IAssociationEnd associationEnd;
			IDefaultCacheLocatorInternal linkedLocator;
			TBoldObject linkedObject;
			// Each object is resolved through its cache locator, and its class's locking mode
			// decides what is recorded.
			for (int objectIndex = 0; objectIndex < ((IObjectContainer)(objects)).Count; objectIndex++) {
				obj = TLocatorHelper.GetBoldObject((IDefaultCacheLocatorInternal)(BoldSystem.ObjectRepresentationProvider.LocatorForIObject(objects[objectIndex])));
				mode = obj.BoldClassTypeInfo.EcoClass.OptimisticLockingMode;
				contents = null;
				id = TLocatorHelper.GetBoldObjectId(obj.BoldObjectLocator);
				// May be null when no old values were kept for this object; the code then falls
				// back to current content.
				oldContents = OldValues.GetObjectContents(id);
				for (int memberIndex = 0; memberIndex < obj.BoldMemberCount; memberIndex++) {
					member = obj.BoldClassTypeInfo.EcoClass.AllStructuralFeatures[memberIndex];
					// First pass: each persistent, stored-in-object, dirty single link to an
					// object that is not new gets an entry for that target. The target then takes
					// part in the check even with no member values.
					if (member is IAssociationEnd) {
						associationEnd = (IAssociationEnd)(member);
						if (member.Multiplicity.IsSingle && member.EcoStructuralFeature.Persistent && member.EcoStructuralFeature.IsStoredInObject && obj.GetMemberDirty(member) && TBoldSingleLinkSupport.GetLocatorx(obj, associationEnd) != null && !TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(TBoldSingleLinkSupport.GetLocatorx(obj, associationEnd)).BoldObjectIsNew) {
							precondition.Datablock.GetEnsuredObjectContents(TLocatorHelper.GetBoldObjectId(TBoldSingleLinkSupport.GetLocatorx(obj, associationEnd)));
						}
					}
				}
				// New objects have no database row to compare against, so they get no
				// precondition. Both range checks rely on the declaration order of
				// OptimisticLockingMode.
				if (!obj.BoldObjectIsNew && (mode >= OptimisticLockingMode.ModifiedMembers && mode <= OptimisticLockingMode.TimeStamp)) {
					for (int memberIndex = 0; memberIndex < obj.BoldMemberCount; memberIndex++) {
						member = obj.BoldClassTypeInfo.EcoClass.AllStructuralFeatures[memberIndex];
						if (member.EcoStructuralFeature.CanHaveOldValue) {
							value = null;
							if (oldContents != null) {
								// Old values are taken in the lower mode range, or for members
								// flagged to lock only on delete, and only when oldContents has
								// that member assigned.
								if ((mode >= OptimisticLockingMode.ModifiedMembers && mode <= OptimisticLockingMode.AllMembers) || member.EcoStructuralFeature.EncouragesOptimisticLockingOnDeletedOnly) {
									if (oldContents.IsMemberAssigned(memberIndex)) {
										value = oldContents.GetMember(memberIndex);
									}
								}
							}
							// Falls back to the live value only for members whose state is
							// Current: for deleted objects in ModifiedMembers mode, in AllMembers
							// mode, or for delete-only members.
							if (value == null && obj.GetMemberPersistenceState(member) == PersistenceState.Current) {
								if (((mode == OptimisticLockingMode.ModifiedMembers && obj.BoldObjectIsDeleted) || ((mode == OptimisticLockingMode.AllMembers || member.EcoStructuralFeature.EncouragesOptimisticLockingOnDeletedOnly)))) {
									value = obj.GetMemberBoxedContent(member);
								}
							}
							// Delete-only members contribute nothing unless the object itself is
							// being deleted.
							if (value != null && member.EcoStructuralFeature.EncouragesOptimisticLockingOnDeletedOnly && !obj.BoldObjectIsDeleted) {
								value = null;
							}
							// An inner-link value is never written, but the object still gets an
							// entry in the data block.
							if (value != null && member.FeatureType == FeatureType.AssociationEnd && member.Multiplicity.IsSingle && ((IAssociationEnd)(member)).AssociationEndKind == AssociationEndKind.InnerLink) {
								contents = precondition.Datablock.GetEnsuredObjectContents(id);
								value = null;
							}
							if (!obj.BoldObjectIsNew && value != null) {
								// The entry is created lazily, so an object with nothing to record
								// and no timestamp gets no contents.
								if (contents == null) {
									contents = precondition.Datablock.GetEnsuredObjectContents(id);
								}
								contents.SetMember(memberIndex, value);
							}
							// For a dirty normal link stored in this object, the target's old
							// back-reference is recorded on the target's contents. This applies
							// only when that back-reference is single, is not stored in the
							// target, and has an old value.
							if (member.FeatureType == FeatureType.AssociationEnd && member.Multiplicity.IsSingle && member.EcoStructuralFeature.IsStoredInObject) {
								associationEnd = (IAssociationEnd)(member);
								if (associationEnd.AssociationEndKind == AssociationEndKind.Normal && obj.GetMemberDirty(member)) {
									linkedLocator = TBoldSingleLinkSupport.GetLocatorx(obj, associationEnd);
									if (linkedLocator != null && !TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(linkedLocator).BoldObjectIsNew) {
										oppositeContents = precondition.Datablock.GetEnsuredObjectContents(TLocatorHelper.GetBoldObjectId(linkedLocator));
										linkedObject = TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(linkedLocator);
										if (associationEnd.OppositeEnd.Multiplicity.IsSingle && !associationEnd.OppositeEnd.EcoAssociationEnd.IsStoredInObject && linkedObject.GetMemberHasOldValue(associationEnd.OppositeEnd)) {
											value = linkedObject.GetMemberOldBoxedValue(associationEnd.OppositeEnd);
											oppositeContents.SetMember(associationEnd.OppositeEnd.EcoAssociationEnd.IndexInAllStructuralFeatures, value);
										}
									}
								}
							}
						}
					}
					// In TimeStamp mode the object's timestamp is always recorded, creating the
					// entry if no member value created it first.
					if (!obj.BoldObjectIsNew && mode == OptimisticLockingMode.TimeStamp) {
						if (contents == null) {
							contents = precondition.Datablock.GetEnsuredObjectContents(id);
						}
						contents.Timestamp = obj.GetTimeStamp();
					}
				}
			}
		}

		/// <summary>
		/// Asks the region factory for all regions containing the object and adds each one whose id
		/// is not already in the lookup.
		/// </summary>
		internal void AddObjectRegions(TBoldObject obj, TBoldRegionLookup regions)
		{
			ArrayList objectRegions = new ArrayList();
			BoldSystem.RegionFactory.GetRegionsForObject(obj, objectRegions);
			for (int i = 0; i < objectRegions.Count; i++) {
				TBoldRegion region = objectRegions[i] as TBoldRegion;
				if (regions.FindByID(region.AsString) == null) {
					regions.Add(objectRegions[i]);
				}
			}
		}

		/// <summary>
		/// Same as AddObjectRegions, but only for the regions the factory reports for one member of
		/// the object.
		/// </summary>
		internal void AddMemberRegions(TBoldObject obj, IStructuralFeature member, TBoldRegionLookup regions)
		{
			TBoldRegion region;
			ArrayList memberRegions = BoldSystem.RegionFactory.GetRegionsForMember(obj, member);
			for (int i = 0; i < memberRegions.Count; i++) {
				region = (TBoldRegion)(memberRegions[i]);
				if (regions.FindByID(region.AsString) == null) {
					regions.Add(region);
				}
			}
		}

		internal void AddRegionsForObjects(IObjectList objects, TBoldRegionLookup regions)
		{
			for (int i = 0; i < ((IObjectContainer)(objects)).Count; i++) {
				CollectRegionsForObject(TLocatorHelper.GetBoldObject((IDefaultCacheLocatorInternal)(BoldSystem.ObjectRepresentationProvider.LocatorForIObject(objects[i]))), regions);
			}
		}

		/// <summary>
		/// A new or deleted object adds all its regions, each updated member the regions that hold
		/// it; duplicates are filtered out by region id.
		/// </summary>
		internal void CollectRegionsForObject(TBoldObject obj, TBoldRegionLookup regions)
		{
			// Going by the condition, only an object whose own persistence state is Modified adds
			// all its regions.
			if (obj.BoldPersistenceState == PersistenceState.Modified) {
				AddObjectRegions(obj, regions);
			}
			// Each member in state Modified adds the regions that contain that member.
			for (int i = 0; i < obj.BoldMemberCount; i++) {
				if (obj.GetMemberPersistenceState(obj.BoldClassTypeInfo.EcoClass.AllStructuralFeatures[i]) == PersistenceState.Modified) {
					AddMemberRegions(obj, obj.BoldClassTypeInfo.EcoClass.AllStructuralFeatures[i], regions);
				}
			}
		}

		/// <summary>
		/// Every region in the lookup is locked in traversal order, and the traverser is
		/// disconnected afterwards.
		/// </summary>
		internal void AddLocksForRegions(TBoldRegionLookup regions, OptimisticLockingPrecondition precondition)
		{
			TBoldIndexableListTraverser traverser = regions.CreateTraverser();
			while (!traverser.EndOfList)
			{
				AddLocksForRegion((TBoldRegion)(traverser.Item), precondition);
				traverser.Next();
			}
			traverser.DisconnectTraverser();
		}

		internal void AddLocksForRegion(TBoldRegion region, OptimisticLockingPrecondition precondition)
		{
			TBoldObject obj;
			DataRepresentation.ObjectId id;
			TRegionElement element;
			IStructuralFeature member;
			// A null element or member array is treated as empty.
			TRegionElement[] elements = region.GetRegionElements();
			for (int elementIndex = 0; elementIndex < (elements == null ? 0 : elements.Length); elementIndex++)
			{
				element = elements[elementIndex];
				obj = element.BoldObject;
				// Every existing object in the region gets a data-block entry, even when none of
				// its members gives a value.
				if (!obj.BoldObjectIsNew)
				{
					precondition.Datablock.GetEnsuredObjectContents(TLocatorHelper.GetBoldObjectId(obj.BoldObjectLocator));
				}
				IStructuralFeature[] members = element.Members;
				for (int memberIndex = 0; memberIndex < (members == null ? 0 : members.Length); memberIndex++)
				{
					member = members[memberIndex];
					// Members that are transient, cannot keep an old value, or belong to new
					// objects are skipped.
					if (!obj.BoldObjectIsNew && member.EcoStructuralFeature.CanHaveOldValue && obj.GetMemberPersistenceState(member) != PersistenceState.Transient)
					{
						id = TLocatorHelper.GetBoldObjectId(obj.BoldObjectLocator);
						// For stored-in-object members of a TimeStamp class, the object timestamp
						// is recorded instead of the value. Otherwise the old value is preferred,
						// then the current value if its state is Current; in any other case
						// nothing is written.
						if (member.EcoStructuralFeature.IsStoredInObject && obj.BoldClassTypeInfo.EcoClass.OptimisticLockingMode == OptimisticLockingMode.TimeStamp)
						{
							precondition.Datablock.GetEnsuredObjectContents(id).Timestamp = obj.GetTimeStamp();
						}
						else if (obj.GetMemberHasOldValue(member))
						{
							precondition.Datablock.GetEnsuredObjectContents(id).SetMember(member.EcoStructuralFeature.IndexInAllStructuralFeatures, obj.GetMemberOldBoxedValue(member));
						}
						else if (obj.GetMemberPersistenceState(member) == PersistenceState.Current)
						{
							precondition.Datablock.GetEnsuredObjectContents(id).SetMember(member.EcoStructuralFeature.IndexInAllStructuralFeatures, obj.GetMemberBoxedContent(member));
						}
					}
				}
			}
		}

		/// <summary>
		/// The order matters: link regions and object/member regions are collected first, the whole
		/// set is expanded to its enclosure, and only then are locks added.
		/// </summary>
		internal void ExpandAndLock(IObjectList objects, OptimisticLockingPrecondition precondition)
		{
			TBoldRegionLookup Regions;
			TBoldRegionExpander Expander;
			Regions = new TBoldRegionLookup(BoldSystem.TypeSystem);
			Expander = new TBoldRegionExpander(BoldSystem.TypeSystem);
			CollectDirtyLinkRegions(objects, Regions);
			AddRegionsForObjects(objects, Regions);
			Expander.ExpandRegionEnclosure(Regions, BoldSystem);
			AddLocksForRegions(Regions, precondition);
		}

		/// <summary>
		/// Wraps the arguments into ValidationArgs and checks each element's object of the region
		/// against the enclosure.
		/// </summary>
		internal void ValidateRegion(TBoldRegion region, IObjectList enclosure, bool validateOnly, ref bool listIsEnclosure)
		{
			ValidationArgs Ctx = new ValidationArgs();
			Ctx.ValidateOnly = validateOnly;
			Ctx.Enclosure = enclosure;
			Ctx.Region = region;
			TRegionElement element;
			TRegionElement[] elements = Ctx.Region.GetRegionElements();
			for (int i = 0; i < (elements == null ? 0 : elements.Length); i++)
			{
				element = elements[i];
				ClearDirtyOutsideEnclosure(ref listIsEnclosure, ref Ctx, element.BoldObject);
			}
		}

		internal void ValidateRegions(TBoldRegionLookup regions, IObjectList enclosure, bool validateOnly, ref bool listIsEnclosure)
		{
			TBoldIndexableListTraverser traverser = regions.CreateTraverser();
			while (!traverser.EndOfList)
			{
				ValidateRegion((TBoldRegion)(traverser.Item), enclosure, validateOnly, ref listIsEnclosure);
				traverser.Next();
			}
			traverser.DisconnectTraverser();
		}

		internal TBoldRegionFactory GetRegionFactory()
		{
			return (TBoldRegionFactory)(BoldSystem.RegionFactory);
		}

		/// <summary>
		/// A dirty object missing from the enclosure clears listIsEnclosure and, unless
		/// ValidateOnly is set, is appended to the enclosure. Clean objects and objects already
		/// listed leave both unchanged.
		/// </summary>
		private static void ClearDirtyOutsideEnclosure([System.Runtime.InteropServices.In] ref bool listIsEnclosure, [System.Runtime.InteropServices.In] ref ValidationArgs args, TBoldObject obj)
		{
			IObject element;
			element = args.Region.Factory.ObjectRepresentationProvider.IObjectForLocator((Locator)(obj.BoldObjectLocator));
			if (obj.BoldDirty && (!args.Enclosure.Contains(element))) {
				if (!args.ValidateOnly) {
					args.Enclosure.Add(element);
				}
				listIsEnclosure = false;
			}
		}
	}
}
