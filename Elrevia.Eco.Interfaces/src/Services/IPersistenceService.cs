using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Persistence;

namespace Elrevia.Eco.Services
{
	/// <summary>
	/// Allows basic persistence interaction (this does not include querying).
	/// </summary>
	public interface IPersistenceService
	{
		/// <summary>
		/// Updates the databae to represent the objects contained in the list.
		/// </summary>
		/// <param name="list"></param>
		void UpdateDatabaseWithList(IObjectList list);
		
		bool SupportsSync { get; }

		#region Reload & Purge
		/// <summary>
		/// Reload
		/// </summary>
		void Refresh(bool fetchValues);

		/// <summary>
		/// Refreshes "in place": Objects that have changed get refreshed "in place, which means that only the individual value is refreshed. Notifications about the changed object's deletion are only sent if the object is actually deleted. Objects may be dirty, i.e. modified. RetrieveChanges can be used to find out what has changed and how to respond to changes that have come in.
		/// </summary>
		void RetrieveChanges();

		/// <summary>
		/// Compares all objects to what the Orm says should be the values they contain. Returns all objects that differ.
		/// </summary>
		/// <returns></returns>
		IChange[] GetChanges();

		/// <summary>
		/// Acts on the IChange entries from GetChanges, each of which carries its own Action.
		/// </summary>
		void ApplyAllChanges();

		#endregion
		#region Access to objects
		IObjectList GetAllWithCondition(AbstractCondition condition);
		/// <summary>
		/// maxAnswers and offset page the result, in the same way as maxResults and offset on
		/// FetchIDListWithCondition.
		/// </summary>
		IObjectList GetAllWithCondition(AbstractCondition condition, int maxAnswers, int offset);
		void EnsureEnclosure(IObjectList list);
		void Unload(IObjectList objects);
		void Unload(IObject obj);
		/// <summary>
		/// Fetches the elements at the indexes [fromIndex, toIndex]
		/// </summary>
		void EnsureRange(IObjectList objects, int fromIndex, int toIndex);
		/// <summary>
		/// memberName names the member whose related objects are fetched for every object in the
		/// list.
		/// </summary>
		void EnsureRelatedObjects(IObjectList objects, string memberName);
		#endregion
	}
}
