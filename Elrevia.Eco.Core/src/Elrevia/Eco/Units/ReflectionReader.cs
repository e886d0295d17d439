/*
 * Makes sure the Delphi System unit, BoldMeta and BoldDefaultTaggedValues are initialized, in that
 * order, before InitializeReflection runs; this happens the first time the class is touched. The
 * nested AttributeCache keeps together an attribute array, a CustomAttributeCracker and an
 * Elrevia.Eco.ReflectionReader.
 */
namespace Elrevia.Eco.Units
{
	using System;
	using Elrevia.Delphi;
	using Elrevia.Eco;
	using Elrevia.Eco.Internal.Units;
	
	public sealed class ReflectionReader
	{
		static ReflectionReader()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldMeta).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldDefaultTaggedValues).TypeHandle);
			InitializeReflection();
		}
		
		public static void  InitializeReflection()
		{
		}
		
		private class AttributeCache
		{
			private System.Attribute[] attributes;
			private CustomAttributeCracker attributeCracker;
			private Elrevia.Eco.ReflectionReader reader;
		}
	}
	
}
