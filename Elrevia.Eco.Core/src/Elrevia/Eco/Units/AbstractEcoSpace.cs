/*
 * Makes sure a long list of dependency classes is initialized before its own hook runs. The list
 * covers core units, OCL and model-validator types, region and lock definitions, and the model
 * provider and reflection reader. RunClassConstructor runs a type's static constructor at most
 * once, so listing a type that was already initialized costs nothing. The class has no instance
 * members.
 */
using System.Runtime.CompilerServices;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.Persistence.Units;
using Elrevia.Eco.Units;

namespace Elrevia.Eco.Units
{
	public sealed class AbstractEcoSpace
	{
		static AbstractEcoSpace()
		{
			// The calls run strictly top to bottom. Each dependency's own static constructor may
			// pull in further types, such as BoldMeta through MoldModelProvider, before the next
			// line executes.
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldUndoHandler).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSystem).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSystemPersistenceHandler).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldBase).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldUtils).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldMeta).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldRegionDefinitions).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldRegionDefinitionParser).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldHandlesConst).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldDefs).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldOcl).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(AbstractModelValidator).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(ModelValidator).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(ModelValidatorOcl).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSystemRT).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldLockRegions).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(MoldModelProvider).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(ReflectionReader).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldDefaultTaggedValues).TypeHandle);

			// Runs last, so anything put into InitializeEcoSpace sees every type listed above
			// already initialized.
			InitializeEcoSpace();
		}

		public static void InitializeEcoSpace()
		{
		}
	}
}
