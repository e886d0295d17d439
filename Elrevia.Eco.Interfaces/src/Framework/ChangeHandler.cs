/*
 * Queues notices about objects that others changed in the database, and applies to the cache
 * whatever action a caller picks for each notice. Each Add method wraps a notice in a nested
 * Change and appends it to a shared list under a lock on the handler. GetChanges returns a
 * snapshot of that list, and callers set Action on the items. ApplyAll then batch-reads the needed
 * database values before calling Apply on each item. A change whose action completes removes
 * itself from the list; changes still Undecided, or whose action could not finish, stay pending.
 * The nested changes reach Cache, ObjectRepresentationProvider and PersistenceMapper through the
 * handler, so these must be set before changes are inspected or applied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Eco.Cache;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Services;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Globalization;
using ExistenceState = Elrevia.Eco.Cache.ExistenceState;

namespace Elrevia.Eco.Framework
{
	/// <summary>
	/// Collects changes made in the database by others and applies the chosen actions to the cache.
	/// </summary>
	public class ChangeHandler : IChangeHandler
	{
		private ICache m_cache;
		/// <summary>
		/// A reference to the cache.
		/// </summary>
		public ICache Cache
		{
			get
			{
				return m_cache;
			}
			set
			{
				m_cache = value;
			}
		}
		
		private IObjectRepresentationProvider m_objRepProv;
		/// <summary>
		/// A reference to the ObjectService.
		/// </summary>
		public IObjectRepresentationProvider ObjectRepresentationProvider
		{
			get
			{
				return m_objRepProv;
			}
			set
			{
				m_objRepProv = value;
			}
		}

		/// <summary>
		/// Used only by FetchNewDbValues to read the database values that Reread, Keep and Verify
		/// compare against or copy into the cache.
		/// </summary>
		private IPersistenceMapper m_persistenceMapper;
		/// <summary>
		/// A reference to the IPersistenceMapper.
		/// </summary>
		public IPersistenceMapper PersistenceMapper
		{
			get
			{
				return m_persistenceMapper;
			}
			set
			{
				m_persistenceMapper = value;
			}
		}

		/// <summary>
		/// Pending changes in arrival order, all of them Change instances. Every access locks the
		/// handler instance. Entries leave only through Remove, when a change's Apply completes.
		/// </summary>
		private ArrayList m_list = new ArrayList();
		
		/// <summary>
		/// Default constructor.
		/// </summary>
		public ChangeHandler()
		{
		}

		/// <summary>
		/// Adds notification of a member change.
		/// </summary>
		/// <param name="locator">A locator to the changed object.</param>
		/// <param name="feature">The changed member.</param>
		public void AddMemberChanged(Locator locator, IStructuralFeature feature) 
		{
			lock (this)
			{
				// Each change keeps a reference to this handler so it can reach the cache and
				// later remove itself from m_list.
				m_list.Add(new MemberChange(locator, feature, this));
			}
		}

		/// <summary>
		/// Adds notification of creation of an object.
		/// </summary>
		/// <param name="obj">The id of the created object.</param>
		public void AddObjectCreated(ObjectId obj) 
		{
			lock (this)
			{
				m_list.Add(new ObjectCreatedChange(obj, this));
			}
		}

		/// <summary>
		/// Adds notification of deletion of an object.
		/// </summary>
		/// <param name="locator">A locator to the deleted object.</param>
		public void AddObjectDeleted(Locator locator) 
		{
			lock (this)
			{
				m_list.Add(new ObjectDeletedChange(locator, this));
			}
		}
		/// <summary>
		/// Adds notification of a conflicting link.
		/// </summary>
		/// <param name="locator">A locator to the object owning the link.</param>
		/// <param name="end">The association end of the link.</param>
		/// <param name="newValue">A locator to the new linked object.</param>
		public void AddLinkConflict(Locator locator, IAssociationEnd end, Locator newValue) 
		{
			lock (this)
			{
				m_list.Add(new LinkConflict(locator, end, newValue, this));
			}
		}

		/// <summary>
		/// Adds notification that the element extents have changed.
		/// </summary>
		public void AddAllChanged() 
		{
			lock (this)
			{
				m_list.Add(new AllChange(this));
			}
		}
		
		/// <summary>
		/// Works in two passes over the given changes and touches only member changes whose
		/// NeedsDbValue is true. The first pass collects object ids, and the second assigns each
		/// change its member value from one shared fetch.
		/// </summary>
		private void FetchNewDbValues(IChange[] changes) 
		{
			ObjectIdList elementList = new ObjectIdList();
			foreach (IChange change in changes) 
			{
				MemberChange memberChange = change as MemberChange;
				if (memberChange != null) 
				{
					if (memberChange.NeedsDbValue) 
					{
						ObjectId id = Cache.GetIdByLocator(memberChange.Locator);
						// Delayed-fetch members are fetched one object at a time, passing their
						// own member index explicitly. The batch fetch below passes no extra
						// member indexes.
						if (memberChange.StructuralFeature.EcoStructuralFeature.IsDelayedFetch) 
						{
							DataRepresentation.Datablock datablock;
							ObjectIdList ol = new ObjectIdList();
							ol.Add(id);
							PersistenceMapper.Fetch(ol, out datablock, new int[] { memberChange.StructuralFeature.EcoStructuralFeature.IndexInAllStructuralFeatures });
							object o = datablock.GetObjectContents(id).GetMember(memberChange.StructuralFeature.EcoStructuralFeature.IndexInAllStructuralFeatures);
							memberChange.SetDbValue(o);
						}
						else 
						{
							// Removes duplicate ids, so an object with several changed members is
							// fetched once. For example, two member changes on the same object add
							// a single id.
							if (!elementList.Contains(id)) 
							{
								elementList.Add(id);
							}
						}
					}
				}
			}
			DataRepresentation.Datablock datablock2;
			// One fetch covers every collected id. It is made even when the list is empty.
			PersistenceMapper.Fetch(elementList, out datablock2, new int[0]);
			// Skips delayed-fetch members, because the first pass already assigned their values.
			foreach (IChange change in changes) 
			{
				MemberChange memberChange = change as MemberChange;
				if (memberChange != null) 
				{
					if (memberChange.NeedsDbValue) 
					{
						if (!memberChange.StructuralFeature.EcoStructuralFeature.IsDelayedFetch) 
						{
							ObjectId id = Cache.GetIdByLocator(memberChange.Locator);
							object o = datablock2.GetObjectContents(id).GetMember(memberChange.StructuralFeature.EcoStructuralFeature.IndexInAllStructuralFeatures);
							memberChange.SetDbValue(o);
						}
					}
				}
			}
		}

		/// <summary>
		/// Call to start the reconcilation process, it will walk the changes and try
		/// to apply them.
		/// </summary>
		public void ApplyAll() 
		{
			// Works on a snapshot, so changes added while applying are not processed in this pass.
			IChange[] changes = GetChanges();
			// Database values are loaded in bulk first. Otherwise each Apply that reads DbValue
			// would trigger its own fetch.
			FetchNewDbValues(changes);
			foreach (IChange change in changes) 
			{
				// An exception from one change, such as Keep on an unmodified member, does not
				// stop the others. Because Remove is never reached for that change, it stays in
				// m_list.
				try 
				{
					change.Apply();
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Fetches all the changes.
		/// </summary>
		/// <returns>An array of changes.</returns>
		public IChange[] GetChanges() 
		{
			// Copy the values since we release the lock after getting the changes
			// There is a problem with this, some code may expect to be able to make changes in the IChange (setting IChange.Action for example) and
			// then make calls on ChangeHandler to commit the changes (perform the action). ChangeHandler will then look in m_list for the options to use.
			// This does not work with the returned values copied into the newly created ArrayList that is returned here. Custom code will have to call
			// RemoveChange to really apply their actions, then use the returned IChange on their own.
			IChange[] changes;
			lock (this)
			{
				// The array is filled while the lock is held, so the snapshot matches a single
				// moment of m_list.
				changes = new IChange[m_list.Count];
				for (int i = 0; i<m_list.Count; i++) 
				{
					changes[i] = (IChange) m_list[i];
				}
			}
			return changes;
		}
		
		/// <summary>
		/// Called by a change when its Apply completes. ArrayList.Remove removes the first matching
		/// entry and does nothing if the change is absent.
		/// </summary>
		private void Remove(Change change) 
		{
			lock (this)
			{
				m_list.Remove(change);
			}
		}
		
		#region Change classes

		/// <summary>
		/// Common base of every change kind. Each subclass's Apply switches on Action and, on
		/// success, removes itself from the handler and sets m_applied.
		/// </summary>
		private abstract class Change : IChange 
		{
			protected ChangeHandler m_handler;
			/// <summary>
			/// While the action is Undecided, every Apply does nothing and the change stays
			/// pending.
			/// </summary>
			ChangeActionKind m_action = ChangeActionKind.Undecided;

			public abstract ChangeKind Kind
			{
				get;
			}

			public ChangeActionKind Action
			{
        get { return m_action; }
        set { m_action = value; }
      }
			
			public abstract IElement ChangedElement 
			{
				get;
			}

			public abstract void Apply();
			
			/// <summary>
			/// Set together with removal from the handler, so any later Apply call returns
			/// immediately.
			/// </summary>
			protected bool m_applied = false;

			public bool Applied
			{
        get { return m_applied; }
      }
			
			public Change(ChangeHandler handler) 
			{
				m_handler = handler;
			}
			
			public abstract bool IsDirectConflict 
			{
				get;
			}
		}
		
		/// <summary>
		/// A database change to one member of a cached object, identified by a locator and the
		/// member's structural feature.
		/// </summary>
		private class MemberChange : Change 
		{
			private Locator m_locator;
			public Locator Locator { get { return m_locator; } }
			
			private IStructuralFeature m_feature;
			public IStructuralFeature StructuralFeature { get { return m_feature; } }

			public override ChangeKind Kind
			{
				get { return ChangeKind.MemberChanged; }
			}
			
			public override IElement ChangedElement 
			{
				get
				{
					// Resolves the changed property on each access through the object
					// representation provider, without caching it.
					return m_handler.ObjectRepresentationProvider.IObjectForLocator(m_locator).Properties[m_feature];
				}
			}

			public override void Apply()
			{
				if (!m_applied) 
				{
					bool done = false;
					// The member's position in the cache. All cache calls below address the member
					// by this index.
					int memberIndex = m_feature.EcoStructuralFeature.IndexInAllStructuralFeatures;
					switch (Action) 
					{
						case ChangeActionKind.Ignore:{
							done = true;
							break;
						}
						case ChangeActionKind.Discard:{
							// Only the member's persistence state changes. Its cached value is
							// left as it is.
							m_handler.Cache.SetMemberPersistenceState(m_locator, memberIndex, PersistenceState.Invalid);
							done = true;
							break;
						}
						case ChangeActionKind.Reread:{
							// A single-link member arrives from the database as an object id,
							// which is turned into a cache locator before it is stored.
							SingleAssociationEnd sae = DbValue as SingleAssociationEnd;
							if (sae != null) 
							{
								Locator dbLocator = null;
								// A null id means the database holds no link, so null is stored as
								// the member's value.
								if (sae.Id != null) 
								{
									dbLocator = m_handler.Cache.GetEnsuredLocatorById(sae.Id);
								}
								m_handler.Cache.SetCurrentAndFetchedValue(m_locator, memberIndex, dbLocator);
								m_handler.Cache.SetMemberPersistenceState(m_locator, memberIndex, PersistenceState.Current);
							}
							else 
							{
								// Members not stored in the object's own row are marked Invalid
								// instead of being overwritten with the fetched value.
								if (!m_feature.EcoStructuralFeature.IsStoredInObject) 
								{
									m_handler.Cache.SetMemberPersistenceState(m_locator, memberIndex, PersistenceState.Invalid);
								}
								else 
								{
									m_handler.Cache.SetCurrentAndFetchedValue(m_locator, memberIndex, DbValue);
									m_handler.Cache.SetMemberPersistenceState(m_locator, memberIndex, PersistenceState.Current);
								}
							}
							done = true;
							break;
						}
						case ChangeActionKind.Keep:{
							// Keep applies only to members the local user has modified. Otherwise
							// it throws, and ApplyAll swallows that, leaving the change pending.
							if (m_handler.Cache.GetMemberPersistenceState(m_locator, memberIndex) != PersistenceState.Modified) 
							{
								throw new InvalidOperationException(ResManager.GetString(this, "sKeepOnlyValidForModifiedMembers"));
							}
							SingleAssociationEnd sae = DbValue as SingleAssociationEnd;
							if (sae != null) 
							{
								Locator dbLocator = null;
								if (sae.Id != null) 
								{
									dbLocator = m_handler.Cache.GetEnsuredLocatorById(sae.Id);
								}
								// Only the fetched value is replaced. The current value and its
								// Modified state remain, so the local edit is kept on top of the
								// new database value.
								m_handler.Cache.SetFetchedValue(m_locator, memberIndex, dbLocator);
							}
							else 
							{
								m_handler.Cache.SetFetchedValue(m_locator, memberIndex, DbValue);
							}
							done = true;
							break;
						}
						case ChangeActionKind.Verify:{
							// Verify completes only when the cache's fetched value equals the
							// database value. A mismatch leaves done false, so the change stays
							// pending.
							if (StructuralFeature.FeatureType == FeatureType.Attribute)
							{
								done = object.Equals(m_handler.Cache.GetFetchedValue(m_locator, memberIndex), DbValue);
							}
							else 
							{
								if (StructuralFeature.Multiplicity.IsSingle) 
								{
									ObjectId oldLocalId = null;
									Locator locator = m_handler.Cache.GetFetchedValue(m_locator, memberIndex) as Locator;
									if (locator != null) 
									{
										oldLocalId = m_handler.Cache.GetIdByLocator(locator);
									}
									SingleAssociationEnd dbObj = DbValue as SingleAssociationEnd;
									done = object.Equals(oldLocalId, dbObj.Id);
								}
								else 
								{
									IList fetchedLocatorList = m_handler.Cache.GetFetchedValue(m_locator, memberIndex) as IList;
									ObjectIdList dbIdList = null;
									if (DbValue as IndirectMultiAssociationEnd != null) 
									{
										dbIdList = (DbValue as IndirectMultiAssociationEnd).List1;
									}
									else if (DbValue as MultiAssociationEnd != null) 
									{
										dbIdList = (DbValue as MultiAssociationEnd).List;
									}
									// Lists of different length, or a missing list on either side,
									// never verify.
									if ((fetchedLocatorList != null) && (dbIdList != null) && (fetchedLocatorList.Count == dbIdList.Count)) 
									{
										done = true;
										// Ordered ends compare position by position, while
										// unordered ends only check membership. For example,
										// fetched [A,B] against database [B,A] fails when ordered
										// and passes when unordered.
										if ((StructuralFeature as IAssociationEnd).Ordering == OrderingKind.Ordered) 
										{
											for (int i = 0; i < fetchedLocatorList.Count; i++) 
											{
												if (!dbIdList[i].Equals(m_handler.Cache.GetIdByLocator((Locator)fetchedLocatorList[i]))) 
												{
													done = false;
												}
											}
										}
										else 
										{
											foreach (Locator inMemberLocator in fetchedLocatorList) 
											{
												if (!dbIdList.Contains(m_handler.Cache.GetIdByLocator(inMemberLocator))) 
												{
													done = false;
												}
											}
										}
									}
								}
							}
							break;
						}
						case ChangeActionKind.Undecided:{
							break;
						}
					}
					if (done) 
					{
						m_handler.Remove(this);
						m_applied = true;
					}
				}
			}
			
			public bool NeedsDbValue 
			{
				get
				{
					// A database value is needed only once, and only for the actions that read
					// DbValue in Apply.
					return !DbValueAssigned && (Action == ChangeActionKind.Reread || Action == ChangeActionKind.Verify || Action == ChangeActionKind.Keep);
				}
			}
			
			public override bool IsDirectConflict 
			{
				get
				{
					// This is a direct conflict when the local copy of the same member has unsaved
					// edits.
					return m_handler.Cache.GetMemberPersistenceState(m_locator, m_feature.EcoStructuralFeature.IndexInAllStructuralFeatures) == PersistenceState.Modified;
				}
			}

			public MemberChange(Locator locator, IStructuralFeature feature, ChangeHandler handler) : base(handler) 
			{
				m_locator = locator;
				m_feature = feature;
			}

			private object m_dbValue;
			private bool m_dbValueAssigned = false;
			
			public object DbValue 
			{
				get
				{
					// Reading DbValue before it is assigned runs a fetch for this change alone.
					// That fetch assigns a value only if NeedsDbValue holds. Otherwise the getter
					// returns null.
					if (!DbValueAssigned) 
					{
						// fetch db of this object
						m_handler.FetchNewDbValues(new IChange[] { this });
					}
					return m_dbValue;
				}
			}
			public bool DbValueAssigned
			{
				get
				{
					return m_dbValueAssigned;
				}
			}
			public void SetDbValue(object value) 
			{
				m_dbValue = value;
				m_dbValueAssigned = true;
			}
		}
		
		/// <summary>
		/// Records that another party created an object. Only the object id is known, so
		/// ChangedElement is null.
		/// </summary>
		private class ObjectCreatedChange : Change 
		{
			private ObjectId m_id;

			public override ChangeKind Kind
			{
				get { return ChangeKind.ObjectCreated; }
			}
			
			public override IElement ChangedElement 
			{
				get
				{
					return null;
				}
			}

			public override void Apply()
			{
				if (!m_applied) 
				{
					bool done = false;
					switch (Action) 
					{
						case ChangeActionKind.Ignore:{
							done = true;
							break;
						}
						case ChangeActionKind.Discard:
						// Discard, Keep and Reread all just register the object in the cache.
						// Verify is not handled, so under Verify the change stays pending.
						case ChangeActionKind.Keep:
						case ChangeActionKind.Reread:{
							// Make sure the object is known in the cache
							m_handler.Cache.GetEnsuredLocatorById(m_id);
							done = true;
							break;
						}
						case ChangeActionKind.Undecided:{
							break;
						}
					}
					if (done) 
					{
						m_handler.Remove(this);
						m_applied = true;
					}
				}
			}
			
			public override bool IsDirectConflict 
			{
				get
				{
					return false;
				}
			}

			public ObjectCreatedChange(ObjectId id, ChangeHandler handler) : base(handler) 
			{
				m_id = id;
			}
		}
		
		private class ObjectDeletedChange : Change 
		{
			private Locator m_locator;

			public override ChangeKind Kind
			{
				get { return ChangeKind.ObjectDeleted; }
			}
			
			public override IElement ChangedElement 
			{
				get
				{
					return m_handler.ObjectRepresentationProvider.IObjectForLocator(m_locator);
				}
			}

			public override void Apply()
			{
				if (!m_applied) 
				{
					bool done = false;
					switch (Action) 
					{
						case ChangeActionKind.Ignore:{
							done = true;
							break;
						}
						case ChangeActionKind.Discard:
						case ChangeActionKind.Reread:{
							// Revert the objects member and mark as deleted, db bound members have to be tagged Invalid
							IClass c = m_handler.Cache.GetUmlClass(m_locator);
							IStructuralFeatureCollection features = c.EcoClass.AllStructuralFeatures;
							for (int i = 0; i < features.Count; i++) 
							{
								IStructuralFeature sf = features[i];
								// Only association ends stored in the object and not locally
								// modified are cleared to null. Local link edits are left in
								// place.
								if (sf.FeatureType == FeatureType.AssociationEnd && sf.EcoStructuralFeature.IsStoredInObject && m_handler.Cache.GetMemberPersistenceState(m_locator, i) != PersistenceState.Modified) 
								{
									m_handler.Cache.SetCurrentAndFetchedValue(m_locator, i, null);
									m_handler.Cache.SetMemberPersistenceState(m_locator, i, PersistenceState.Current);
								}
							}
							// The object is marked Deleted and Current, so the cache treats the
							// deletion as already matching the database.
							m_handler.Cache.SetExistenceState(m_locator, ExistenceState.Deleted);
							m_handler.Cache.SetPersistenceState(m_locator, PersistenceState.Current);
							done = true;
							break;
						}
						case ChangeActionKind.Keep:{
							// Keep is accepted only when the object is already deleted locally. It
							// then only marks the object Current.
							if (m_handler.Cache.GetExistenceState(m_locator) != ExistenceState.Deleted) 
							{
								throw new InvalidOperationException("Action 'Keep' is only valid if the object is deleted.");
							}
							m_handler.Cache.SetPersistenceState(m_locator, PersistenceState.Current);
							done = true;
							break;
						}
						case ChangeActionKind.Undecided:{
							break;
						}
					}
					if (done) 
					{
						m_handler.Remove(this);
						m_applied = true;
					}
				}
			}
			
			public override bool IsDirectConflict 
			{
				get
				{
					return m_handler.Cache.GetPersistenceState(m_locator) == PersistenceState.Modified;
				}
			}
			
			public ObjectDeletedChange(Locator locator, ChangeHandler handler) : base(handler) 
			{
				m_locator = locator;
			}
		}

		/// <summary>
		/// Another party linked this object, through m_end, to m_newValue in the database.
		/// </summary>
		private sealed class LinkConflict : Change 
		{
			private Locator m_locator;
			private IAssociationEnd m_end;
			private Locator m_newValue;
			
			public override ChangeKind Kind
			{
				get { return ChangeKind.LinkConflict; }
			}

			public override IElement ChangedElement 
			{
				get
				{
					return m_handler.ObjectRepresentationProvider.IObjectForLocator(m_locator).Properties[m_end];
				}
			}

			public override void Apply()
			{
				if (!m_applied) 
				{
					bool done = false;
					// localIndex addresses m_end on the owning side, and newIndex addresses the
					// opposite end on m_newValue.
					int localIndex = m_end.EcoStructuralFeature.IndexInAllStructuralFeatures;
					int newIndex = m_end.OppositeEnd.EcoAssociationEnd.IndexInAllStructuralFeatures;
					switch (Action) 
					{
						case ChangeActionKind.Ignore:{
							done = true;
							break;
						}
						case ChangeActionKind.Discard:
						case ChangeActionKind.Reread:{
							// Prepare for overwrite...
							if (m_end.OppositeEnd.Multiplicity.IsSingle) 
							{
								// With a single opposite end, m_newValue can link to only one
								// owner. Example: X gains link to Y while Y's opposite end points
								// at W; W's member is cleared and marked Invalid before X is set
								// to Y.
								Locator oldOtherLocator = m_handler.Cache.GetCurrentValue(m_newValue, newIndex) as Locator;
								if (oldOtherLocator != null) 
								{
									m_handler.Cache.SetCurrentAndFetchedValue(oldOtherLocator, localIndex, null);
									m_handler.Cache.SetMemberPersistenceState(oldOtherLocator, localIndex, PersistenceState.Invalid);
								}
							}
							// The owner's member takes the database value, and the opposite end on
							// m_newValue is only marked Current; its value is not written here.
							m_handler.Cache.SetCurrentAndFetchedValue(m_locator, localIndex, m_newValue);
							m_handler.Cache.SetMemberPersistenceState(m_locator, localIndex, PersistenceState.Current);
							if (m_end.OppositeEnd.Multiplicity.IsSingle) 
							{
								m_handler.Cache.SetMemberPersistenceState(m_newValue, newIndex, PersistenceState.Current);
							}
							done = true;
							break;
						}
						case ChangeActionKind.Keep:{
							// Keep requires that the old owner's member has local edits, as
							// IsDirectConflict checks.
							if (!IsDirectConflict) 
							{
								throw new InvalidOperationException(ResManager.GetString(this, "sKeepOnlyValidForModifiedMembers"));
							}
							// The database link becomes the fetched value, while the current value
							// is set to null and marked Modified.
							m_handler.Cache.SetFetchedValue(m_locator, localIndex, m_newValue);
							m_handler.Cache.SetCurrentValue(m_locator, localIndex, null);
							m_handler.Cache.SetMemberPersistenceState(m_locator, localIndex, PersistenceState.Modified);
							m_handler.Cache.SetMemberPersistenceState(m_newValue, newIndex, PersistenceState.Current);
							done = true;
							break;
						}
						case ChangeActionKind.Undecided:{
							break;
						}
					}
					if (done) 
					{
						m_handler.Remove(this);
						m_applied = true;
					}
				}
			}
			
			public override bool IsDirectConflict 
			{
				get
				{
					// Only a single opposite end can displace a previous owner, so multi-valued
					// opposite ends never conflict directly.
					if (!m_end.OppositeEnd.Multiplicity.IsSingle) 
					{
						return false;
					}
					int localIndex = m_end.EcoStructuralFeature.IndexInAllStructuralFeatures;
					int newIndex = m_end.OppositeEnd.EcoAssociationEnd.IndexInAllStructuralFeatures;
					Locator oldOtherLocator = m_handler.Cache.GetCurrentValue(m_newValue, newIndex) as Locator;
					if (oldOtherLocator != null) 
					{
						return m_handler.Cache.GetMemberPersistenceState(oldOtherLocator, localIndex) == PersistenceState.Modified;
					}
					return false;
				}
			}
			
			public LinkConflict(Locator locator, IAssociationEnd end, Locator newValue, ChangeHandler handler) : base(handler) 
			{
				m_locator = locator;
				m_end = end;
				m_newValue = newValue;
			}
		}

		/// <summary>
		/// Reports that element extents changed as a whole. Apply completes only for Ignore; every
		/// other action leaves it pending.
		/// </summary>
		private class AllChange : Change 
		{
			public override ChangeKind Kind
			{
				get { return ChangeKind.All; }
			}

			public override IElement ChangedElement 
			{
				get
				{
					return null;
				}
			}
			
			public override void Apply()
			{
				if (!m_applied) 
				{
					bool done = false;
					switch (Action) 
					{
						case ChangeActionKind.Ignore:{
							done = true;
							break;
						}
						case ChangeActionKind.Discard:{
							// Can't do this here - have to do this on a per class-basis...
							break;
						}
						case ChangeActionKind.Keep:{
							// Can't do this here - have to do this on a per class-basis...
							break;
						}
						case ChangeActionKind.Verify:{
							// Can't do this here - have to do this on a per class-basis...
							break;
						}
						case ChangeActionKind.Reread:{
							// Can't do this here - have to do this on a per class-basis...
							break;
						}
						case ChangeActionKind.Undecided:{
							break;
						}
					}
					if (done) 
					{
						m_handler.Remove(this);
						m_applied = true;
					}
				}
			}
			
			public override bool IsDirectConflict 
			{
				get
				{
					return false;
				}
			}

			public AllChange(ChangeHandler handler) : base(handler) 
			{
			}
		}

		#endregion
	}
}
