/*
 * Defines what an object cache exposes: existence and persistence state enums, event delegate
 * types, and the ICache contract. ICache reaches every cached object through a Locator, maps
 * locators to and from ObjectIds, and keeps per-member current values, fetched values, order
 * numbers and persistence states, addressed by an integer member index. Its events report value
 * changes, existence changes and destroy checks, each carrying the affected locator.
 */
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Cache
{	
	#region ExistenceState
	
	/// <summary>
	/// Values are fixed explicitly, so NotCreated (0) is what an uninitialised field of this type
	/// holds.
	/// </summary>
	public enum ExistenceState
	{
		NotCreated = 0,
		Existing = 1,
		Deleted = 2
	}
	
	#endregion
	
	#region PersistenceState
	/// <summary>
	/// Current is 0, so a default-initialised state reads as Current.
	/// </summary>
	public enum PersistenceState
	{
		Current = 0,
		Modified = 1,
		Invalid = 2,
		Transient = 3
	}

	#endregion
	
	#region CanDestroyDelegate

	/// <summary>
	/// Handlers receive the locator being destroyed and a result object to record their answer in.
	/// </summary>
	public delegate void CanDestroyDelegate(Locator locator, CanDestroyResult result);

	#endregion
	
	#region ChangeDelegate

	public delegate void ChangeDelegate(string message);

	#endregion
	
	#region ExistenceChangedDelegate

	public delegate void ExistenceChangedDelegate(Locator locator);

	#endregion
	
	#region ValueChangedDelegate

	public delegate void ValueChangedDelegate(Locator locator, IStructuralFeature feature);

	#endregion
	
	#region ICache
	
	/// <summary>
	/// Every per-object member takes the Locator first; the per-member members also take a member
	/// index.
	/// </summary>
	public interface ICache
	{
		Locator[] GetAllLocators();
		/// <summary>
		/// Takes an IdTranslationList, whose lookups map old ids to new ones and return unmapped
		/// ids unchanged.
		/// </summary>
		void ApplyTranslationList(IdTranslationList idTranslationList);
		void SetObjectId(Locator locator, ObjectId newId);
		event ValueChangedDelegate ValueChanged;
		event ExistenceChangedDelegate ExistenceChanged;
		event CanDestroyDelegate CanDestroy;
		Locator GetEnsuredLocatorById(ObjectId objectId);
		Locator GetLocatorById(ObjectId objectId);
		ObjectId GetIdByLocator(Locator locator);
		Locator CreateNewObject(IClass class_);
		void DestroyObject(Locator locator);
		IClass GetUmlClass(Locator locator);
		void SetExistenceState(Locator locator, ExistenceState value);
		ExistenceState GetExistenceState(Locator locator);
		void SetPersistenceState(Locator locator, PersistenceState value);
		PersistenceState GetPersistenceState(Locator locator);
		bool IsPersistent(Locator locator);
		bool Contains(Locator locator);
		int GetTimestamp(Locator locator);
		void SetTimestamp(Locator locator, int value);
		void SetCurrentOrderNo(Locator locator, int memberIndex, int orderNo);
		/// <summary>
		/// Sets the current and the fetched order number in one call, as opposed to
		/// SetCurrentOrderNo, which sets only the current one.
		/// </summary>
		void SetCurrentAndFetchedOrderNo(Locator locator, int memberIndex, int orderNo);
		int GetCurrentOrderNo(Locator locator, int memberIndex);
		PersistenceState GetMemberPersistenceState(Locator locator, int memberIndex);
		void SetMemberPersistenceState(Locator locator, int memberIndex, PersistenceState value);
		object GetCurrentValue(Locator locator, int memberIndex);
		void SetCurrentValue(Locator locator, int memberIndex, object value);
		object GetFetchedValue(Locator locator, int index);
		void SetFetchedValue(Locator locator, int index, object value);
		void SetCurrentAndFetchedValue(Locator locator, int index, object value);
	}

	#endregion
	

}
