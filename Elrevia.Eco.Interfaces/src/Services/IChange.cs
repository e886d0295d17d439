using System;

using Elrevia.Eco.ObjectRepresentation;

namespace Elrevia.Eco.Services
{
	/// <summary>
	/// Summary description for IChange.
	/// </summary>
	public interface IChange
	{
		/// <summary>
		/// The kind of change
		/// </summary>
		ChangeKind Kind { get; }
		/// <summary>
		/// What action should be taken regarding the conflict
		/// </summary>
		ChangeActionKind Action { get; set; }
		/// <summary>
		/// Applies the action and resolves the conflict
		/// </summary>
		void Apply();
		/// <summary>
		/// Returns the element that caused the conflict
		/// </summary>
		IElement ChangedElement { get; }
		/// <summary>
		/// Indicates whether this change was caused by an
		/// action on this PersistenceService or came from
		/// the outside
		/// </summary>
		bool IsDirectConflict { get; }
		/// <summary>
		/// Indicates whether the change has been applied
		/// </summary>
		bool Applied { get; }
	}
	/// <summary>
	/// What action should be taken regarding a specific conflict
	/// </summary>
	public enum ChangeActionKind
	{
		/// <summary>
		/// Ignore the change
		/// </summary>
		Ignore,
		/// <summary>
		/// Discard the change (ie undo the change)
		/// </summary>
		Discard,
		/// <summary>
		/// Keep the change. This will most likely overwrite (retrospectively) 
		/// what was done by a third party
		/// </summary>
		Keep,
		/// <summary>
		/// Verify will first see what has been changed. If all changes are
		/// verified (ie keepable) then they are kept. If not, they are discarded
		/// </summary>
		Verify,
		/// <summary>
		/// Reread re-reads the changed element from the DB and undoes any 
		/// changes that were made to the object
		/// <br></br>
		/// <b>Note:</b> links can currently not be reread
		/// </summary>
		Reread,
		/// <summary>
		/// Indicates that the action has not been decided
		/// </summary>
		Undecided
	}

	/// <summary>
	/// The kind of change
	/// <br>MemberChanged: A change in one of the object's members (NOT 
	/// relations)
	/// <br>ObjectCreated: An object has been created
	/// <br>ObjectDeleted: An object has been deleted
	/// <br>LinkConflict: a conflict has arisen due to a change in a link
	/// </summary>
	public enum ChangeKind
	{
		/// <summary>
		/// Values count up from zero with All last, so inserting a kind before All changes All's
		/// number.
		/// </summary>
		MemberChanged,
		ObjectCreated,
		ObjectDeleted,
		/// <summary>
		/// Do not resolve a LinkConflict with Reread, since the note on Reread says links cannot be
		/// reread.
		/// </summary>
		LinkConflict,

		All					// Not a change kind!
	}
}
