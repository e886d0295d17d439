using System;

namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Version number constants used when creating conditions.
	/// </summary>
	[Serializable]
	public abstract class VersionConst
	{
		/// <summary>
		/// DO NOT USE. Not implemented.
		/// </summary>
		public const int NonVersioned = -1;

		/// <summary>
		/// The latest version.
		/// </summary>
		public const int CurrentVersion = Int32.MaxValue;
	}
}
