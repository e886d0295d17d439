/*
 * Keeps an unordered set of lock regions indexed by their id string and expands such sets along
 * region definitions. Every add path goes through FindByID on AsString, so no two regions with the
 * same id end up in one lookup. The expansion methods read the definition of Any as the definition
 * of every region in the set. They turn the set into a list of region root objects, fetch related
 * objects along each sub- or parent-region navigation, and create regions for the objects reached.
 * Regions already expanded or already known are skipped.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Elrevia.Eco.Internal.CoreGate;
using Elrevia.Delphi;
using Elrevia.Eco.Cache;
using Elrevia.Eco.Logging;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldLockRegions")]
	public class TBoldRegionLookup : TBoldUnOrderedIndexableList
	{
		/// <summary>
		/// Forces the static constructor of BoldLockRegions to run first; that class holds
		/// RegionIdIndex, which FindByID reads.
		/// </summary>
		static TBoldRegionLookup()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldLockRegions).TypeHandle);
		}

		public TBoldRegionLookup(IEcoTypeSystem typeSystem)
			: base()
		{
			this.typeSystem = typeSystem;
			// The lookup does not own its entries.
			OwnsEntries = false;
			// Adds a string hash index and stores its slot in the shared static
			// BoldLockRegions.RegionIdIndex.
			BoldIndexableList.SetIndexVariable(ref BoldLockRegions.RegionIdIndex, AddIndex(new DefaultStringHashIndex()));
		}

		public TBoldRegion FindByID(string RegionId)
		{
			// Returns null when no region with that id string is present.
			return (TBoldRegion)(((DefaultStringHashIndex)(this.get_Indexes(BoldLockRegions.RegionIdIndex))).FindByString(RegionId));
		}

		public void AddRegionLookup(TBoldRegionLookup Regions)
		{
			TBoldIndexableListTraverser traverser;
			traverser = Regions.CreateTraverser();
			try
			{
				while (!traverser.EndOfList)
				{
					AddIfAbsent((TBoldRegion)(traverser.Item));
					traverser.Next();
				}
			}
			finally
			{
				// The traverser is disconnected and freed even if an add throws.
				traverser.DisconnectTraverser();
				traverser.Free();
			}
		}

		public void AddRegionLookupWithFilter(TBoldRegionLookup Regions, TBoldRegionLookup Filter)
		{
			TBoldRegion Region;
			TBoldIndexableListTraverser traverser;
			traverser = Regions.CreateTraverser();
			while (!traverser.EndOfList)
			{
				Region = (TBoldRegion)(traverser.Item);
				// Regions present in Filter are skipped, and AddIfAbsent also skips those already
				// in this lookup.
				if (Filter.FindByID(Region.AsString) == null)
				{
					AddIfAbsent(Region);
				}
				traverser.Next();
			}
			traverser.DisconnectTraverser();
		}

		public void AddRegionList(TBoldRegionList Regions)
		{
			for (int i = 0; i < Regions.Count; i++) {
				AddIfAbsent(Regions[i]);
			}
		}

		/// <summary>
		/// Expects a non-empty lookup whose regions share one definition, since only Any's
		/// definition is read. For each subregion reference with a navigation, objects are fetched
		/// along it before regions are created along it into SubRegions.
		/// </summary>
		public void FetchAndExpandOneLevelSubRegions(TBoldRegionLookup SubRegions, TBoldRegionLookup AdditionalRegions, TBoldRegionLookup AlreadyExpandedRegions, TBoldRegionLookup AlreadyKnownRegions, TBoldSystem System)
		{
			RegionFetchArgs Ctx = new RegionFetchArgs();
			Ctx.AdditionalRegions = AdditionalRegions;
			TBoldSubregionReference Subregion;
			IObjectList SubRegionRootObjects;
			TBoldConcreteRegionDefinition RegionDefinition;
			// The root-object list is built once and reused for every subregion reference.
			SubRegionRootObjects = GetEnsuredObjectList();
			RegionDefinition = ((TBoldRegion)(Any)).Definition;
			for (int i = 0; i < RegionDefinition.Subregions.Count; i++) {
				Subregion = RegionDefinition.Subregions[i];
				if (Subregion.SubregionRootNavigation != null) {
					AddRootObjectsForRegions(ref Ctx, System, SubRegionRootObjects, Subregion.SubregionRootNavigation);
					ExpandRegionsAlong(SubRegions, Subregion.SubregionRootNavigation, Subregion.SubregionCoreDefinition, AlreadyExpandedRegions, AlreadyKnownRegions, System);
				}
			}
		}

		public void FetchAndExpandOneLevelParentRegions(TBoldRegionLookup ParentRegions, TBoldRegionLookup AlreadyExpandedRegions, TBoldRegionLookup AlreadyKnownRegions, TBoldSystem System)
		{
			TBoldSubregionReference ParentRegionReference;
			TBoldConcreteRegionDefinition RegionDefinition;
			IObjectList BranchRootObjects;
			IAssociationEnd SubRegionRootNavigation;
			IAssociationEnd ParentRegionRootNavigation;
			BranchRootObjects = GetEnsuredObjectList();
			RegionDefinition = ((TBoldRegion)(Any)).Definition;
			for (int i = 0; i < RegionDefinition.ParentRegions.Count; i++) {
				ParentRegionReference = RegionDefinition.ParentRegions[i];
				if (ParentRegionReference.SubregionRootNavigation != null) {
					SubRegionRootNavigation = ParentRegionReference.SubregionRootNavigation;
					// Parent regions are reached by walking the opposite end of the subregion
					// navigation. Related objects for all roots are fetched in one call before
					// expansion.
					ParentRegionRootNavigation = SubRegionRootNavigation.OppositeEnd;
					BranchRootObjects.EnsureRelatedObjects(((IModelElement)(ParentRegionRootNavigation)).Name);
					ExpandRegionsAlong(ParentRegions, ParentRegionRootNavigation, ParentRegionReference.ParentRegion.CoreDefinition, AlreadyExpandedRegions, AlreadyKnownRegions, System);
				}
			}
		}

		internal void ExpandRegionsAlong(TBoldRegionLookup regions, IAssociationEnd navigation, TBoldRegionCoreDefinition coreDefinition, TBoldRegionLookup alreadyExpandedRegions, TBoldRegionLookup alreadyKnownRegions, TBoldSystem system)
		{
			ExpansionArgs Ctx = new ExpansionArgs();
			Ctx.System = system;
			Ctx.AlreadyKnownRegions = alreadyKnownRegions;
			Ctx.AlreadyExpandedRegions = alreadyExpandedRegions;
			Ctx.CoreDef = coreDefinition;
			Ctx.Navigation = navigation;
			Ctx.Regions = regions;
			TBoldIndexableListTraverser traverser = CreateTraverser();
			try
			{
				// Each region in this lookup is expanded along the same navigation into
				// Ctx.Regions.
				while (!traverser.EndOfList)
				{
					ExpandRegionElement(ref Ctx, (TBoldRegion)(traverser.Item));
					traverser.Next();
				}
			}
			finally
			{
				traverser.DisconnectTraverser();
				traverser.Free();
			}
		}

		internal void AddIfAbsent(TBoldRegion region)
		{
			// This is the single duplicate check that every add path in this class relies on.
			if (FindByID(region.AsString) == null) {
				Add(region);
			}
		}

		public IObjectList GetEnsuredObjectList()
		{
			TBoldIndexableListTraverser traverser;
			IObjectList Result;
			// The list is typed as a collection of the root class, so region roots of any class
			// fit.
			Result = new Elrevia.Eco.ObjectRepresentation.Impl.ObjectCollectionVariableImpl(((IClassifier)(typeSystem.PredefinedTypes.RootClassType)).CollectionType, null);
			// Keeps deleted root objects in the list so their regions are still expanded.
			Result.RemoveDeletedObjects = false;
			traverser = CreateTraverser();
			try
			{
				while (!traverser.EndOfList)
				{
					Result.Add((IObject)(((TBoldRegion)(traverser.Item)).RootLocator));
					traverser.Next();
				}
			}
			finally
			{
				traverser.DisconnectTraverser();
				traverser.Free();
			}
			((IElementCollection)(Result)).EnsureRange(0, ((IObjectContainer)(Result)).Count - 1);
			return Result;
		}

		internal IEcoTypeSystem typeSystem;

		private static void AddRootObjectsForRegions([System.Runtime.InteropServices.In] ref RegionFetchArgs args, TBoldSystem system, IObjectList rootObjects, IAssociationEnd navigation)
		{
			IObjectList MatchingRootObjects;
			bool SubRegionRootMemberDirty;
			TBoldIndexableListTraverser traverser;
			IClass ParentRegionRootClass;
			TBoldRegion Region;
			// Starts from a copy of the root objects and adds matching roots from the extra
			// regions to it.
			MatchingRootObjects = (IObjectList)(((IElement)(rootObjects)).CloneValue(false));
			SubRegionRootMemberDirty = false;
			for (int i = 0; i < ((IObjectContainer)(rootObjects)).Count; i++) {
				IDefaultCacheLocatorInternal locator = (IDefaultCacheLocatorInternal)(system.ObjectRepresentationProvider.LocatorForIObject(rootObjects[i]));
				// Once true, the flag stays true. It becomes true at any root with no object or
				// with a Transient navigation member. For example, states Current then Transient
				// give false, then true.
				SubRegionRootMemberDirty = !(!SubRegionRootMemberDirty && TLocatorHelper.GetBoldObject(locator) != null && TLocatorHelper.GetBoldObject(locator).GetMemberPersistenceState(navigation) != PersistenceState.Transient);
			}
			if (SubRegionRootMemberDirty) {
				ParentRegionRootClass = (IClass)(((IFeature)(navigation)).Owner);
				// Walks up from the navigation's owner to the class that declares the navigation
				// feature, comparing the declaring class's first own feature index with the
				// feature's index.
				while (ParentRegionRootClass.EcoClass.FirstOwnStructuralFeatureIndex > navigation.EcoStructuralFeature.IndexInAllStructuralFeatures) {
					ParentRegionRootClass = ParentRegionRootClass.EcoClass.SuperClass;
				}
				traverser = args.AdditionalRegions.CreateTraverser();
				try
				{
					while (!traverser.EndOfList)
					{
						Region = (TBoldRegion)(traverser.Item);
						// Only additional regions whose root class is that declaring class, or a
						// subclass of it, add their roots before the related objects are fetched.
						if (((IClassifier)(Region.coreDefinition.RootClass)).EcoClassifier.IsA((IClassifier)(ParentRegionRootClass))) {
							MatchingRootObjects.Add((IObject)(Region.RootLocator));
						}
						traverser.Next();
					}
				}
				finally
				{
					traverser.DisconnectTraverser();
					traverser.Free();
				}
				MatchingRootObjects.EnsureRelatedObjects(((IModelElement)(navigation)).Name);
			}
		}

		private static void ExpandRegionElement([System.Runtime.InteropServices.In] ref ExpansionArgs args, TBoldRegion region)
		{
			TBoldRegion SubRegion;
			int previousCount;
			// Gets the objects reached from the region's root along the navigation; a null result
			// adds nothing.
			IObjectList BranchRootObjects = Elrevia.Eco.Internal.Units.BoldLockRegions.GetObjectList(region.Factory.ObjectRepresentationProvider.IObjectForLocator((Locator)(region.RootLocator)), args.Navigation, region.navigationSubscriber);
			if (BranchRootObjects != null) {
				previousCount = args.Regions.Count;
				for (int i = 0; i < ((IObjectContainer)(BranchRootObjects)).Count; i++) {
					// Each reached object gets the region of the target core definition, which is
					// added only if it is neither already expanded nor already known.
					SubRegion = region.Factory.GetRegion(args.CoreDef, (IDefaultCacheLocatorInternal)(args.System.ObjectRepresentationProvider.LocatorForIObject(BranchRootObjects[i])));
					if (args.AlreadyExpandedRegions.FindByID(SubRegion.AsString) == null && args.AlreadyKnownRegions.FindByID(SubRegion.AsString) == null) {
						args.Regions.AddIfAbsent(SubRegion);
					}
				}
				// Logs the number of regions added by this element only when some were added and
				// region logging is on.
				if (args.Regions.Count > previousCount && EcoLogSwitches.LogRegions) {
					Trace.WriteLine((BoldUtils.Format(BORepresentationConst.sRegionLogAddedRegions, new object[] { ((IModelElement)(TLocatorHelper.GetExactBoldType(region.RootLocator))).Name, ((IModelElement)(args.Navigation)).Name, args.Regions.Count - previousCount })));
				}
			}
		}
	}
}
