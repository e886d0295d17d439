/*
 * A named enumeration literal that holds both the original enum value and its Int32 equivalent.
 * Both are fixed at construction, and the literal serves as its own IEcoEnumerationLiteral.
 */
using System;
using Elrevia.Eco.UmlRt;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TBoldEnumLiteral : TSimpleModelElementImpl, IEnumerationLiteral, IEcoEnumerationLiteral
	{
		// Interface members over the get_/set_ methods of this class.
		IEcoEnumerationLiteral IEnumerationLiteral.EcoEnumerationLiteral { get => get_EcoEnumerationLiteral(); }
		object IEcoEnumerationLiteral.EnumValue { get => get_EnumValue(); }
		/// <summary>
		/// Computed once with Convert.ToInt32 in the constructor.
		/// </summary>
		private int intValue;
		private System.Object enumValue;

		#region Property getters

		public IEcoEnumerationLiteral get_EcoEnumerationLiteral()
		{
			return this;
		}

		int Elrevia.Eco.UmlRt.IEcoEnumerationLiteral.IntegerValue
		{
			get
			{
				return this.intValue;
			}
		}

		public object get_EnumValue()
		{
			return this.enumValue;
		}

		#endregion

		#region Constructors and initializers

		public TBoldEnumLiteral(string ExpressionName, System.Object enumValue)
		: base(ExpressionName)
		{
			// A boxed enum converts through IConvertible, so a member with value 3 gives 3. A null
			// value gives 0, and an underlying value outside the Int32 range throws
			// OverflowException here.
			this.intValue = Convert.ToInt32(enumValue);
			this.enumValue = enumValue;
		}

		static TBoldEnumLiteral()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}
		#endregion Constructors and initializers
	}
}
