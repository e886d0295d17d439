/*
 * Enumeration type whose literals come from reflecting over its boxed content type, which must be
 * a .NET enum. The literal list is built once in the constructor, and every get_Literals call
 * returns that same list.
 */
using System;
using Elrevia.Eco.UmlRt;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TBoldValueReflectedEnumTypeInfo : TBoldEnumTypeInfo
	{
		private TBoldEnumerationLiteralList reflectedLiterals;

		#region Property getters

		public override IEnumerationLiteralCollection get_Literals()
		{
			return reflectedLiterals;
		}

		#endregion

		#region Constructors and initializers

		public TBoldValueReflectedEnumTypeInfo(string ExpressionName, System.Type BoxedContentType,
			TBoldSystemTypeInfo SystemTypeInfo, object DefaultContent)
			: base(ExpressionName, BoxedContentType, SystemTypeInfo, DefaultContent)
		{
			// A content type that is not an enum makes TBoldEnumerationLiteralList throw here, and
			// construction of the type info fails.
			reflectedLiterals = new TBoldEnumerationLiteralList(BoxedContentType);
		}

		#endregion Constructors and initializers

		static TBoldValueReflectedEnumTypeInfo()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}
	}
}
