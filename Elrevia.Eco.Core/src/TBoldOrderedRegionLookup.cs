/*
 * A region lookup that adds an integer index and exposes the region at position zero of that index
 * as FirstRegion.
 */
namespace Elrevia.Eco.Internal
{
	using Elrevia.Delphi;
	using System.Runtime.CompilerServices;
	using Elrevia.Eco.Cache;
	using Elrevia.Eco.DataRepresentation;
	using Elrevia.Eco.Framework;
	using Elrevia.Eco.ObjectRepresentation;
	using Elrevia.Eco.Services;
	using Elrevia.Eco.UmlRt;
	using Elrevia.Eco.Internal.Units;
	
	[TUnitNameAttribute("Elrevia.Eco.Internal.BoldLockRegions")]
	public class TBoldOrderedRegionLookup : TBoldRegionLookup
	{
		
		internal TBoldRegion GetFirstRegion()
		{
			// Reads the index through the shared BoldLockRegions.OrderedRegionIndex variable set
			// in the constructor.
			return (TBoldRegion)(((TBoldIntegerIndex)(this.get_Indexes(BoldLockRegions.OrderedRegionIndex)))[0]);
		}
		
		public TBoldOrderedRegionLookup(IEcoTypeSystem typeSystem) : 
				base(typeSystem)
		{
			// The slot returned by AddIndex is passed to SetIndexVariable together with the shared
			// field, which GetFirstRegion then uses to find this index.
			BoldIndexableList.SetIndexVariable(ref BoldLockRegions.OrderedRegionIndex, this.AddIndex(new TBoldIntegerIndex()));
		}
		
		[System.ComponentModel.BrowsableAttribute(false)]
		public TBoldRegion FirstRegion
		{
			get
			{
				return this.GetFirstRegion();
			}
		}
		
		static TBoldOrderedRegionLookup()
		{
			// Makes BoldLockRegions' type initializer run first, since the constructor uses its
			// OrderedRegionIndex field.
			RuntimeHelpers.RunClassConstructor(typeof(BoldLockRegions).TypeHandle);
		}
	}
}
