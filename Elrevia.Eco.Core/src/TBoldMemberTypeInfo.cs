/*
 * Defines a member type-info element that adds no members and passes its expression name and
 * system type info unchanged to its base constructor.
 */
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;
namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TBoldMemberTypeInfo : TSimpleModelElementWithSystem
	{
		public TBoldMemberTypeInfo(string ExpressionName, TBoldSystemTypeInfo SystemTypeInfo) :base(ExpressionName,SystemTypeInfo)
		{
		}
	}
}
