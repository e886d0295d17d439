using System.Runtime.CompilerServices;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal.Units
{
	/// <summary>
	/// Unit of the tagged value conversions. DEFAULTNAME is the text a tagged value holds when it
	/// defers to the default, as in the "&lt;Default&gt;" entries of the default tagged values.
	/// </summary>
	public sealed class BoldTaggedValueSupport
	{
		public const string DEFAULTNAME = "<Default>";

		static BoldTaggedValueSupport()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
		}
	}
}
