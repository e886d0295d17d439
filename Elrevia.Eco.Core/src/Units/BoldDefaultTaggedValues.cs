using System.Runtime.CompilerServices;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal.Units
{
	/// <summary>
	/// Unit of the default tagged values: reads boolean tagged values, which are stored as the
	/// text "True" or "False" in any case. Text that is neither counts as neither.
	/// </summary>
	public sealed class BoldDefaultTaggedValues
	{
		public static bool TVIsTrue(string Value)
		{
			return BoldUtils.AnsiSameText(Value, "True");
		}

		public static bool TVIsFalse(string Value)
		{
			return BoldUtils.AnsiSameText(Value, "False");
		}

		static BoldDefaultTaggedValues()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldUtils).TypeHandle);
		}
	}
}
