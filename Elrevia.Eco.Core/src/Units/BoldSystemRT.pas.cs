/*
 * Defines bit-flag constants, each a single power of two, for combining and testing with bitwise
 * operations. Several values repeat: befIsAbstract and befEnforceOptimisticLocking are both 16,
 * and befIsIndirect and befAllowNull are both 1024. Flags that share a value cannot be told apart
 * within one combined word.
 */
namespace Elrevia.Eco.Internal.Units
{
	using global::System;
	using global::Elrevia.Delphi.Units;
	using global::Elrevia.Delphi.Exceptions;
	using global::Elrevia.Delphi;
	using global::Elrevia.Eco.Collections;
	using global::Elrevia.Eco.UmlRt;
	
	public sealed class BoldSystemRT
	{
		public const byte befSystemIsRunnable = 8;
		public const byte befEnforceOptimisticLocking = 16;
		public const byte befGenerateDefaultRegions = 64;
		public const byte befClassPersistent = 4;
		public const byte befIsAbstract = 16;
		public const byte befIsLinkClass = 64;
		public const byte befVersioned = 128;
		public const ushort befGenerateDefaultRegion = 256;
		public const byte befMemberPersistent = 4;
		public const byte befDelayedFetch = 8;
		public const byte befIsStoredInObject = 16;
		public const byte befIsDerived = 128;
		public const ushort befIsReverseDerived = 256;
		public const ushort befIsNonVersionedInVersionedClass = 512;
		public const ushort befIsIndirect = 1024;
		public const ushort befIsNavigable = 2048;
		public const ushort befIsOrdered = 4096;
		public const ushort befAllowNull = 1024;
	}
}
