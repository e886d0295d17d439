using System;
using Elrevia.Eco.UmlRt;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Typed view over meta elements whose items are all attribute type infos; the cast in the
	/// indexer throws if another kind has been added.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TBoldAttributeTypeInfoList : TBoldMetaElementList, IClassifierCollection
	{
		// Interface members over the get_/set_ methods of this class.
		IClassifier IClassifierCollection.this[int Index] { get => get_Item(Index); }
		int IClassifierCollection.Count { get => get_Count(); }
		#region Property getters

		public IClassifier get_Item(int Index)
		{
			IClassifier result;
			result = (TBoldAttributeTypeInfo)this.BaseGetItem(Index);
			return result;
		}

		public IClassifier GetItemByName(System.String Name)
		{
			IClassifier result;
			result = (TBoldAttributeTypeInfo)this.BaseGetItemByExpressionName(Name);
			return result;
		}

		public int get_Count()
		{
			int result;
			result = base.Count;
			return result;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Unlike GetItemByName, gives null instead of throwing when the named item is not an
		/// attribute type info.
		/// </summary>
		public TBoldAttributeTypeInfo GetAttributeTypeInfoByName(System.String Name)
		{
			TBoldAttributeTypeInfo result;
			result = this.BaseGetItemByExpressionName(Name) as TBoldAttributeTypeInfo;
			return result;
		}

		#endregion Methods

		static TBoldAttributeTypeInfoList()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}
	}
}
