/*
 * Makes sure several other units are set up before this class: the static constructor runs the
 * type initializers of the Delphi System unit, BoldMeta, AbstractModelValidator, BoldUtils,
 * BoldDefaultTaggedValues, BoldOclError and BoldMoldConsts, in that order, and then calls
 * InitializeValidator.
 */
namespace Elrevia.Eco.Units
{
	using Elrevia.Delphi;
	using Elrevia.Eco;
	using Elrevia.Eco.Internal.Units;
	
	public sealed class ModelValidatorOcl
	{
		/// <summary>
		/// RunClassConstructor runs a type's static constructor at most once, so all seven units
		/// are initialized the first time this class is touched, and only after that does
		/// InitializeValidator run.
		/// </summary>
		static ModelValidatorOcl()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldMeta).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(AbstractModelValidator).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldUtils).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldDefaultTaggedValues).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldOclError).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldMoldConsts).TypeHandle);
			InitializeValidator();
		}
		
		public static void  InitializeValidator()
		{
		}
		
		private class ValidityCheckerHolder
		{
			private OCLValidityChecker checker;
		}
	}
	
}
