/*
 * Initializes its prerequisite classes when the type is first used, then runs its own
 * initialization hook. The class holds no state or behaviour of its own beyond that ordering.
 */
using System.Runtime.CompilerServices;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.Persistence.Units;

namespace Elrevia.Eco.Persistence.Units
{
	public sealed class SelectQuery
	{
		static SelectQuery()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldDefs).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMDefs).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMapperElements).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldUtils).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPSDescriptionsSQL).TypeHandle);

			// This is called only after every RunClassConstructor call above has returned. Code
			// added to InitializeSelectQuery can therefore rely on those prerequisite types
			// already being initialized.
			InitializeSelectQuery();
		}

		public static void InitializeSelectQuery()
		{
		}
	}
}
