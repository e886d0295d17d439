using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Elrevia.Delphi;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Finds the regions that enclose given regions: their parent regions, level by level up to
	/// the top, and the subregions of given regions, level by level down. A region already
	/// expanded or already known is not visited again, which ends cycles.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldLockRegions")]
	public class TBoldRegionExpander
	{
		private IEcoTypeSystem typeSystem;
		private TBoldRegionLookup newParentRegions;
		private TBoldRegionLookup newSubRegions;

		public TBoldRegionExpander(IEcoTypeSystem TypeSystem)
		{
			typeSystem = TypeSystem;
			newParentRegions = new TBoldRegionLookup(typeSystem);
			newSubRegions = new TBoldRegionLookup(typeSystem);
		}

		/// <summary>
		/// Splits Regions into lookups of regions sharing one definition, since a lookup expands
		/// one definition at a time.
		/// </summary>
		private ArrayList GroupByDefinition(TBoldRegionLookup Regions)
		{
			Hashtable groups = new Hashtable();
			ArrayList result = new ArrayList();
			TBoldIndexableListTraverser traverser = Regions.CreateTraverser();
			try
			{
				while (!traverser.EndOfList)
				{
					TBoldRegion region = (TBoldRegion)traverser.Item;
					if (region.Definition != null)
					{
						TBoldRegionLookup group = (TBoldRegionLookup)groups[region.Definition];
						if (group == null)
						{
							group = new TBoldRegionLookup(typeSystem);
							groups[region.Definition] = group;
							result.Add(group);
						}
						group.AddIfAbsent(region);
					}
					traverser.Next();
				}
			}
			finally
			{
				traverser.DisconnectTraverser();
			}
			return result;
		}

		/// <summary>
		/// Collects in NewParentRegions every region above Regions. Regions and each level found
		/// are added to AlreadyExpandedRegions as they are expanded.
		/// </summary>
		public void ExpandParentRegions(TBoldRegionLookup Regions, TBoldRegionLookup AlreadyExpandedRegions, TBoldRegionLookup AlreadyKnownRegions, TBoldSystem System)
		{
			TBoldRegionLookup level = Regions;
			while (level.Count > 0)
			{
				TBoldRegionLookup found = new TBoldRegionLookup(typeSystem);
				AlreadyExpandedRegions.AddRegionLookup(level);
				foreach (TBoldRegionLookup group in GroupByDefinition(level))
				{
					group.FetchAndExpandOneLevelParentRegions(found, AlreadyExpandedRegions, AlreadyKnownRegions, System);
				}
				newParentRegions.AddRegionLookup(found);
				level = found;
			}
		}

		/// <summary>
		/// Collects in NewSubRegions every region below Regions that is not already known.
		/// </summary>
		public void ExpandSubregions(TBoldRegionLookup Regions, TBoldRegionLookup AlreadyKnownRegions, TBoldSystem System)
		{
			TBoldRegionLookup alreadyExpandedRegions = new TBoldRegionLookup(typeSystem);
			TBoldRegionLookup level = Regions;
			while (level.Count > 0)
			{
				TBoldRegionLookup found = new TBoldRegionLookup(typeSystem);
				alreadyExpandedRegions.AddRegionLookup(level);
				foreach (TBoldRegionLookup group in GroupByDefinition(level))
				{
					group.FetchAndExpandOneLevelSubRegions(found, AlreadyKnownRegions, alreadyExpandedRegions, AlreadyKnownRegions, System);
				}
				newSubRegions.AddRegionLookup(found);
				level = found;
			}
		}

		/// <summary>
		/// Adds to Regions all regions above them and all regions below those.
		/// </summary>
		public void ExpandRegionEnclosure(TBoldRegionLookup Regions, TBoldSystem System)
		{
			TBoldRegionLookup known = new TBoldRegionLookup(typeSystem);
			TBoldRegionLookup enclosing = new TBoldRegionLookup(typeSystem);
			ExpandParentRegions(Regions, known, known, System);
			enclosing.AddRegionLookup(Regions);
			enclosing.AddRegionLookup(NewParentRegions);
			ExpandSubregions(enclosing, known, System);
			Regions.AddRegionLookup(NewParentRegions);
			Regions.AddRegionLookup(NewSubRegions);
		}

		[Browsable(false)]
		public TBoldRegionLookup NewParentRegions
		{
			get
			{
				return newParentRegions;
			}
		}

		[Browsable(false)]
		public TBoldRegionLookup NewSubRegions
		{
			get
			{
				return newSubRegions;
			}
		}

		static TBoldRegionExpander()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldLockRegions).TypeHandle);
		}
	}
}
