/*
 * Declares New, Existing and Deleted, numbered 0, 1 and 2.
 */
using Elrevia.Eco.Cache;

namespace Elrevia.Eco.DataRepresentation
{
	#region ExistenceState

	public enum ExistenceState
	{
		New,
		Existing,
		Deleted
	}

	#endregion
}
