/*
 * Initializes System and BoldUtils before its own hook, and defines a carriage-return plus
 * line-feed line break constant.
 */
using System.Runtime.CompilerServices;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal.Units
{
	public sealed class BoldDefs
	{
		static BoldDefs()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BoldUtils).TypeHandle);

			InitializeDefs();
		}

		/// <summary>
		/// The string is two characters long: "\r" followed by "\n".
		/// </summary>
		public const string BOLDCRLF = "\r\n";

		public static void InitializeDefs()
		{
		}
	}
}
