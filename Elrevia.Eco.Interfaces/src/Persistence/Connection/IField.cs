using System;

namespace Elrevia.Eco.Persistence.Connection
{
	/// <summary>
	/// Interface to a value field. Can be used to get a field from a dataset.
	/// </summary>
	public interface IField
	{
		/// <summary>
		/// Check IsNull before reading AsInt16 or AsInt32, because those value types cannot hold
		/// null.
		/// </summary>
		bool IsNull { get; }
		object Value { get; }
		short AsInt16 { get; }
		Int32 AsInt32 { get; }
	}
}
