using System.Runtime.CompilerServices;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// The structural features of a class (attributes and association ends, inherited ones first),
	/// in the order of IndexInAllStructuralFeatures; also the qualifiers of an association end.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TBoldMemberRTInfoList : TBoldFeatureRTInfoList, IStructuralFeatureCollection
	{
		// Interface members over the get_/set_ methods of this class.
		int IStructuralFeatureCollection.Count { get => get_Count(); }

		public new IStructuralFeature this[int Index]
		{
			get
			{
				return (IStructuralFeature)BaseGetItem(Index);
			}
		}

		/// <summary>
		/// Lookup is by expression name; a name that is not present yields null.
		/// </summary>
		public new IStructuralFeature GetItemByName(string Name)
		{
			return (IStructuralFeature)BaseGetItemByExpressionName(Name);
		}

		public TBoldMemberRTInfoList()
		{
		}

		static TBoldMemberRTInfoList()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}
	}
}
