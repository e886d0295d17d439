/*
 * Forwards each ICache member (id and locator lookups, object creation and destruction, existence
 * and persistence state, timestamps, order numbers and member values) to the cache held in
 * NextCache, so subclasses sit in a chain and step in only where they override. Apart from that
 * link no member keeps data or does work of its own. NextCache must be assigned before any call or
 * event subscription. Because NextCache is itself an ICache, chains can be stacked, each link
 * forwarding to the next.
 */
using Elrevia.Delphi;
using Elrevia.Eco.Cache;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// A cache placed in front of another one: every call is passed on to NextCache. Subclasses
	/// override the calls they want to watch or refuse.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldUndoHandler")]
	public abstract class ChainedCacheBase : ICache
	{
		/// <summary>
		/// Null until assigned; every member dereferences it without a check, so using the cache
		/// before it is set throws NullReferenceException.
		/// </summary>
		private ICache nextCache;

		public ICache NextCache
		{
			get { return nextCache; }
			// Reassigning does not move event handlers: those added earlier stay on the old cache,
			// and a later remove goes to the new one.
			set { nextCache = value; }
		}

		/// <summary>
		/// Handlers are attached to the next cache rather than kept here, so that cache calls them
		/// directly; a subclass must override the event to see or filter these notifications.
		/// </summary>
		public virtual event Elrevia.Eco.Cache.ValueChangedDelegate ValueChanged
		{
			add { nextCache.ValueChanged += value; }
			remove { nextCache.ValueChanged -= value; }
		}

		public virtual event ExistenceChangedDelegate ExistenceChanged
		{
			add { nextCache.ExistenceChanged += value; }
			remove { nextCache.ExistenceChanged -= value; }
		}

		public virtual event CanDestroyDelegate CanDestroy
		{
			add { nextCache.CanDestroy += value; }
			remove { nextCache.CanDestroy -= value; }
		}

		public virtual Locator[] GetAllLocators() { return nextCache.GetAllLocators(); }
		public virtual void ApplyTranslationList(IdTranslationList IdTranslationList) { nextCache.ApplyTranslationList(IdTranslationList); }
		public virtual void SetObjectId(Locator locator, ObjectId newId) { nextCache.SetObjectId(locator, newId); }
		public virtual Locator GetEnsuredLocatorById(ObjectId objectId) { return nextCache.GetEnsuredLocatorById(objectId); }
		public virtual Locator GetLocatorById(ObjectId objectId) { return nextCache.GetLocatorById(objectId); }
		public virtual ObjectId GetIdByLocator(Locator locator) { return nextCache.GetIdByLocator(locator); }
		public virtual Locator CreateNewObject(IClass class_) { return nextCache.CreateNewObject(class_); }
		public virtual void DestroyObject(Locator locator) { nextCache.DestroyObject(locator); }
		public virtual IClass GetUmlClass(Locator locator) { return nextCache.GetUmlClass(locator); }
		public virtual void SetExistenceState(Locator locator, Elrevia.Eco.Cache.ExistenceState value) { nextCache.SetExistenceState(locator, value); }
		public virtual Elrevia.Eco.Cache.ExistenceState GetExistenceState(Locator locator) { return nextCache.GetExistenceState(locator); }
		public virtual void SetPersistenceState(Locator locator, PersistenceState value) { nextCache.SetPersistenceState(locator, value); }
		public virtual PersistenceState GetPersistenceState(Locator locator) { return nextCache.GetPersistenceState(locator); }
		public virtual bool IsPersistent(Locator locator) { return nextCache.IsPersistent(locator); }
		public virtual bool Contains(Locator locator) { return nextCache.Contains(locator); }
		public virtual int GetTimestamp(Locator locator) { return nextCache.GetTimestamp(locator); }
		public virtual void SetTimestamp(Locator locator, int value) { nextCache.SetTimestamp(locator, value); }
		public virtual void SetCurrentOrderNo(Locator locator, int memberIndex, int orderNo) { nextCache.SetCurrentOrderNo(locator, memberIndex, orderNo); }
		/// <summary>
		/// The combined setters forward straight to NextCache rather than calling the separate
		/// ones, so a subclass watching writes must also override SetCurrentAndFetchedOrderNo and
		/// SetCurrentAndFetchedValue.
		/// </summary>
		public virtual void SetCurrentAndFetchedOrderNo(Locator locator, int memberIndex, int orderNo) { nextCache.SetCurrentAndFetchedOrderNo(locator, memberIndex, orderNo); }
		public virtual int GetCurrentOrderNo(Locator locator, int memberIndex) { return nextCache.GetCurrentOrderNo(locator, memberIndex); }
		public virtual PersistenceState GetMemberPersistenceState(Locator locator, int memberIndex) { return nextCache.GetMemberPersistenceState(locator, memberIndex); }
		public virtual void SetMemberPersistenceState(Locator locator, int memberIndex, PersistenceState value) { nextCache.SetMemberPersistenceState(locator, memberIndex, value); }
		public virtual object GetCurrentValue(Locator locator, int memberIndex) { return nextCache.GetCurrentValue(locator, memberIndex); }
		public virtual void SetCurrentValue(Locator locator, int memberIndex, object value) { nextCache.SetCurrentValue(locator, memberIndex, value); }
		public virtual object GetFetchedValue(Locator locator, int index) { return nextCache.GetFetchedValue(locator, index); }
		public virtual void SetFetchedValue(Locator locator, int index, object value) { nextCache.SetFetchedValue(locator, index, value); }
		public virtual void SetCurrentAndFetchedValue(Locator locator, int index, object value) { nextCache.SetCurrentAndFetchedValue(locator, index, value); }
	}
}
