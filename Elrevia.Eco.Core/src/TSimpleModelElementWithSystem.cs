using System.ComponentModel;
using System.Runtime.CompilerServices;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// A simple model element (no mold element behind it) that knows the type system it belongs
	/// to; the simple counterpart of TModelElementWithSystem.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TSimpleModelElementWithSystem : TSimpleModelElementImpl
	{
		TBoldSystemTypeInfo typeSystem;

		protected TSimpleModelElementWithSystem(string ExpressionName, TBoldSystemTypeInfo SystemTypeInfo) : base(ExpressionName)
		{
			typeSystem = SystemTypeInfo;
		}

		[Browsable(false)]
		public TBoldSystemTypeInfo SystemTypeInfo
		{
			get
			{
				return typeSystem;
			}
		}

		static TSimpleModelElementWithSystem()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}
	}
}
