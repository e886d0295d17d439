/*
 * Keeps the in-memory object cache and a persistence mapper in step. An update takes the given
 * locators and widens them with the link partners that must be written with them. It packs them
 * into a Datablock for the mapper, then stamps timestamps, applies id translations, marks members
 * current and destroys deleted objects. A fetch collects the ids of objects that still have
 * invalid members, asks the mapper for a Datablock and writes it back, filling association ends
 * from both sides. It leaves members that are already loaded or modified as they are. Sync support
 * keeps the last sync version and the versions made by this handler's own updates, so
 * RetrieveChanges can report changes to the change handler.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Cache;
using Elrevia.Eco.Services;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Framework;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Internal.CoreGate;

namespace Elrevia.Eco.Internal
{
	public partial class TBoldSystemPersistenceHandler : Elrevia.Eco.Internal.TBoldAbstractSystemPersistenceHandler
	{
		#region inner classes
		[ComVisibleAttribute(false), CLSCompliantAttribute(false)]
		public partial class HandlerClassInfo : Elrevia.Eco.Internal.TBoldAbstractSystemPersistenceHandler.PersistenceHandlerFactory
		{
			/// <summary>
			/// Creates a new handler each time it is called. The static constructor publishes one
			/// factory object through Instance the first time the class is used.
			/// </summary>
			public override object CreateInstance()
			{
				return new TBoldSystemPersistenceHandler();
			}
			static HandlerClassInfo()
			{
				Instance = new HandlerClassInfo();
			}

			public HandlerClassInfo()
			{
				// Records which type this factory builds and links it to the base handler's
				// factory as its parent.
				FInstanceTypeHandle = typeof(TBoldSystemPersistenceHandler).TypeHandle;
				FClassParent = Elrevia.Eco.Internal.TBoldAbstractSystemPersistenceHandler.PersistenceHandlerFactory.Instance;
			}
		}
		#endregion

		/// <summary>
		/// Does every read and write to the store. While it is null, Persistent is false and
		/// GetAllWithCondition throws.
		/// </summary>
		private Elrevia.Eco.Persistence.IPersistenceMapper persistenceMapper;
		/// <summary>
		/// Starts as None. EnsureSyncVersion fills it from the mapper before the first query, fetch
		/// or update, and RetrieveChanges moves it forward after each successful call.
		/// </summary>
		private Elrevia.Eco.Persistence.SyncVersion lastSyncVersion;
		/// <summary>
		/// Holds the sync version returned by each update made while sync is supported. It is
		/// handed to GetChangesSince together with lastSyncVersion. Nothing in this class removes
		/// entries.
		/// </summary>
		private ArrayList ownSyncVersions;
		/// <summary>
		/// Filled directly as an out argument of the mapper's Update. It stays -1 until the first
		/// update.
		/// </summary>
		private int latestUpdateTimestamp;
		/// <summary>
		/// Remembers timestamp-to-time answers from the mapper, so a repeated GetTimeForTimestamp
		/// call does not go back to the store.
		/// </summary>
		private Elrevia.Eco.Internal.TBoldTimeMappingCache timestampToTimeCache;
		private Elrevia.Eco.Internal.TBoldTimeMappingCache timeToTimestampCache;
		/// <summary>
		/// These two fields cache SupportsSync. The value is computed on the first read and is not
		/// recomputed if PersistenceMapper changes afterwards.
		/// </summary>
		private bool syncSupportKnown;
		private bool syncSupported;

		/// <summary>
		/// Returns true as soon as one persistent member that is not delayed-fetch is Invalid. The
		/// index into AllStructuralFeatures is the same member index the cache uses. For example, a
		/// class with [persistent attribute Current, delayed persistent member Invalid,
		/// non-persistent member Invalid] gives false, so a plain Fetch skips that object.
		/// </summary>
		internal bool HasPendingMembers(Elrevia.Eco.Cache.Locator locator)
		{
			Elrevia.Eco.UmlRt.IStructuralFeature FeatureAlias;
			Elrevia.Eco.UmlRt.IClass cls = this.Cache.GetUmlClass(locator);
			for (int Loop = 0; Loop < cls.EcoClass.AllStructuralFeatures.Count; Loop++)
			{
				FeatureAlias = cls.EcoClass.AllStructuralFeatures[Loop];
				if (!FeatureAlias.EcoStructuralFeature.IsDelayedFetch && FeatureAlias.EcoStructuralFeature.Persistent && (this.Cache.GetMemberPersistenceState(locator, Loop) == Elrevia.Eco.Cache.PersistenceState.Invalid))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Builds the data sent to the mapper. An object whose existence is changed is sent as new or
		/// deleted; any other goes as existing, so that only its members are written.
		/// </summary>
		internal Elrevia.Eco.DataRepresentation.Datablock BuildDatablock(System.Collections.ICollection locators)
		{
			Elrevia.Eco.Cache.Locator BoldObject;
			Elrevia.Eco.DataRepresentation.ObjectContents Objectcontents;
			Elrevia.Eco.DataRepresentation.Datablock Result = new Elrevia.Eco.DataRepresentation.Datablock();
			Elrevia.Eco.DataRepresentation.ObjectId ObjectId;
			Elrevia.Eco.UmlRt.IStructuralFeatureCollection structuralFeatures;
			Elrevia.Eco.UmlRt.IStructuralFeature featureAlias;
			Elrevia.Eco.Cache.Locator relatedBoldObject;
			Elrevia.Eco.DataRepresentation.ObjectId idAlias;
			foreach (object item in locators)
			{
				BoldObject = item as Elrevia.Eco.Cache.Locator;
				ObjectId = this.Cache.GetIdByLocator(BoldObject);
				// Uses GetEnsuredObjectContents, so a locator listed twice shares one
				// ObjectContents entry and its members are simply set again.
				Objectcontents = Result.GetEnsuredObjectContents(ObjectId);
				// The object-level state is Modified only when the object's existence changed, so
				// a locally deleted object is sent as Deleted and any other such object as New.
				if (this.Cache.GetPersistenceState(BoldObject) == Elrevia.Eco.Cache.PersistenceState.Modified)
				{
					if (this.Cache.GetExistenceState(BoldObject) == Elrevia.Eco.Cache.ExistenceState.Deleted)
					{
						Objectcontents.ExistenceState = Elrevia.Eco.DataRepresentation.ExistenceState.Deleted;
					}
					else
					{
						Objectcontents.ExistenceState = Elrevia.Eco.DataRepresentation.ExistenceState.New;
					}
				}
				else
				{
					Objectcontents.ExistenceState = Elrevia.Eco.DataRepresentation.ExistenceState.Existing;
				}
				// Member positions in AllStructuralFeatures are used directly as member numbers in
				// the ObjectContents.
				structuralFeatures = this.Cache.GetUmlClass(BoldObject).EcoClass.AllStructuralFeatures;
				for (int Loop = 0; Loop < structuralFeatures.Count; Loop++)
				{
					featureAlias = structuralFeatures[Loop];
					// Only members that are persistent, kept in this object's own row and not
					// DbAssign are written. A link whose key lives on the partner side is sent
					// with the partner.
					if (featureAlias.EcoStructuralFeature.Persistent && featureAlias.EcoStructuralFeature.SaveAction != Elrevia.Eco.UmlRt.SaveAction.DbAssign && featureAlias.EcoStructuralFeature.IsStoredInObject)
					{
						// UpdateWholeObjects sends every eligible member, changed or not. The
						// Freeze check below still applies, so a frozen member of an existing
						// object is never resent.
						if ((this.Cache.GetMemberPersistenceState(BoldObject, Loop) == Elrevia.Eco.Cache.PersistenceState.Modified) || this.System.UpdateWholeObjects)
						{
							// A frozen member is only sent for an object that is written as new.
							if ((featureAlias.EcoStructuralFeature.SaveAction != Elrevia.Eco.UmlRt.SaveAction.Freeze) || ((Objectcontents.ExistenceState == Elrevia.Eco.DataRepresentation.ExistenceState.New)))
							{
								if ((featureAlias.FeatureType == Elrevia.Eco.UmlRt.FeatureType.AssociationEnd))
								{
									// A single link goes out as the partner's id plus its order
									// number. With no partner, a null id is sent.
									relatedBoldObject = (Elrevia.Eco.Cache.Locator)(this.Cache.GetCurrentValue(BoldObject,Loop));
									if (relatedBoldObject != null)
									{
										idAlias = this.Cache.GetIdByLocator(relatedBoldObject);
									}
									else
									{
										idAlias = null;
									}
									Objectcontents.SetMember(Loop,new Elrevia.Eco.DataRepresentation.SingleAssociationEnd(idAlias, this.Cache.GetCurrentOrderNo(BoldObject,Loop)));
								}
								else
								{
									// Any other member value is passed on exactly as the cache
									// holds it.
									Objectcontents.SetMember(Loop,this.Cache.GetCurrentValue(BoldObject,Loop));
								}
							}
						}
					}
				}
			}
			return Result;
		}

		internal void ApplyDatablock(Elrevia.Eco.DataRepresentation.ObjectIdList idList, Elrevia.Eco.DataRepresentation.Datablock datablock)
		{
			Elrevia.Eco.DataRepresentation.ObjectContents objectcontentsAlias;
			Elrevia.Eco.Cache.Locator boldObject;
			Elrevia.Eco.DataRepresentation.ObjectId idAlias;
			object valueAlias;
			// Walks the ids in the order requested, not the order in the datablock. An id the
			// datablock has no contents for is skipped.
			int idCount = ((System.Collections.CollectionBase)idList).Count;
			for (int i = 0; i < idCount; i++)
			{
				idAlias = idList[i];
				objectcontentsAlias = datablock.GetObjectContents(idAlias);
				if (objectcontentsAlias != null)
				{
					// An id that the cache does not know yet gets a locator here, so fetched
					// partners and newly found objects can be linked.
					boldObject = this.Cache.GetEnsuredLocatorById(idAlias);
					// A timestamp of -1 in the contents is not written to the cache.
					if (objectcontentsAlias.Timestamp != -1)
					{
						this.Cache.SetTimestamp(boldObject,objectcontentsAlias.Timestamp);
					}
					// Existence is taken from the store only when the object has no pending local
					// create or delete. Otherwise the local state wins until it is saved.
					if ((this.Cache.GetPersistenceState(boldObject) != Elrevia.Eco.Cache.PersistenceState.Modified))
					{
						if (objectcontentsAlias.ExistenceState == Elrevia.Eco.DataRepresentation.ExistenceState.Deleted)
						{
							this.Cache.SetExistenceState(boldObject,Elrevia.Eco.Cache.ExistenceState.Deleted);
						}
						else
						{
							this.Cache.SetExistenceState(boldObject,Elrevia.Eco.Cache.ExistenceState.Existing);
						}
					}
					for (int Loop = 0; Loop < objectcontentsAlias.MemberCount; Loop++)
					{
						if (objectcontentsAlias.IsMemberAssigned(Loop))
						{
							valueAlias = objectcontentsAlias.GetMember(Loop);
							// Only members the cache holds as Invalid are filled. Modified values,
							// and values already Current, survive a refetch unchanged.
							if (this.Cache.GetMemberPersistenceState(boldObject,Loop) == Elrevia.Eco.Cache.PersistenceState.Invalid)
							{
								// Association values go to helpers that may also write the
								// partner's opposite member. Plain values are stored as both
								// current and fetched, then marked Current.
								if (valueAlias is Elrevia.Eco.DataRepresentation.MultiAssociationEnd)
								{
									ApplyMultiAssociationEnd((Elrevia.Eco.DataRepresentation.MultiAssociationEnd)valueAlias, boldObject, Loop);
								}
								else if (valueAlias is Elrevia.Eco.DataRepresentation.IndirectMultiAssociationEnd)
								{
									ApplyIndirectMultiAssociationEnd((Elrevia.Eco.DataRepresentation.IndirectMultiAssociationEnd)valueAlias, boldObject, Loop);
								}
								else if (valueAlias is Elrevia.Eco.DataRepresentation.SingleAssociationEnd)
								{
									ApplySingleAssociationEnd((Elrevia.Eco.DataRepresentation.SingleAssociationEnd)valueAlias, boldObject, Loop);
								}
								else if (valueAlias is Elrevia.Eco.DataRepresentation.IndirectSingleAssociationEnd)
								{
									ApplyIndirectSingleAssociationEnd((Elrevia.Eco.DataRepresentation.IndirectSingleAssociationEnd)valueAlias, boldObject, Loop);
								}
								else
								{
									this.Cache.SetCurrentAndFetchedValue(boldObject,Loop,valueAlias);
									this.Cache.SetMemberPersistenceState(boldObject, Loop, Elrevia.Eco.Cache.PersistenceState.Current);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Fills a many-valued end from its partners' side. Each listed partner gets its opposite
		/// member set to this object, with its list position as order number. For example, the list
		/// [A, B] sets A's opposite member to this object with order 0 and B's with order 1. The
		/// multi member itself is only marked Current here.
		/// </summary>
		internal void ApplyMultiAssociationEnd(Elrevia.Eco.DataRepresentation.MultiAssociationEnd endValue, Elrevia.Eco.Cache.Locator locator, int memberIndex)
		{
			int IndexInPartner;
			Elrevia.Eco.DataRepresentation.ObjectId idAlias;
			Elrevia.Eco.Cache.Locator relatedBoldObject;
			Elrevia.Eco.UmlRt.IAssociationEnd associationEnd = ((Elrevia.Eco.UmlRt.IAssociationEnd)(this.Cache.GetUmlClass(locator).EcoClass.AllStructuralFeatures[memberIndex]));
			Elrevia.Eco.UmlRt.IAssociationEnd oppositeEnd = associationEnd.OppositeEnd;
			IndexInPartner = oppositeEnd.EcoStructuralFeature.IndexInAllStructuralFeatures;
			int count = ((System.Collections.CollectionBase)endValue.List).Count;
			for (int Loop = 0; Loop < count; Loop++)
			{
				idAlias = endValue.List[Loop];
				relatedBoldObject = this.Cache.GetEnsuredLocatorById(idAlias);
				this.SetLinkedMember(relatedBoldObject, IndexInPartner, locator, Loop);
			}
			this.Cache.SetMemberPersistenceState(locator,memberIndex,Elrevia.Eco.Cache.PersistenceState.Current);
		}

		internal void ApplyIndirectMultiAssociationEnd(Elrevia.Eco.DataRepresentation.IndirectMultiAssociationEnd endValue, Elrevia.Eco.Cache.Locator locator, int memberIndex)
		{
			Elrevia.Eco.Cache.Locator relatedObjectLocator;
			Elrevia.Eco.DataRepresentation.ObjectId id1Alias, id2Alias;
			Elrevia.Eco.Cache.Locator linklocator;
			Elrevia.Eco.UmlRt.IAssociationEnd associationEnd = ((Elrevia.Eco.UmlRt.IAssociationEnd)(this.Cache.GetUmlClass(locator).EcoClass.AllStructuralFeatures[memberIndex]));
			// Both ends of the association class are resolved to member indexes on the link
			// object.
			int pointHereIndex = associationEnd.EcoAssociationEnd.AssociationClassEndPointingHere.EcoStructuralFeature.IndexInAllStructuralFeatures;
			int pointAwayIndex = associationEnd.EcoAssociationEnd.AssociationClassEndPointingAway.EcoStructuralFeature.IndexInAllStructuralFeatures;
			// List1 holds link objects and List2 the related objects at the same positions. List2
			// is read for every index of List1, so it must be at least as long.
			int count = ((System.Collections.CollectionBase)endValue.List1).Count;
			for (int Loop = 0; Loop < count; Loop++)
			{
				id1Alias = endValue.List1[Loop];
				id2Alias = endValue.List2[Loop];
				relatedObjectLocator = this.Cache.GetEnsuredLocatorById(id2Alias);
				linklocator = this.Cache.GetEnsuredLocatorById(id1Alias);
				// Each link object points back here with its list position as order number, and
				// points away to its related object with no order number (-1).
				this.SetLinkedMember(linklocator, pointHereIndex, locator, Loop);
				this.SetLinkedMember(linklocator, pointAwayIndex, relatedObjectLocator, -1);
			}
			this.Cache.SetMemberPersistenceState(locator,memberIndex,Elrevia.Eco.Cache.PersistenceState.Current);
		}

		internal void ApplyIndirectSingleAssociationEnd(Elrevia.Eco.DataRepresentation.IndirectSingleAssociationEnd endValue, Elrevia.Eco.Cache.Locator locator, int memberIndex)
		{
			Elrevia.Eco.Cache.Locator linklocator;
			int pointHereIndex, pointAwayIndex;
			Elrevia.Eco.DataRepresentation.ObjectId id1Alias, id2Alias;
			Elrevia.Eco.Cache.Locator relatedObjectLocator;
			Elrevia.Eco.UmlRt.IAssociationEnd associationEnd = ((Elrevia.Eco.UmlRt.IAssociationEnd)(this.Cache.GetUmlClass(locator).EcoClass.AllStructuralFeatures[memberIndex]));
			pointHereIndex = associationEnd.EcoAssociationEnd.AssociationClassEndPointingHere.EcoStructuralFeature.IndexInAllStructuralFeatures;
			pointAwayIndex = associationEnd.EcoAssociationEnd.AssociationClassEndPointingAway.EcoStructuralFeature.IndexInAllStructuralFeatures;
			// A null Id1 means no link object exists. The member is still marked Current, so the
			// empty result is not fetched again.
			if (endValue.Id1 != null)
			{
				id1Alias = endValue.Id1;
				id2Alias = endValue.Id2;
				relatedObjectLocator = this.Cache.GetEnsuredLocatorById(id2Alias);
				linklocator = this.Cache.GetEnsuredLocatorById(id1Alias);
				this.SetLinkedMember(linklocator, pointHereIndex, locator, -1);
				this.SetLinkedMember(linklocator, pointAwayIndex, relatedObjectLocator, -1);
			}
			this.Cache.SetMemberPersistenceState(locator, memberIndex, Elrevia.Eco.Cache.PersistenceState.Current);
		}

		internal void ApplySingleAssociationEnd(Elrevia.Eco.DataRepresentation.SingleAssociationEnd endValue, Elrevia.Eco.Cache.Locator locator, int memberIndex)
		{
			Elrevia.Eco.Cache.Locator relatedBoldObject;
			int oppositeIndex;
			object oldOid;
			Elrevia.Eco.UmlRt.IAssociationEnd associationEnd = ((Elrevia.Eco.UmlRt.IAssociationEnd)(this.Cache.GetUmlClass(locator).EcoClass.AllStructuralFeatures[memberIndex]));
			Elrevia.Eco.UmlRt.IAssociationEnd oppositeEnd = associationEnd.OppositeEnd;
			// The opposite end's position in the partner's class is needed to read and write the
			// partner's side of the link.
			oppositeIndex = ((Elrevia.Eco.UmlRt.IEcoStructuralFeature)(oppositeEnd.EcoAssociationEnd)).IndexInAllStructuralFeatures;
			if (endValue.Id != null)
			{
				relatedBoldObject = this.Cache.GetEnsuredLocatorById(endValue.Id);
			}
			else
			{
				relatedBoldObject = null;
			}
			// If the key is stored in this object, the value is checked against what the partner
			// already holds. If it is not, the link is written on the partner side instead, and
			// this member's state is left as it was.
			if ((((Elrevia.Eco.UmlRt.IEcoStructuralFeature)(associationEnd.EcoAssociationEnd)).IsStoredInObject))
			{
				if (relatedBoldObject != null)
				{
					// With a single opposite end that already points to a different object, the
					// stored link disagrees with the cache. A conflict is reported and this end is
					// set to null. For example, A.x arrives as B while B.y holds C: A.x becomes
					// null.
					if ((oppositeEnd.Multiplicity.IsSingle))
					{
						oldOid = this.Cache.GetCurrentValue(relatedBoldObject, oppositeIndex);
						if ((oldOid != null) && (!object.Equals(oldOid, locator)))
						{
							this.ChangeHandler.AddLinkConflict(locator, associationEnd, relatedBoldObject);
							relatedBoldObject = null;
						}
					}
					else if (this.Cache.GetMemberPersistenceState(relatedBoldObject, oppositeIndex) != Elrevia.Eco.Cache.PersistenceState.Invalid)
					{
						oldOid = this.Cache.GetCurrentValue(relatedBoldObject, oppositeIndex);
						if (!((IList)oldOid).Contains(locator))
						{
							this.ChangeHandler.AddLinkConflict(locator, associationEnd, relatedBoldObject);
							relatedBoldObject = null;
						}
					}
					// A consistent single opposite end is marked Current here without writing its
					// value.
					if ((relatedBoldObject != null) && ((oppositeEnd.Multiplicity.IsSingle)))
					{
						this.Cache.SetMemberPersistenceState(relatedBoldObject, oppositeIndex, Elrevia.Eco.Cache.PersistenceState.Current);
					}
				}
				this.Cache.SetCurrentAndFetchedValue(locator, memberIndex, relatedBoldObject);
				this.Cache.SetCurrentAndFetchedOrderNo(locator, memberIndex, endValue.OrderNo);
				this.Cache.SetMemberPersistenceState(locator, memberIndex, Elrevia.Eco.Cache.PersistenceState.Current);
			}
			else if (relatedBoldObject != null)
			{
				// When the key lives on the partner, the partner's opposite member is set to this
				// object through SetLinkedMember, so it is written only if it was Invalid.
				this.SetLinkedMember(relatedBoldObject, oppositeIndex, locator, -1);
			}
		}

		/// <summary>
		/// Writes a link into a member only when that member is Invalid: it sets the locator, the
		/// order number and the Current state. Members in any other state keep their value, so
		/// loaded or locally changed links are never overwritten by fetched data.
		/// </summary>
		internal void SetLinkedMember(Elrevia.Eco.Cache.Locator locator, int memberIndex, Elrevia.Eco.Cache.Locator linkedLocator, int orderNo)
		{
			Elrevia.Eco.Cache.PersistenceState state = this.Cache.GetMemberPersistenceState(locator, memberIndex);
			if (state == Elrevia.Eco.Cache.PersistenceState.Invalid)
			{
				this.Cache.SetCurrentAndFetchedValue(locator, memberIndex, linkedLocator);
				this.Cache.SetCurrentAndFetchedOrderNo(locator, memberIndex, orderNo);
				this.Cache.SetMemberPersistenceState(locator, memberIndex, Elrevia.Eco.Cache.PersistenceState.Current);
			}
			else if (state == Elrevia.Eco.Cache.PersistenceState.Modified)
			{
			}
			else if (state == Elrevia.Eco.Cache.PersistenceState.Current)
			{
				((object)this.Cache.GetCurrentValue(locator, memberIndex)).Equals(linkedLocator);
			}
		}

		internal void EnsureSyncVersion()
		{
			// Captures the mapper's current sync version once, when sync is supported and nothing
			// has been captured yet. Later RetrieveChanges calls then ask for changes since that
			// point.
			if (SupportsSync && object.Equals(lastSyncVersion,Elrevia.Eco.Persistence.SyncVersion.None))
			{
				lastSyncVersion = PersistenceMapper.CurrentSyncVersion;
			}
		}

		protected override int GetTimeStampOfLatestUpdate()
		{
			// Gives the timestamp from the last successful mapper Update, or -1 if none has
			// happened yet.
			return latestUpdateTimestamp;
		}

		public TBoldSystemPersistenceHandler() : base()
		{
			lastSyncVersion = Elrevia.Eco.Persistence.SyncVersion.None;
			latestUpdateTimestamp = -1;
			ownSyncVersions = new System.Collections.ArrayList();
			timestampToTimeCache = new Elrevia.Eco.Internal.TBoldTimeMappingCache(100);
			timeToTimestampCache = new Elrevia.Eco.Internal.TBoldTimeMappingCache(20);
		}

		/// <summary>
		/// Grows the list with partner objects that must be saved along with the given ones, so
		/// both sides of a changed link are written together. It returns true when nothing had to
		/// be added. With ValidateOnly the list is left unchanged, but the result still turns false
		/// when a partner is missing.
		/// </summary>
		public override bool EnsureEnclosure(System.Collections.ArrayList LocatorList, bool ValidateOnly)
		{
			EnclosureBuildState scope;
			scope.ValidateOnly = ValidateOnly;
			scope.LocatorList = LocatorList;
			scope.ListIsEnclosure = true;
			int Memberloop;
			Elrevia.Eco.Cache.Locator BoldObject;
			// Count is read on each pass, so objects appended by the helpers are examined in their
			// turn and their own partners are added too.
			for (int i = 0; i < scope.LocatorList.Count; i++)
			{
				BoldObject = (Elrevia.Eco.Cache.Locator)(scope.LocatorList[i]);
				if (BoldObject != null)
				{
					Elrevia.Eco.UmlRt.IStructuralFeatureCollection allFeatures = this.Cache.GetUmlClass(BoldObject).EcoClass.AllStructuralFeatures;
					int featureCount = allFeatures.Count;
					for (Memberloop = 0; Memberloop < featureCount; Memberloop++)
					{
						Elrevia.Eco.UmlRt.IStructuralFeature feature = allFeatures[Memberloop];
						if ((feature.FeatureType == Elrevia.Eco.UmlRt.FeatureType.AssociationEnd))
						{
							Elrevia.Eco.UmlRt.IAssociationEnd assocEnd = ((Elrevia.Eco.UmlRt.IAssociationEnd)(feature));
							// Only single-valued, persistent links that are kept in this object
							// and locally modified pull in partners.
							if (assocEnd.Multiplicity.IsSingle && assocEnd.EcoStructuralFeature.Persistent && assocEnd.EcoStructuralFeature.IsStoredInObject && (this.Cache.GetMemberPersistenceState(BoldObject, Memberloop) == Elrevia.Eco.Cache.PersistenceState.Modified))
							{
								int oppositeIndex;
								object partnerLocator;
								Elrevia.Eco.Cache.Locator partnerBoldObject = (Elrevia.Eco.Cache.Locator)(this.Cache.GetCurrentValue(BoldObject, Memberloop));
								// When both ends are kept in objects, the new partner and the
								// partners held before the change (the fetched value) are all
								// included, because their rows hold the other side of the link.
								if (assocEnd.OppositeEnd.EcoStructuralFeature.IsStoredInObject)
								{
									AddLocator(ref scope, this, partnerBoldObject);
									AddFetchedPartners(ref scope, this, BoldObject, Memberloop, assocEnd);
								}
								else
								{
									// When the opposite end is not kept in an object, the new
									// partner is included only if its id is not IsStorable. If the
									// opposite end is single, the object that partner was linked
									// to before (its fetched opposite value) is added as well.
									AddIfNonStorable(ref scope, this, partnerBoldObject);
									if (assocEnd.OppositeEnd.Multiplicity.IsSingle && partnerBoldObject != null)
									{
										oppositeIndex = assocEnd.OppositeEnd.EcoStructuralFeature.IndexInAllStructuralFeatures;
										partnerLocator = this.Cache.GetFetchedValue(partnerBoldObject, oppositeIndex);
										if (partnerLocator != null)
										{
											AddLocator(ref scope, this, (Elrevia.Eco.Cache.Locator)(partnerLocator));
										}
									}
								}
							}
							// For a locally deleted object, every persistent association end
							// brings in its fetched partners. AddFetchedPartners adds them only
							// where the opposite end is kept in an object.
							if ((this.Cache.GetExistenceState(BoldObject) == Elrevia.Eco.Cache.ExistenceState.Deleted) && assocEnd.EcoStructuralFeature.Persistent)
							{
								AddFetchedPartners(ref scope, this, BoldObject, Memberloop, assocEnd);
							}
						}
					}
				}
			}
			return scope.ListIsEnclosure;
		}

		/// <summary>
		/// Does nothing unless the system is persistent and at least one object is given. It loads
		/// the objects, then the named link on all of them, then the linked objects that still have
		/// pending members, each in a single Fetch call.
		/// </summary>
		public override void FetchLinksWithObjects(Elrevia.Eco.Cache.Locator[] objects, string LinkName)
		{
			FetchBuildState scope;
			int Loop, i;
			Elrevia.Eco.UmlRt.IClass cls;
			System.Collections.IList OidList;
			Elrevia.Eco.Cache.Locator oidOne;
			Elrevia.Eco.UmlRt.IStructuralFeature feature;
			Elrevia.Eco.UmlRt.IAssociationEnd assocEnd;
			int index;
			Elrevia.Eco.Cache.Locator[] fetchArray;
			if (this.System.BoldPersistent)
			{
				if ((objects != null ? objects.Length : 0) != 0)
				{
					scope.FetchList = new System.Collections.ArrayList();
					this.Fetch(objects);
					cls = this.Cache.GetUmlClass(objects[0]);
					// The link is looked up on the least common class of all given objects. For
					// example, a car and a truck with common base Vehicle resolve LinkName on
					// Vehicle. If there is no common class, an exception is thrown.
					for (Loop = 1; Loop < objects.Length; Loop++)
					{
						cls = (Elrevia.Eco.UmlRt.IClass)(((Elrevia.Eco.UmlRt.IClassifier)cls).EcoClassifier.LeastCommonType((Elrevia.Eco.UmlRt.IClassifier)this.Cache.GetUmlClass(objects[Loop])));
					}
					if (cls == null)
					{
						string infoString = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sNoCommonSuperClass");
						object[] extraInfo = new object[]{this.GetType().Name};
						throw new EcoException(infoString, extraInfo, ExceptionOptions.Default);
					}
					feature = cls.EcoClass.AllStructuralFeatures.GetItemByName(LinkName);
					if (!(feature is Elrevia.Eco.UmlRt.IAssociationEnd))
					{
						string infoString = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sNoSuchRoleInClass");
						object[] extraInfo = new object[]{this.GetType().Name,cls.Name,LinkName};
						throw new EcoException(infoString, extraInfo, ExceptionOptions.Default);
					}
					assocEnd = ((Elrevia.Eco.UmlRt.IAssociationEnd)(feature));
					index = assocEnd.EcoAssociationEnd.IndexInAllStructuralFeatures;
					// Only a persistent, normal link whose key is not kept in this object needs
					// its own fetch, and only for the objects where that member is still Invalid.
					if ((!(assocEnd.EcoStructuralFeature.IsStoredInObject)) && (assocEnd.EcoStructuralFeature.Persistent) && (assocEnd.AssociationEndKind == Elrevia.Eco.UmlRt.AssociationEndKind.Normal))
					{
						for (Loop = 0; Loop < objects.Length; Loop++)
						{
							if (this.Cache.GetMemberPersistenceState(objects[Loop], index) == Elrevia.Eco.Cache.PersistenceState.Invalid)
							{
								scope.FetchList.Add(objects[Loop]);
							}
						}
						if (scope.FetchList.Count > 0)
						{
							fetchArray = new Elrevia.Eco.Cache.Locator[scope.FetchList.Count];
							scope.FetchList.CopyTo(fetchArray);
							this.Fetch(fetchArray, new int[]{index});
						}
					}
					// The list is reused to collect the linked objects. AddToFetchList skips
					// nulls, duplicates and objects that are already fully loaded.
					scope.FetchList.Clear();
					for (Loop = 0; Loop < objects.Length; Loop++)
					{
						// An upper bound above 1 means the cached value is an IList of locators.
						// Otherwise it is a single locator or null.
						if ((assocEnd.Multiplicity.Upper > 1))
						{
							OidList = (System.Collections.IList)(this.Cache.GetCurrentValue(objects[Loop], index));
							int oidCount = ((System.Collections.ICollection)OidList).Count;
							for (i = 0; i < oidCount; i++)
							{
								AddToFetchList(this, ref scope, (Elrevia.Eco.Cache.Locator)(OidList[i]));
							}
						}
						else
						{
							oidOne = (Elrevia.Eco.Cache.Locator)(this.Cache.GetCurrentValue(objects[Loop], index));
							AddToFetchList(this, ref scope, oidOne);
						}
					}
					if (((System.Collections.ICollection)scope.FetchList).Count > 0)
					{
						fetchArray = new Elrevia.Eco.Cache.Locator[scope.FetchList.Count];
						scope.FetchList.CopyTo(fetchArray);
						this.Fetch(fetchArray);
					}
				}
			}
		}

		public override System.Collections.ArrayList GetAllWithCondition(Elrevia.Eco.Persistence.AbstractCondition Condition, int MaxAnswers, int Offset)
		{
			System.Collections.ArrayList Result = new System.Collections.ArrayList();
			// Needs a mapper and throws InvalidOperationException without one.
			if (PersistenceMapper == null)
			{
				throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sNoPersistenceControllerAvailable"));
			}
			this.EnsureSyncVersion();
			Elrevia.Eco.DataRepresentation.ObjectIdList IdList;
			// MaxAnswers and Offset are passed straight to the mapper. Unknown ids get new cache
			// locators in the loop below.
			PersistenceMapper.FetchIDListWithCondition(Condition, out IdList, MaxAnswers, Offset);
			Elrevia.Eco.Cache.Locator Locator;
			Elrevia.Eco.DataRepresentation.ObjectId IdAlias;
			foreach (object item in (System.Collections.IEnumerable)IdList)
			{
				IdAlias = item as Elrevia.Eco.DataRepresentation.ObjectId;
				Locator = this.Cache.GetEnsuredLocatorById(IdAlias);
				// Objects deleted locally but not yet saved are left out. The result can therefore
				// be shorter than MaxAnswers: if the mapper returns 10 ids and 2 of them are
				// pending deletes, 8 locators come back.
				if (this.Cache.GetExistenceState(Locator) != Elrevia.Eco.Cache.ExistenceState.Deleted)
				{
					Result.Add(Locator);
				}
			}
			return Result;
		}

		public override System.DateTime GetTimeForTimestamp(int Timestamp)
		{
			System.DateTime Result = default(System.DateTime);
			// A cache hit fills Result through the ref argument. On a miss the mapper is asked and
			// its answer is stored for next time.
			if (!(timestampToTimeCache.TimeForTimestamp(Timestamp, ref Result)))
			{
				PersistenceMapper.TimeForVersion(Timestamp, out Result);
				timestampToTimeCache.Add(Timestamp, Result);
			}
			return Result;
		}

		public override int GetTimestampForTime(System.DateTime ClockTime)
		{
			int Result;
			// Asks the mapper on every call; the answer is not cached.
			PersistenceMapper.VersionForTime(ClockTime, out Result);
			return Result;
		}

		public override void UpdateDatabaseWithList(params Elrevia.Eco.Cache.Locator[] LocatorList)
		{
			// Object destruction stays delayed for the whole update, and the finally block allows
			// it again even when the mapper call or a check throws.
			this.EnsureSyncVersion();
			this.System.DelayObjectDestruction();
			int Loop;
			Elrevia.Eco.Cache.Locator boldObject;
			System.Collections.ArrayList updateList = new System.Collections.ArrayList();
			try
			{
				for (Loop = 0; Loop < (LocatorList != null ? LocatorList.Length : 0); ++Loop)
				{
					boldObject = LocatorList[Loop];
					// Null locators and non-persistent objects are skipped. A persistent object
					// this cache does not contain throws before anything is sent.
					if ((boldObject != null) && this.Cache.IsPersistent(boldObject))
					{
						if (!this.Cache.Contains(boldObject))
						{
							throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sForeignObjectsInUpdateDatabase"));
						}
						updateList.Add(boldObject);
					}
				}
				if (updateList.Count > 0)
				{
					// May add partner objects to updateList. The datablock, the timestamps and
					// EndUpdateForAll below all work on the enlarged list.
					EnsureEnclosure(updateList, false);
					Elrevia.Eco.DataRepresentation.IdTranslationList translationList;
					Elrevia.Eco.Persistence.OptimisticLockingPrecondition precond;
					if (!(this.System.OptimisticLocking))
					{
						precond = null;
					}
					else
					{
						precond = new Elrevia.Eco.Persistence.OptimisticLockingPrecondition();
						this.System.OptimisticLockHandler.AddOptimisticLocks(this.System.LocatorCollectionToIObjectList(updateList, null), precond);
						// An optimistic-locking precondition with no locks in it is dropped, and
						// null is sent instead.
						if (!precond.HasOptimisticLocks)
						{
							precond = null;
						}
					}
					Elrevia.Eco.Persistence.UpdateResult result;
					Elrevia.Eco.Persistence.SyncVersion newSyncVersion;
					// The mapper writes the new timestamp straight into latestUpdateTimestamp, so
					// it changes even when the update then fails.
					PersistenceMapper.Update(BuildDatablock(updateList), precond, out translationList, out latestUpdateTimestamp, out newSyncVersion, out result);
					if (SupportsSync)
					{
						// The new sync version is recorded before the failure check, so it is kept
						// for RetrieveChanges even after a failed update.
						ownSyncVersions.Add(newSyncVersion);
					}
					// On failure, each locking conflict is reported first. A row deleted in the
					// store is reported as a deleted object. Otherwise every loaded persistent
					// member of the object is reported as changed. OptimisticLockException is
					// thrown for any failed result, and the cache states stay unsettled.
					if (result != null && result.Failed)
					{
						Elrevia.Eco.Persistence.OptimisticLockingResult optResult = result as Elrevia.Eco.Persistence.OptimisticLockingResult;
						if (optResult != null)
						{
							Elrevia.Eco.DataRepresentation.ObjectContents contents;
							Elrevia.Eco.UmlRt.IClass cls;
							foreach (object conflict in (System.Collections.IEnumerable)optResult.Conflicts)
							{
								contents = conflict as Elrevia.Eco.DataRepresentation.ObjectContents;
								boldObject = this.Cache.GetEnsuredLocatorById(contents.ObjectId);
								if (contents.ExistenceState == Elrevia.Eco.DataRepresentation.ExistenceState.Deleted)
								{
									this.ChangeHandler.AddObjectDeleted(boldObject);
								}
								else
								{
									cls = this.Cache.GetUmlClass(boldObject);
									int featureCount = cls.EcoClass.AllStructuralFeatures.Count;
									for (int i = 0; i < featureCount; i++)
									{
										if (cls.EcoClass.AllStructuralFeatures[i].EcoStructuralFeature.Persistent && this.Cache.GetMemberPersistenceState(boldObject, i) != Elrevia.Eco.Cache.PersistenceState.Invalid)
										{
											this.ChangeHandler.AddMemberChanged(boldObject, cls.EcoClass.AllStructuralFeatures[i]);
										}
									}
								}
							}
						}
						throw new Elrevia.Eco.Services.OptimisticLockException();
					}
					// After success, every object sent, including enclosure partners, gets the new
					// timestamp. Then the id translations from the mapper are applied, and only
					// after that are the states settled.
					foreach (object item in updateList)
					{
						boldObject = item as Elrevia.Eco.Cache.Locator;
						this.Cache.SetTimestamp(boldObject, TimeStampOfLatestUpdate);
					}
					this.Cache.ApplyTranslationList(translationList);
					EndUpdateForAll(updateList);
				}
			}
			finally
			{
				this.System.AllowObjectDestruction();
			}
		}

		[BrowsableAttribute(false)]
		public Elrevia.Eco.Persistence.IPersistenceMapper PersistenceMapper
		{
			get
			{
				return persistenceMapper;
			}
			set
			{
				persistenceMapper = value;
			}
		}

		public override bool Persistent
		{
			get
			{
			// True exactly when a mapper is assigned.
			return (PersistenceMapper != null);
			}
		}

		[BrowsableAttribute(false)]
		public Elrevia.Eco.Cache.ICache Cache
		{
			get
			{
				// Read through the owning system on every access, so it follows whatever cache
				// that system exposes.
				return this.System.AsIEcoCacheSpace;
			}
		}

		[BrowsableAttribute(false)]
		public Elrevia.Eco.Framework.IChangeHandler ChangeHandler
		{
			get
			{
				return this.System.ChangeHandler;
			}
		}

		public override bool SupportsSync
		{
			get
			{
			if (!syncSupportKnown)
			{
				// Without a mapper this becomes false and stays false, even if a mapper is
				// assigned later.
				syncSupported = (this.PersistenceMapper != null) && this.PersistenceMapper.SupportsSync;
				syncSupportKnown = true;
			}
			return syncSupported;
			}
		}

		public override void RetrieveChanges()
		{
			// Throws NotSupportedException when the mapper cannot sync.
			if (!SupportsSync)
			{
				throw new System.NotSupportedException();
			}
			this.EnsureSyncVersion();
			Elrevia.Eco.Persistence.SyncVersion[] ownVersions = new Elrevia.Eco.Persistence.SyncVersion[ownSyncVersions.Count];
			this.ownSyncVersions.CopyTo(ownVersions);
			Elrevia.Eco.Persistence.DBChangeCollection result;
			Elrevia.Eco.Persistence.SyncVersion newSyncVersion;
			// Asks for every change since lastSyncVersion, passing along the versions this handler
			// produced itself.
			this.PersistenceMapper.GetChangesSince(this.lastSyncVersion, ownVersions, out result, out newSyncVersion);
			// An all-changed result is reported, but the individual changes are still walked
			// afterwards.
			if (result.All)
			{
				this.ChangeHandler.AddAllChanged();
			}
			int i;
			Elrevia.Eco.Cache.Locator locator;
			Elrevia.Eco.Persistence.DBChange change;
			foreach (object item in (System.Collections.IEnumerable)result)
			{
				change = item as Elrevia.Eco.Persistence.DBChange;
				// GetLocatorById can return null for objects this cache does not hold. Changes to
				// such objects are ignored, except ObjectCreated, which is reported by id.
				locator = this.Cache.GetLocatorById(change.ObjectId);
				if (change.Kind == Elrevia.Eco.Persistence.DBChange.ChangeKind.EmbeddedMembersChanged)
				{
					if (locator != null)
					{
						Elrevia.Eco.UmlRt.IClass cls = this.Cache.GetUmlClass(locator);
						NotifyStoredMembersChanged(this, locator, cls);
					}
				}
				else if (change.Kind == Elrevia.Eco.Persistence.DBChange.ChangeKind.MembersChanged || change.Kind == Elrevia.Eco.Persistence.DBChange.ChangeKind.ObjectCreated)
				{
					if (locator != null)
					{
						Elrevia.Eco.UmlRt.IClass cls = this.Cache.GetUmlClass(locator);
						int[] memberIds = change.MemberIds;
						int memberCount = (memberIds != null ? memberIds.Length : 0);
						for (i = 0; i < memberCount; i++)
						{
							int memberId = change.MemberIds[i];
							// A member id of -1 reports every stored persistent member that is
							// loaded. Other ids report only that member, and only when it is not
							// Invalid.
							if (memberId == -1)
							{
								NotifyStoredMembersChanged(this, locator, cls);
							}
							else if (this.Cache.GetMemberPersistenceState(locator, memberId) != Elrevia.Eco.Cache.PersistenceState.Invalid)
							{
								this.ChangeHandler.AddMemberChanged(locator, cls.EcoClass.AllStructuralFeatures[memberId]);
							}
						}
					}
					else if (change.Kind == Elrevia.Eco.Persistence.DBChange.ChangeKind.ObjectCreated)
					{
						this.ChangeHandler.AddObjectCreated(change.ObjectId);
					}
				}
				else if (change.Kind == Elrevia.Eco.Persistence.DBChange.ChangeKind.ObjectDeleted)
				{
					if (locator != null)
					{
						this.ChangeHandler.AddObjectDeleted(locator);
					}
				}
			}
			// Advanced only after every change has been handed on. If anything above throws, the
			// next call asks again from the old version.
			this.lastSyncVersion = newSyncVersion;
		}

		public void EndUpdateForAll(System.Collections.ICollection LocatorList)
		{
			bool created;
			Elrevia.Eco.Cache.Locator locator;
			// Items that are not locators are skipped.
			foreach (object item in LocatorList)
			{
				locator = item as Elrevia.Eco.Cache.Locator;
				if (locator != null)
				{
					created = false;
					// For an object whose existence changed, created is true only when it now
					// exists, that is, it was newly saved. A saved delete gives false. The
					// object-level state becomes Current either way.
					if (this.Cache.GetPersistenceState(locator) == Elrevia.Eco.Cache.PersistenceState.Modified)
					{
						created = this.Cache.GetExistenceState(locator) == Elrevia.Eco.Cache.ExistenceState.Existing;
						this.Cache.SetPersistenceState(locator, Elrevia.Eco.Cache.PersistenceState.Current);
					}
					// Members are settled before a deleted object is removed from the cache.
					EndUpdateMembers(this, locator, created);
					if (this.Cache.GetExistenceState(locator) == Elrevia.Eco.Cache.ExistenceState.Deleted)
					{
						this.Cache.DestroyObject(locator);
					}
				}
			}
		}

		/// <summary>
		/// With an empty member list, only objects with pending members are requested. With
		/// explicit members, every given object is requested.
		/// </summary>
		public override void Fetch(Elrevia.Eco.Cache.Locator[] objects, params int[] members)
		{
			int Loop, i;
			Elrevia.Eco.Cache.Locator locator;
			Elrevia.Eco.DataRepresentation.ObjectIdList idList = new Elrevia.Eco.DataRepresentation.ObjectIdList();
			for (Loop = 0; Loop < (objects != null ? objects.Length : 0); ++Loop)
			{
				locator = objects[Loop];
				if (((members != null ? members.Length : 0) > 0) || this.HasPendingMembers(locator))
				{
					idList.Add(this.Cache.GetIdByLocator(locator));
				}
			}
			// When no id was collected the mapper is not called, and EndFetchMembers is not called
			// either.
			if (((System.Collections.CollectionBase)idList).Count != 0)
			{
				this.EnsureSyncVersion();
				Elrevia.Eco.DataRepresentation.Datablock db;
				PersistenceMapper.Fetch(idList, out db, members);
				this.ApplyDatablock(idList, db);
				// EndFetchMembers runs for every given object, not only those sent. For example,
				// if 3 objects are given and 1 is already loaded, 2 ids are fetched but all 3
				// objects are told the fetch ended.
				for (i = 0; i < (objects != null ? objects.Length : 0); ++i)
				{
					locator = objects[i];
					TLocatorHelper.GetEnsuredBoldObjectWithoutFetching((Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal)(locator)).EndFetchMembers(members);
				}
			}
		}

		public override void Fetch(params Elrevia.Eco.Cache.Locator[] objects)
		{
			// An empty member list asks for a default fetch of each object's non-delayed members.
			int[] TempArr2 = new int[0];
			this.Fetch(objects, TempArr2);
		}

		public override void Fetch(Elrevia.Eco.Cache.Locator obj)
		{
			Elrevia.Eco.Cache.Locator[] objects = new Elrevia.Eco.Cache.Locator[1];
			objects[0] = obj;
			int[] members = new int[0];
			this.Fetch(objects, members);
		}

		public override void Fetch(Elrevia.Eco.Cache.Locator obj, Elrevia.Eco.UmlRt.IStructuralFeature feature)
		{
			Elrevia.Eco.Cache.Locator[] objects = new Elrevia.Eco.Cache.Locator[1];
			int[] members;
			Elrevia.Eco.UmlRt.IEcoStructuralFeature featureAlias;
			objects[0] = obj;
			featureAlias = feature.EcoStructuralFeature;
			// A delayed-fetch member must be named explicitly to be loaded. For any other member,
			// a plain fetch of the object loads it together with its other non-delayed members.
			if (featureAlias.IsDelayedFetch)
			{
				members = new int[1];
				members[0] = featureAlias.IndexInAllStructuralFeatures;
			}
			else
			{
				members = new int[0];
			}
			this.Fetch(objects,members);
		}

		/// <summary>
		/// Adds a persistent, non-null locator that is not yet in the list. The enclosure is marked
		/// incomplete even in ValidateOnly mode, where nothing is added.
		/// </summary>
		private static void AddLocator([System.Runtime.InteropServices.In] ref EnclosureBuildState state, [System.Runtime.InteropServices.In] TBoldSystemPersistenceHandler handler, Elrevia.Eco.Cache.Locator locator)
		{
			if ((locator != null) && handler.Cache.IsPersistent(locator) && !state.LocatorList.Contains(locator))
			{
				if (!state.ValidateOnly)
				{
					state.LocatorList.Add(locator);
				}
				state.ListIsEnclosure = false;
			}
		}

		private static void AddIfNonStorable([System.Runtime.InteropServices.In] ref EnclosureBuildState state, [System.Runtime.InteropServices.In] TBoldSystemPersistenceHandler handler, Elrevia.Eco.Cache.Locator locator)
		{
			// Takes only objects whose id is not IsStorable.
			if ((locator != null) && !(handler.Cache.GetIdByLocator(locator).IsStorable))
			{
				AddLocator(ref state, handler, locator);
			}
		}

		private static void AddFetchedPartners([System.Runtime.InteropServices.In] ref EnclosureBuildState state, [System.Runtime.InteropServices.In] TBoldSystemPersistenceHandler handler, Elrevia.Eco.Cache.Locator locator, int memberIndex, Elrevia.Eco.UmlRt.IAssociationEnd assocEnd)
		{
			// Uses the fetched value, which is the partner as last read from or written to the
			// store, not the current value. It acts only when the opposite end is kept in an
			// object. A many-valued end yields each listed partner.
			if (assocEnd.OppositeEnd.EcoStructuralFeature.IsStoredInObject)
			{
				Elrevia.Eco.Cache.Locator partnerLocator;
				object value = handler.Cache.GetFetchedValue(locator, memberIndex);
				if ((assocEnd.Multiplicity.IsSingle))
				{
					partnerLocator = (Elrevia.Eco.Cache.Locator)(value);
					AddLocator(ref state, handler, partnerLocator);
				}
				else
				{
					System.Collections.IList oidList = (System.Collections.IList)(value);
					foreach (object item in oidList)
					{
						partnerLocator = item as Elrevia.Eco.Cache.Locator;
						AddLocator(ref state, handler, partnerLocator);
					}
				}
			}
		}

		private static void AddToFetchList([System.Runtime.InteropServices.In] TBoldSystemPersistenceHandler handler, [System.Runtime.InteropServices.In] ref FetchBuildState state, Elrevia.Eco.Cache.Locator locator)
		{
			// Skips nulls and duplicates, and skips objects with no Invalid non-delayed persistent
			// member.
			if ((locator != null) && !state.FetchList.Contains(locator) && handler.HasPendingMembers(locator))
			{
				state.FetchList.Add(locator);
			}
		}

		private static void NotifyStoredMembersChanged([System.Runtime.InteropServices.In] TBoldSystemPersistenceHandler handler, Elrevia.Eco.Cache.Locator locator, Elrevia.Eco.UmlRt.IClass cls)
		{
			int featureCount = cls.EcoClass.AllStructuralFeatures.Count;
			for (int i = 0; i < featureCount; i++)
			{
				// Reports only members that are kept in the object's row, persistent and loaded.
				// Members never loaded have nothing to refresh.
				if (((cls.EcoClass.AllStructuralFeatures[i].EcoStructuralFeature.IsStoredInObject) && (cls.EcoClass.AllStructuralFeatures[i].EcoStructuralFeature.Persistent)) && (handler.Cache.GetMemberPersistenceState(locator, i) != Elrevia.Eco.Cache.PersistenceState.Invalid))
				{
					handler.ChangeHandler.AddMemberChanged(locator, cls.EcoClass.AllStructuralFeatures[i]);
				}
			}
		}

		private static void EndUpdateMembers([System.Runtime.InteropServices.In] TBoldSystemPersistenceHandler handler, Elrevia.Eco.Cache.Locator locator, bool created)
		{
			Elrevia.Eco.UmlRt.IStructuralFeature featureAlias;
			Elrevia.Eco.UmlRt.IClass clsAlias1 = handler.Cache.GetUmlClass(locator);
			int featureCount = clsAlias1.EcoClass.AllStructuralFeatures.Count;
			for (int Counter = 0; Counter < featureCount; Counter++)
			{
				featureAlias = clsAlias1.EcoClass.AllStructuralFeatures[Counter];
				// Each persistent member saved as Modified becomes Current. Members kept in this
				// object also copy their current value into the fetched value, so later enclosure
				// checks see the saved partner.
				if (featureAlias.EcoStructuralFeature.Persistent && (handler.Cache.GetMemberPersistenceState(locator, Counter) == Elrevia.Eco.Cache.PersistenceState.Modified))
				{
					if (featureAlias.EcoStructuralFeature.IsStoredInObject)
					{
						handler.Cache.SetFetchedValue(locator, Counter, handler.Cache.GetCurrentValue(locator, Counter));
					}
					handler.Cache.SetMemberPersistenceState(locator, Counter, Elrevia.Eco.Cache.PersistenceState.Current);
				}
				// For a newly created object, DbAssign members are set to Invalid.
				// HasPendingMembers then counts them, and the next fetch reads the values the
				// store assigned.
				if (created && featureAlias.EcoStructuralFeature.SaveAction == Elrevia.Eco.UmlRt.SaveAction.DbAssign)
				{
					handler.Cache.SetMemberPersistenceState(locator, Counter, Elrevia.Eco.Cache.PersistenceState.Invalid);
				}
			}
		}
	}

}
