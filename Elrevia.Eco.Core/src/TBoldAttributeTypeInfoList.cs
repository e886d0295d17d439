/*
 * Classifier collection of attribute type infos built on TBoldMetaElementList, readable by index
 * or by expression name. The attribute-type getters for SubTypes and SuperTypes return empty
 * instances of it.
 */
using System;
using Elrevia.Eco.UmlRt;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TBoldAttributeTypeInfoList : TBoldMetaElementList, IClassifierCollection
	{
		// Interface members over the get_/set_ methods of this class.
		IClassifier IClassifierCollection.this[int Index] { get => get_Item(Index); }
		int IClassifierCollection.Count { get => get_Count(); }
		#region Property getters

		public IClassifier get_Item(int Index)
		{
			// Direct cast, so a stored element of another type raises InvalidCastException.
			return (TBoldAttributeTypeInfo)this.BaseGetItem(Index);
		}

		public IClassifier GetItemByName(System.String Name)
		{
			return (TBoldAttributeTypeInfo)this.BaseGetItemByExpressionName(Name);
		}

		public int get_Count()
		{
			return base.Count;
		}

		#endregion

		#region Methods

		public TBoldAttributeTypeInfo GetAttributeTypeInfoByName(System.String Name)
		{
			// Uses as, so an element of another type gives null here instead of an exception.
			return this.BaseGetItemByExpressionName(Name) as TBoldAttributeTypeInfo;
		}

		#endregion Methods

		static TBoldAttributeTypeInfoList()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}
	}
}
