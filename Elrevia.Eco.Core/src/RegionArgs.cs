/*
 * Small structs that carry what the region code passes between its steps: the system, lookups,
 * core definition and navigation of one expansion step; a lookup of additional regions for a
 * fetch; and an object list, region and flag for validation.
 */
using System.Runtime.InteropServices;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// What one step of a region expansion works with.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct ExpansionArgs
	{
		public TBoldSystem System;
		public TBoldRegionLookup AlreadyKnownRegions;
		public TBoldRegionLookup AlreadyExpandedRegions;
		public TBoldRegionCoreDefinition CoreDef;
		public IAssociationEnd Navigation;
		public TBoldRegionLookup Regions;
	}

	[StructLayout(LayoutKind.Auto)]
	internal struct RegionFetchArgs
	{
		public TBoldRegionLookup AdditionalRegions;
	}

	[StructLayout(LayoutKind.Auto)]
	internal struct ValidationArgs
	{
		public IObjectList Enclosure;
		public TBoldRegion Region;
		public bool ValidateOnly;
	}
}
