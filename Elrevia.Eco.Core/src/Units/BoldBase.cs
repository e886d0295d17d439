/*
 * Initializes the System unit, then exposes a set of single-bit flag constants and an identity
 * helper for object references.
 */
using System.Runtime.CompilerServices;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal.Units
{
	public sealed class BoldBase
	{
		static BoldBase()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);

			InitializeBase();
		}

		/// <summary>
		/// Each flag is a distinct power of two, so flags combine with bitwise OR without
		/// overlapping. For example, BoldElementFlag0 | BoldElementFlag3 gives 1 | 8 = 9.
		/// </summary>
		public const byte BoldElementFlag0 = 1;
		public const byte BoldElementFlag1 = 2;
		public const byte BoldElementFlag2 = 4;
		public const byte BoldElementFlag3 = 8;
		public const byte BoldElementFlag4 = 16;
		public const byte BoldElementFlag5 = 32;
		public const byte BoldElementFlag6 = 64;
		public const byte BoldElementFlag7 = 128;
		/// <summary>
		/// The declared type widens as the bit moves up: byte holds bits 0 to 7, ushort holds bits
		/// 8 to 15, and uint holds bits 16 to 23.
		/// </summary>
		public const ushort BoldElementFlag8 = 256;
		public const ushort BoldElementFlag9 = 512;
		public const ushort BoldElementFlag10 = 1024;
		public const ushort BoldElementFlag11 = 2048;
		public const ushort BoldElementFlag12 = 4096;
		public const ushort BoldElementFlag13 = 8192;
		public const ushort BoldElementFlag14 = 16384;
		public const ushort BoldElementFlag15 = 32768;
		public const uint BoldElementFlag16 = 65536;
		public const uint BoldElementFlag17 = 131072;
		public const uint BoldElementFlag18 = 262144;
		public const uint BoldElementFlag19 = 524288;
		public const uint BoldElementFlag20 = 1048576;
		public const uint BoldElementFlag21 = 2097152;
		public const uint BoldElementFlag22 = 4194304;
		public const uint BoldElementFlag23 = 8388608;

		/// <summary>
		/// Returns its argument unchanged as the same reference, so null in gives null out. No cast
		/// or interface lookup is done.
		/// </summary>
		public static object ObjectForInterface(object @int)
		{
			return @int;
		}

		public static void InitializeBase()
		{
		}
	}
}
