using System.Runtime.CompilerServices;

namespace Elrevia.Eco.Internal.Units
{
	/// <summary>
	/// Unit class of the default link mappers; its static constructor starts the units they use.
	/// </summary>
	public sealed class BoldPMappersLinkDefault
	{
		static BoldPMappersLinkDefault()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldPMappers).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldUtils).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldPMConsts).TypeHandle);
		}
	}
}
