using Elrevia.Delphi;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// The string index of a region lookup: regions are found by their id, AsString.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldLockRegions")]
	public class DefaultStringHashIndex : TBoldStringHashIndex
	{
		protected internal override string ItemAsKeyString(object Item)
		{
			return ((TBoldRegion)Item).AsString;
		}
	}
}
