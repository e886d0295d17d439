/*
 * Loads association ends that are stored in the other class's table rather than in the owner's own
 * row, and either writes them into a value space or checks them against values already there.
 * PMFetch validates a batch of owner ids, splits it into blocks and calls CollectLinkIds per
 * block, which runs one select and adds a DefaultInstanceHolder record per matching row. PMFetch
 * then sorts the records with LinkFetchRecordComparer so that each owner's rows are contiguous.
 * Ids whose class is uncertain are resolved and translated in the records. ApplyLinkRecords then
 * walks the sorted records and hands each owner's group of ids to ProcessLinkObject, which calls
 * the subclass hooks StuffValuesFromLists or CompareValuesToLists.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Internal.Units;
namespace Elrevia.Eco.Internal
{
	using Elrevia.Delphi;

	/// <summary>
	/// Base for link mappers whose value is read by querying the other end's columns; subclasses
	/// supply ordering, the link class mapper and how the fetched id lists become or are compared
	/// to a member value.
	/// </summary>
	[TUnitNameAttribute("Elrevia.Eco.Internal.BoldPMappersLinkDefault")]
	public abstract class TBoldNonEmbeddedLinkDefaultMapper : TBoldLinkDefaultMapper
	{
		/// <summary>
		/// Appends one record per fetched row to records for the owners in idList. When linkMapper
		/// has no mapping struct of its own, it recurses once per direct subclass of
		/// OtherEndObjectMapper, using the embedded link mapper each subclass holds for the same
		/// member index, so rows come from every subclass table that has the link column.
		/// </summary>
		internal void CollectLinkIds(IDatabase database, IQuery query, ArrayList records, int timeStamp, ObjectIdCollection idList, TBoldEmbeddedSingleLinkDefaultMapper linkMapper, TInexactIdList inexactIds, IdTranslationList translationList)
		{
			TTypeDiscriminatorImplementation discriminatorImplementation;
			TTypeDiscriminator discriminator;
			DefaultInstanceHolder record;
			TSelectQuery selectQuery;
			int index;
			int classId;
			IEnumerator discriminators;
			bool isExact;
			IField[] fields;
			string sql;

			TKeyDefinition closestKey;
			TBoldObjectPersistenceMapper remoteMapper, subClassMapper;
			TBoldEmbeddedSingleLinkDefaultMapper subClassLinkMapper;
			ObjectIdCollection keyIds;
			ObjectContents contents;

			ObjectId keyId;
			ObjectId id;
			IKeyMapper keyMapper = null;
			Datablock keyValues;
			int[] memberIndexes;
			// Without a mapping struct there is no table to query at this level, so the work is
			// delegated to the subclass mappers and nothing is selected here.
			if (!linkMapper.HasMappingStruct)
			{
				int lastIndex = OtherEndObjectMapper.DirectSubClasses.Count - 1;
				for (index = 0; index <= lastIndex; index++)
				{
					subClassMapper = OtherEndObjectMapper.DirectSubClasses[index];
					subClassLinkMapper = (TBoldEmbeddedSingleLinkDefaultMapper)subClassMapper.MemberPersistenceMappers[subClassMapper.GetMemberMapperIndexByMemberIndex(linkMapper.MemberIndex)];
					CollectLinkIds(database, query, records, timeStamp, idList, subClassLinkMapper, inexactIds, translationList);
				}
			}
			else
			{
				// When the link column holds a key other than the object id, the owners' key
				// attribute values must be fetched first so the select can match on those values.
				if (!linkMapper.Key.IsId)
				{
					keyValues = new Datablock();
					ArrayList keyMembers = ObjectPersistenceMapper.MemberIndexListForKeyDefinition(linkMapper.Key);
					memberIndexes = new int[keyMembers.Count];
					for (index = 0; index < keyMembers.Count; index++)
						memberIndexes[index] = ((MemberIndexColumnIndex)keyMembers[index]).MemberIndex;
					// Fills keyValues with the key member values of every id in idList; the loop
					// below then builds one key id per owner from those contents.
					ObjectPersistenceMapper.PMFetchPolymorphIdList(database, idList, keyValues, memberIndexes, 0, translationList);
					keyIds = new ObjectIdCollection();
					foreach (object item in idList)
					{
						id = item as ObjectId;
						contents = keyValues.GetObjectContents(id);
						keyMapper = ObjectPersistenceMapper.GetKeyMapperForKeyDefinition(linkMapper.Key);
						keyId = keyMapper.NewIdFromAttributes(contents, ObjectPersistenceMapper.MemberIndexListForKeyDefinition(linkMapper.Key), translationList);
						keyIds.Add(keyId);
					}
				}
				else
				{
					// The link column stores plain object ids, so the owner ids can be used as the
					// match values directly.
					keyIds = idList;
					keyMapper = ObjectPersistenceMapper.IdMapper;
				}
				selectQuery = new TSelectQuery(SystemPersistenceMapper.SQLDataBaseConfig);
				// The rows' own ids are rebuilt from the alias's id key; an alias without one is
				// rejected before any SQL is sent.
				if (!linkMapper.Alias.HasIdKey())
					throw new NotImplementedException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sLinkInAliasWithoutIDKeyNotSupported"));
				closestKey = linkMapper.Alias.IdKey.KeyDefinition;
				// The link columns are selected so each row can be grouped by its owner; for an
				// indirect link the remote inner link columns are added so the far end id can be
				// read too.
				selectQuery.Columns.AddRange(linkMapper.ColumnReferences);
				if (IsIndirect)
					selectQuery.Columns.AddRange(RemoteInnerLinkMapper.ColumnReferences);
				// Versioned classes keep several rows per object, so the select is restricted to
				// the rows valid at timeStamp.
				if (linkMapper.ObjectPersistenceMapper.Versioned)
					selectQuery.SetTimeStampCondition(timeStamp, linkMapper.ObjectPersistenceMapper.StartTimeAlias, linkMapper.ObjectPersistenceMapper.StopTimeAlias);
				// The where clause matches linkMapper's columns against keyIds, so only rows
				// pointing at the owners in this block are returned.
				sql = selectQuery.GenerateSql(keyIds, linkMapper.ColumnReferences, keyMapper, true, null, query);
				query.AssignSqlText(sql);
				query.Open();
				try
				{
					while (!query.Eof)
					{
						record = new DefaultInstanceHolder();
						// Each row starts as the link holder's own class, exact only when that
						// class has no subclasses; discriminator columns can narrow classId and
						// mark it exact.
						classId = linkMapper.ObjectPersistenceMapper.TopSortedIndex;
						isExact = !linkMapper.ObjectPersistenceMapper.HasSubClasses;
						discriminators = selectQuery.TypeDiscriminatorImplementations.GetEnumerator();
						while (discriminators.MoveNext())
						{
							discriminatorImplementation = (TTypeDiscriminatorImplementation)discriminators.Current;
							discriminator = discriminatorImplementation.Discriminator;
							SystemPersistenceMapper.DetermineClassId(discriminator, query.FieldByName(discriminatorImplementation.Column.UnquotedName), ref classId, ref isExact);
						}

						// ClosestId is the id of the row's own object, that is, the object at the
						// near end of the link, built from the primary key columns with the class
						// found above.
						fields = BoldPMapperElements.ExtractFields(query, selectQuery.PrimaryKeyImplementation.KeyColumns);
						record.ClosestId = linkMapper.ObjectPersistenceMapper.IdMapper.IdFromFields(fields, closestKey.KeyMappers, classId, timeStamp);
						if (!isExact)
							inexactIds.Add(new TInexactId(record.ClosestId, closestKey, SystemPersistenceMapper));
						// ObjectId is the owner the row belongs to, read back from the link
						// column; ApplyLinkRecords groups records by this value.
						fields = BoldPMapperElements.ExtractFields(query, linkMapper.ColumnReferences);
						record.ObjectId = keyMapper.IdFromFields(fields, linkMapper.Key.KeyMappers, ObjectPersistenceMapper.TopSortedIndex, timeStamp);
						// Unordered links give every record -1, so ordering by Ordervalue never
						// separates records of the same owner.
						if (Ordered)
							record.Ordervalue = query.FieldByName(linkMapper.OrderColumn.Column.UnquotedName).AsInt32;
						else
							record.Ordervalue = -1;
						// An owner id built from a non-id key is only a key value and must later
						// be exactified into a real object id.
						if (!linkMapper.Key.IsId)
							inexactIds.Add(new TInexactId(record.ObjectId, linkMapper.Key, SystemPersistenceMapper));
						// For an indirect link the row is a link object, and RemoteId is the
						// object its remote inner link points to; it is inexact when the far class
						// has subclasses.
						if (IsIndirect)
						{
							remoteMapper = this[GetOtherEndObjectIndex()];
							fields = BoldPMapperElements.ExtractFields(query, RemoteInnerLinkMapper.ColumnReferences);
							record.RemoteId = OtherEndObjectMapper.IdMapper.IdFromFields(fields, remoteMapper.IdKey.KeyMappers, GetOtherEndObjectIndex(), timeStamp);
							if (remoteMapper.HasSubClasses)
								inexactIds.Add(new TInexactId(record.RemoteId, remoteMapper.IdKey, SystemPersistenceMapper));
						}

						records.Add(record);
						query.Next();
					}
				}
				finally
				{
					// The finally block closes the query even when reading a row throws, so
					// PMFetch can reuse it for the next block.
					query.Close();
				}
			}
		}

		/// <summary>
		/// Expects records sorted by ObjectId. Consecutive records with the same ObjectId are
		/// collected into the block's lists and flushed through ProcessLinkObject when the ObjectId
		/// changes. Example: records A,A,B give a call for A with two closest ids, then one for B
		/// with one.
		/// </summary>
		internal void ApplyLinkRecords(ArrayList records, Datablock valueSpace, ObjectIdCollection idList, IdTranslationList translationList, int timeStamp, int fetchMode, Datablock failureList)
		{
			LinkFetchBlock block;
			block.FailureList = failureList;
			block.FetchMode = fetchMode;
			block.TranslationList = translationList;
			block.ValueSpace = valueSpace;
			// UnprocessedObjects starts as every requested owner; ProcessLinkObject removes each
			// handled one, so what remains had no rows.
			block.UnprocessedObjects = idList.Clone();
			block.ListOfClosestEnd = new ObjectIdList();
			block.ListOfRemoteEnd = new ObjectIdList();
			block.MemberID = MemberIndex;

			// With no records the loop would read records[0] out of range, so grouping is skipped
			// and every owner falls to the final loop.
			if (records.Count > 0)
			{
				ObjectId currentId = (records[0] as DefaultInstanceHolder).ObjectId;
				for (int index = 0; index < records.Count; index++)
				{
					DefaultInstanceHolder record = records[index] as DefaultInstanceHolder;
					if (!currentId.Equals(record.ObjectId))
					{
						ProcessLinkObject(this, ref block, block.UnprocessedObjects.IdById(currentId));
						currentId = record.ObjectId;
					}

					block.ListOfClosestEnd.Add(record.ClosestId);
					if (IsIndirect)
						block.ListOfRemoteEnd.Add(record.RemoteId);
				}
				// The last group has no following ObjectId change to trigger it, so it is flushed
				// after the loop.
				ProcessLinkObject(this, ref block, block.UnprocessedObjects.IdById(currentId));
			}

			// Owners with no rows are processed with empty lists, which gives them an empty link
			// value rather than leaving the member unassigned.
			while (!block.UnprocessedObjects.IsEmpty)
				ProcessLinkObject(this, ref block, (ObjectId)(DefaultId)block.UnprocessedObjects.Any);
		}

		protected internal abstract TBoldObjectPersistenceMapper GetLinkClassObjectMapper();

		/// <summary>
		/// An empty IdList returns at once. Otherwise every id must belong to this mapper's class
		/// (or a subclass when polymorphic fetch is supported) and share one timestamp, because a
		/// single select is built per block with one class and one time condition.
		/// </summary>
		public override void PMFetch(IDatabase Database, ObjectIdCollection IdList, Datablock ValueSpace, int FetchMode, IdTranslationList TranslationList, Datablock FailureList)
		{
			if (IdList.Count != 0)
			{
				ObjectId id;
				int timeStamp;
				ObjectIdCollection remainingIds;
				ArrayList records;
				int topSortedIndex = ObjectPersistenceMapper.TopSortedIndex;
				// The first id's timestamp becomes the reference; the loop below throws if any
				// other id differs.
				timeStamp = IdList.Any.Timestamp;
				foreach (object item in IdList)
				{
					id = item as ObjectId;
					// GetSupportsPolymorphicFetch returns true in this class, so subclass ids are
					// accepted unless a subclass overrides it.
					if (SupportsPolymorphicFetch)
					{
						if (!SystemPersistenceMapper.ObjectPersistenceMappers[id.ClassId].BoldIsA(ObjectPersistenceMapper))
						{
							throw new EBoldInternal(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sObjectListNotHomogenous"), new object[]{GetType().Name}, default(ExceptionOptions));
						}
					}
					else if (id.ClassId != topSortedIndex)
					{
						throw new EBoldInternal(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sObjectListNotHomogenous"), new object[]{GetType().Name}, default(ExceptionOptions));
					}

					if (id.Timestamp != timeStamp)
						throw new EBoldInternal(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sObjectListContainsMultipleTimeStamps"), new object[]{GetType().Name}, default(ExceptionOptions));
				}

				records = new ArrayList();
				TInexactIdList inexactIds = new TInexactIdList();
				// A clone is consumed by ExtractIds so that IdList itself stays intact for
				// ApplyLinkRecords.
				remainingIds = IdList.Clone();
				IQuery query = Database.GetQuery();
				try
				{
					while (!remainingIds.IsEmpty)
					{
						// Splitting by FetchBlockSize keeps each generated IN list bounded; all
						// blocks add to the same records and inexactIds.
						ObjectIdCollection block = remainingIds.ExtractIds(SystemPersistenceMapper.SQLDataBaseConfig.FetchBlockSize);
						// Parameters from the previous block's SQL are cleared because the same
						// query object is reused.
						query.ClearParams();
						CollectLinkIds(Database, query, records, timeStamp, block, EmbeddingMapper(), inexactIds, TranslationList);
					}
					// Sorting brings each owner's records together and, within an owner, orders
					// them by order column before remote and closest ids.
					records.Sort(new LinkFetchRecordComparer());
					BoldPMappers.BoldPMLogFmt(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sLogFetchedIDsForNonEmbeddedLinks"), new object[]{records.Count, IdList.Count, ObjectPersistenceMapper.ExpressionName, ExpressionName});

					// Exactification runs once for all blocks, and the resulting translations are
					// applied to every record before grouping, so grouping uses exact ids.
					if (inexactIds.Count > 0)
					{
						IdTranslationList exactTranslation = new IdTranslationList();
						SystemPersistenceMapper.Exactify(Database, inexactIds, exactTranslation, timeStamp);
						TranslateRecordIds(exactTranslation, records);
					}

					ApplyLinkRecords(records, ValueSpace, IdList, TranslationList, timeStamp, FetchMode, FailureList);
				}
				finally
				{
					// The query came from Database.GetQuery and is handed back here whether or not
					// fetching succeeded.
					Database.ReleaseQuery(query);
				}
			}
		}

		/// <summary>
		/// Returns the int produced by the closest other end mapper's indexer for
		/// closestOtherEndIndex; GetEmbeddingMemberIndex uses it as an index into that mapper's
		/// MemberPersistenceMappers.
		/// </summary>
		internal int GetSystemPersistenceMapper()
		{
			return ClosestOtherEndObjectMapper[closestOtherEndIndex];
		}

		internal string GetLinkClassTableName()
		{
			return LinkClassObjectMapper.MainAlias.Table.SQLName;
		}

		/// <summary>
		/// Index of the class mapper holding the link column; the closest-end lookups index this
		/// mapper with it.
		/// </summary>
		internal int ownerClassIndex;
		/// <summary>
		/// Position of the other end role within the owner class's members, used to find the
		/// embedded link mapper.
		/// </summary>
		internal int closestOtherEndIndex;
		/// <summary>
		/// Member index of the remote inner link on the link class, meaningful only for indirect
		/// links; direct links set it to -1.
		/// </summary>
		internal int remoteMemberIndex;
		internal bool isIndirectLink;
		/// <summary>
		/// Index of the class mapper returned by GetOtherEndObjectMapper, whose direct subclasses
		/// CollectLinkIds recurses into.
		/// </summary>
		internal int otherEndObjectIndex;
		[BrowsableAttribute(false)]
		public TBoldEmbeddedSingleLinkDefaultMapper RemoteInnerLinkMapper
		{
			get
			{
				return GetRemoteInnerLinkMapper();
			}
		}

		[BrowsableAttribute(false)]
		public TBoldObjectPersistenceMapper ClosestOtherEndObjectMapper
		{
			get
			{
				return GetClosestOtherEndObjectMapper();
			}
		}

		[BrowsableAttribute(false)]
		public bool IsIndirect
		{
			get
			{
				return isIndirectLink;
			}
		}

		[BrowsableAttribute(false)]
		public string LinkClassTablename
		{
			get
			{
				return GetLinkClassTableName();
			}
		}

		internal int GetOwnerClassIndex()
		{
			return ownerClassIndex;
		}

		/// <summary>
		/// For an indirect link, the owner class is the link class, and the member at
		/// remoteMemberIndex is its embedded link to the far end; a direct link yields null.
		/// </summary>
		internal TBoldEmbeddedSingleLinkDefaultMapper GetRemoteInnerLinkMapper()
		{
			TBoldObjectPersistenceMapper classMapper;
			TBoldMemberPersistenceMapper member;
			TBoldEmbeddedSingleLinkDefaultMapper result;
			if (IsIndirect)
			{
				classMapper = this[GetOwnerClassIndex()];
				member = classMapper.MemberPersistenceMappers[classMapper[remoteMemberIndex]];
				result = (TBoldEmbeddedSingleLinkDefaultMapper)member;
			}
			else
				result = null;
			return result;
		}

		[BrowsableAttribute(false)]
		public TBoldObjectPersistenceMapper LinkClassObjectMapper
		{
			get
			{
				return GetLinkClassObjectMapper();
			}
		}

		[BrowsableAttribute(false)]
		public bool Ordered
		{
			get
			{
				return GetIsOrdered();
			}
		}

		/// <summary>
		/// Change points for this link are found by the embedded single link on the owner class,
		/// since that is where the stored column lives.
		/// </summary>
		protected internal override void GetChangePoints(IDatabase Database, ObjectIdCollection SourceList, ObjectIdList ResultList, ChangePointCondition Condition, TBoldSQLNameSpace NameSpace)
		{
			((TBoldEmbeddedSingleLinkDefaultMapper)this[ownerClassIndex].MemberPersistenceMappers[GetEmbeddingMemberIndex()]).FetchLinkedObjects(Database, SourceList, ResultList, Condition, NameSpace);
		}

		/// <summary>
		/// Always throws EcoException; fetched link values are checked through CompareValuesToLists
		/// in ProcessLinkObject instead.
		/// </summary>
		protected internal override bool CompareFields(ObjectContents ObjectContent, IField[] Fields, Datablock ValueSpace, IdTranslationList TranslationList)
		{
			throw new EcoException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sCannotCompareNonStoredLink"), new object[] {GetType().Name}, default(ExceptionOptions));
		}

		protected internal abstract bool CompareValuesToLists(ObjectId OwningId, AssociationEnd MemberInterface, ObjectIdList ListOfClosestEnd, ObjectIdList ListOfRemoteEnd, IdTranslationList TranslationList);

		protected internal override TBoldObjectPersistenceMapper GetOtherEndObjectMapper()
		{
			return this[GetOtherEndObjectIndex()];
		}

		protected internal abstract bool GetIsOrdered();
		protected internal abstract void StuffValuesFromLists(ObjectContents ObjContents, int MemberIndex, ObjectIdList ListOfClosestEnd, ObjectIdList ListOfRemoteEnd);

		internal TBoldObjectPersistenceMapper GetClosestOtherEndObjectMapper()
		{
			return this[GetOwnerClassIndex()];
		}

		protected internal override bool GetSupportsPolymorphicFetch()
		{
			return true;
		}

		/// <summary>
		/// Returns the owner class's member mapper at the embedding member index if it is an
		/// embedded single link mapper, otherwise null; PMFetch passes the result to CollectLinkIds
		/// as the starting linkMapper.
		/// </summary>
		public TBoldEmbeddedSingleLinkDefaultMapper EmbeddingMapper()
		{
			TBoldMemberPersistenceMapper member;
			TBoldObjectPersistenceMapper classMapper;
			TBoldEmbeddedSingleLinkDefaultMapper result;
			classMapper = this[GetOwnerClassIndex()];
			member = classMapper.MemberPersistenceMappers[GetEmbeddingMemberIndex()];
			if (member is TBoldEmbeddedSingleLinkDefaultMapper)
				result = (TBoldEmbeddedSingleLinkDefaultMapper)member;
			else
				result = null;
			return result;
		}

		internal int GetEmbeddingMemberIndex()
		{
			return GetSystemPersistenceMapper();
		}

		internal int GetOtherEndObjectIndex()
		{
			return otherEndObjectIndex;
		}

		/// <summary>
		/// Marks the mapper as fetching its own values. It is treated as stored in object only when
		/// the base reports so and the role is a normal end or an inner link; any other role kind
		/// leaves it false.
		/// </summary>
		public TBoldNonEmbeddedLinkDefaultMapper(TMoldMember moldMember, TMoldClass moldClass, TBoldObjectPersistenceMapper Owner, [In] int MemberIndex, IStructuralFeature StructuralFeature) : base(moldMember, moldClass, Owner, MemberIndex, StructuralFeature)
		{
			fCustomFetch = true;
			bool storedInObject = false;
			if (IsStoredInObject)
			{
				switch (((TMoldRole)moldMember).RoleType)
				{
					case AssociationEndKind.Normal:
					case AssociationEndKind.InnerLink:
						storedInObject = true;
						break;
				}
			}
			fIsStoredInObject = storedInObject;
		}

		/// <summary>
		/// Handles one owner: ensures it has contents in ValueSpace, then either stores the
		/// collected lists into the member or compares them with the member's current value. It
		/// always clears both lists and removes owningId from UnprocessedObjects, so the next group
		/// starts empty.
		/// </summary>
		private static void ProcessLinkObject([In] TBoldNonEmbeddedLinkDefaultMapper link, [In] ref LinkFetchBlock block, ObjectId owningId)
		{
			ObjectContents contents = block.ValueSpace.GetEnsuredObjectContents(owningId);
			AssociationEnd storedValue;
			// In fetch mode 2 nothing is written; an unassigned member or a mismatch logs the
			// owner id and adds it to FailureList.
			if (block.FetchMode == 2)
			{
				if (contents.IsMemberAssigned(block.MemberID))
					storedValue = (AssociationEnd)contents.GetMember(block.MemberID);
				else
					storedValue = null;
				if (storedValue == null || !link.CompareValuesToLists(owningId, storedValue, block.ListOfClosestEnd, block.ListOfRemoteEnd, block.TranslationList))
				{
					BoldPMappers.BoldPMLogFmt(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sOptimisticLockingOnLinkFailed"), new object[]{link.ObjectPersistenceMapper.ExpressionName, link.ExpressionName});
					BoldPMappers.BoldPMLog("Id: " + ((System.Object)owningId.Key).ToString());
					block.FailureList.GetEnsuredObjectContents(owningId);
				}
			}
			else
				link.StuffValuesFromLists(contents, block.MemberID, block.ListOfClosestEnd, block.ListOfRemoteEnd);

			// Clearing after each owner is required because ApplyLinkRecords reuses the same two
			// lists for every group.
			block.ListOfClosestEnd.Clear();
			block.ListOfRemoteEnd.Clear();
			block.UnprocessedObjects.Remove(owningId);
		}

		/// <summary>
		/// Replaces the owner, closest and remote ids of every record with their translated forms
		/// so that grouping and member values use the exact ids from Exactify.
		/// </summary>
		private static void TranslateRecordIds([In] IdTranslationList translationList, ArrayList records)
		{
			DefaultInstanceHolder record;
			for (int index = 0; index < records.Count; index++)
			{
				record = (DefaultInstanceHolder)records[index];
				record.ObjectId = translationList.TranslateToNewId(record.ObjectId);
				record.ClosestId = translationList.TranslateToNewId(record.ClosestId);
				record.RemoteId = translationList.TranslateToNewId(record.RemoteId);
			}
		}

		/// <summary>
		/// Forces BoldPMappersLinkDefault's static constructor to run before this type is first
		/// used.
		/// </summary>
		static TBoldNonEmbeddedLinkDefaultMapper()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldPMappersLinkDefault).TypeHandle);
		}
	}

	internal partial class DefaultInstanceHolder
	{
		/// <summary>
		/// Owner whose link member this row contributes to; it is the grouping key in
		/// ApplyLinkRecords and the first sort key.
		/// </summary>
		public ObjectId ObjectId;
		/// <summary>
		/// Value of the order column, or -1 for unordered links; the second sort key.
		/// </summary>
		public int Ordervalue;
		/// <summary>
		/// Id of the row's own object, added to the owner's closest end list.
		/// </summary>
		public ObjectId ClosestId;
		public int ClosestClassid;
		/// <summary>
		/// Far end id read through the remote inner link; set only for indirect links.
		/// </summary>
		public ObjectId RemoteId;
		public void Free()
		{
			TObjectHelper.Free(this);
		}

		public class DefaultInstanceFactory : ClassReference {}

		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethodAttribute(TMethodImplementationFlags.MethodIs)]
		public static string ClassName(DefaultInstanceFactory Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethodAttribute(TMethodImplementationFlags.MethodIs)]
		public static bool ClassNameIs(DefaultInstanceFactory Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethodAttribute(TMethodImplementationFlags.MethodIs)]
		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public static ClassReference ClassParent(DefaultInstanceFactory Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethodAttribute(TMethodImplementationFlags.MethodIs)]
		public static Type ClassInfo(DefaultInstanceFactory Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethodAttribute(TMethodImplementationFlags.MethodIs)]
		public static bool InheritsFrom(DefaultInstanceFactory Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethodAttribute(TMethodImplementationFlags.MethodIs)]
		public static MemberInfo MethodAddress(DefaultInstanceFactory Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethodAttribute(TMethodImplementationFlags.MethodIs)]
		public static string MethodName(DefaultInstanceFactory Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		static DefaultInstanceHolder()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldPMappersLinkDefault).TypeHandle);
		}
	}

	internal partial class LinkFetchRecordComparer : IComparer
	{
		/// <summary>
		/// Compares by ObjectId, then Ordervalue, then RemoteId, then ClosestId, moving on only
		/// while the result is 0. Example: two records of the same owner with order values 3 and 1
		/// give 3 - 1 = 2, so the record with 1 sorts first.
		/// </summary>
		public int Compare(object Item1, object Item2)
		{
			int result;
			DefaultInstanceHolder first = Item1 as DefaultInstanceHolder;
			DefaultInstanceHolder second = Item2 as DefaultInstanceHolder;
			result = 0;
			// A key is skipped when either record has a null id there, and the next key decides.
			if (first.ObjectId != null && second.ObjectId != null)
				result = first.ObjectId.Compare(second.ObjectId);
			if (result == 0)
				result = first.Ordervalue - second.Ordervalue;
			if (result == 0 && first.RemoteId != null && second.RemoteId != null)
				result = first.RemoteId.Compare(second.RemoteId);
			if (result == 0 && first.ClosestId != null && second.ClosestId != null)
				result = first.ClosestId.Compare(second.ClosestId);
			return result;
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		public class ComparerFactory : ClassReference {}

		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethodAttribute(TMethodImplementationFlags.MethodIs)]
		public static string ClassName(ComparerFactory Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethodAttribute(TMethodImplementationFlags.MethodIs)]
		public static bool ClassNameIs(ComparerFactory Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethodAttribute(TMethodImplementationFlags.MethodIs)]
		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public static ClassReference ClassParent(ComparerFactory Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethodAttribute(TMethodImplementationFlags.MethodIs)]
		public static Type ClassInfo(ComparerFactory Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethodAttribute(TMethodImplementationFlags.MethodIs)]
		public static bool InheritsFrom(ComparerFactory Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethodAttribute(TMethodImplementationFlags.MethodIs)]
		public static MemberInfo MethodAddress(ComparerFactory Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethodAttribute(TMethodImplementationFlags.MethodIs)]
		public static string MethodName(ComparerFactory Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		static LinkFetchRecordComparer()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldPMappersLinkDefault).TypeHandle);
		}
	}

	[TUnitNameAttribute("Elrevia.Eco.Internal.BoldPMappersLinkDefault")]
	public class TBoldDirectMultiLinkDefaultMapper : TBoldMultiLinkDefaultMapper
	{
		/// <summary>
		/// A direct link has no link objects, so the member becomes a multi association end built
		/// from the closest end ids; ListOfRemoteEnd is not used.
		/// </summary>
		protected internal override void StuffValuesFromLists(ObjectContents ObjContents, int MemberIndex, ObjectIdList ListOfClosestEnd, ObjectIdList ListOfRemoteEnd)
		{
			ObjContents.SetMember(MemberIndex, new MultiAssociationEnd(ListOfClosestEnd));
		}

		/// <summary>
		/// True when the stored list and the fetched list have the same count and each stored id,
		/// after translation, is in the fetched list; order is not compared. Example: stored [X, Y]
		/// against fetched [Y, X] gives true, while a count of 2 against 3 returns false without
		/// checking ids.
		/// </summary>
		protected internal override bool CompareValuesToLists(ObjectId OwningId, AssociationEnd MemberInterface, ObjectIdList ListOfClosestEnd, ObjectIdList ListOfRemoteEnd, IdTranslationList TranslationList)
		{
			bool result;
			ObjectIdList stored = ((MultiAssociationEnd)MemberInterface).List;
			result = stored.Count == ListOfClosestEnd.Count;
			if (result)
			{
				for (int index = 0; index < stored.Count; index++)
				{
					// Stored ids may be temporary ids, so they are translated before the lookup in
					// the fetched list.
					result = result && ListOfClosestEnd.Contains(TranslationList.TranslateToNewId(stored[index]));
				}
			}
			return result;
		}

		protected internal override TBoldObjectPersistenceMapper GetLinkClassObjectMapper()
		{
			return null;
		}

		/// <summary>
		/// For a direct link the row holding the link column is the other end's class. The owner
		/// class and the other end object are therefore both that class, the embedding member is
		/// found by the other end role's position in its members, and there is no remote member.
		/// </summary>
		public TBoldDirectMultiLinkDefaultMapper(TMoldMember moldMember, TMoldClass moldClass, TBoldObjectPersistenceMapper Owner, [In] int MemberIndex, IStructuralFeature StructuralFeature) : base(moldMember, moldClass, Owner, MemberIndex, StructuralFeature)
		{
			TMoldRole role = (TMoldRole)moldMember;
			TMoldClass otherClass = role.OtherEnd.MoldClass;
			ownerClassIndex = otherClass.TopSortedIndex;
			closestOtherEndIndex = otherClass.AllBoldMembers.IndexOf(role.OtherEnd);
			otherEndObjectIndex = ownerClassIndex;
			remoteMemberIndex = -1;
		}

		static TBoldDirectMultiLinkDefaultMapper()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldPMappersLinkDefault).TypeHandle);
		}
	}
}
