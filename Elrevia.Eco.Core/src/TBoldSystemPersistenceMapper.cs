/*
 * Coordinates persistence for a whole model. The constructor builds one object mapper per model
 * class, with a null entry for each non-persistent class, so list positions follow model class
 * order and are indexed by ClassId. It then lazily builds the SQL system description, adds the
 * bookkeeping tables, validates the mappings and groups mappers by their link dependencies. Fetch,
 * condition and exactify calls split id sets by class and hand each group to its object mapper.
 * PMUpdate reserves and generates ids, advances the shared timestamp and checks optimistic locks.
 * In one transaction it then inserts new objects by ascending dependency generation, updates
 * modified ones and deletes by descending generation.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Internal.DefaultImpl;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Exceptions;
using Elrevia.Eco.Persistence.ORMapping;
using Elrevia.Eco.Support;
using Elrevia.Eco.Services;
using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco;
using Elrevia.Eco.Internal;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
    public class TBoldSystemPersistenceMapper
    {
        /// <summary>
        /// Minimum clock advance before AdvanceTimestamp writes a clock log entry. It starts as
        /// TimeSpan.Zero, so any strictly later clock reading is logged.
        /// </summary>
        TimeSpan clockLogGranularity;
        /// <summary>
        /// Columns of the clock log table. CreateSystemTables sets them only when UseClockLog is
        /// on; otherwise they stay null.
        /// </summary>
        TBoldSQLColumnDescription clockLogLastClockColumn;
        TBoldSQLColumnDescription clockLogLastTimeStampColumn;
        TBoldSQLColumnDescription clockLogThisClockColumn;
        TBoldSQLColumnDescription clockLogThisTimeStampColumn;
        /// <summary>
        /// Attribute mappers fetched once by InitialiseAttributeMappers. The ColumnTypeFor methods
        /// read SQL type names from them.
        /// </summary>
        ISingleColumnAttributemapping dateTimeMapper;
        ISingleColumnAttributemapping int16Mapper;
        ISingleColumnAttributemapping int32Mapper;
        /// <summary>
        /// Columns of the last-clock table. AdvanceTimestamp reads it without a WHERE clause and
        /// uses the first row returned.
        /// </summary>
        TBoldSQLColumnDescription lastClockTableLastClockColumn;
        TBoldSQLColumnDescription lastClockTableLastTimeStampColumn;
        /// <summary>
        /// True when the config asks for timestamps or the model has a versioned class. Then every
        /// PMUpdate advances the stored counter.
        /// </summary>
        bool useTimestamp;
        /// <summary>
        /// One entry per model class in model order, null for non-persistent classes. ClassId
        /// values index into it throughout this class.
        /// </summary>
        TBoldObjectPersistenceMapperList objectPersistenceMappers;
        /// <summary>
        /// Holds a single handler rather than a multicast chain; the event accessors replace it
        /// instead of combining.
        /// </summary>
        GetDateTimeDelegate onGetCurrentTimeHandler;
        TBoldPreInitializeBoldDbType onPreInitializeBoldDbTypeHandler;
        TBoldSQLSystemDescription systemDescription;
        TBoldObjectPersistenceMapper rootClassMapper;
        SqlDatabaseConfig sqlDatabaseConfig;
        ISingleColumnAttributemapping stringMapper;
        TBoldSQLColumnDescription timeStampColumn;
        bool useClockLog;
        ORMappingDefinition mapping;
        TAliasCollection aliases;
        /// <summary>
        /// Highest equivalence generation among the mappers, set by GroupEquivalentMappers.
        /// PMUpdate walks generations 0 to this value for inserts and back down for deletes.
        /// </summary>
        int maxEquivalenceGeneration;
        bool secondaryKeyLinks;
        /// <summary>
        /// Non-fatal mapping problems gathered during validation. The constructor throws them
        /// together after InitialiseSystemDescription has finished.
        /// </summary>
        StringCollection errorMessages = new StringCollection();
        /// <summary>
        /// Maps a config mapper name to a mapper instance created through Activator; EnsureMappers
        /// fills it once.
        /// </summary>
        internal Hashtable mappersByName;
        /// <summary>
        /// Maps a key mapper name to its Type, not to an instance; EnsureMappers fills it once.
        /// </summary>
        internal Hashtable idMappersByName;
        /// <summary>
        /// Collects the message instead of throwing, so validation can report every such problem in
        /// one exception.
        /// </summary>
        void AddError(String message)
        {
            errorMessages.Add(message);
        }
        /// <summary>
        /// Goes through PSSystemDescription, so asking for the table list can trigger the full
        /// build and validation.
        /// </summary>
        TBoldSQLTableDescriptionList GetSQLTables()
        {
            return PSSystemDescription.SQLTablesList;
        }
        /// <summary>
        /// Builds only on the first call; later calls return the cached description.
        /// </summary>
        TBoldSQLSystemDescription EnsureSystemDescription()
        {
            InitialiseSystemDescription();
            return systemDescription;
        }
        /// <summary>
        /// The null check on stringMapper alone guards all four lookups. They are fetched as
        /// mandatory, so a name that is missing or not a single-column mapping throws here. The
        /// constructor and CreateSystemTables both call this; the second call does nothing.
        /// </summary>
        void InitialiseAttributeMappers()
        {
            if (stringMapper == null)
            {
                stringMapper = SingleColumnAttributeMapperForName("System.String", true);
                int16Mapper = SingleColumnAttributeMapperForName("System.Int16", true);
                int32Mapper = SingleColumnAttributeMapperForName("System.Int32", true);
                dateTimeMapper = SingleColumnAttributeMapperForName("System.DateTime", true);
            }
        }
        /// <summary>
        /// Loops until every id is handed on. Each round passes all ids of one mapper to PMCreate
        /// and keeps the rest for the next round. Example: ids of classes 3, 3 and 5 take two
        /// rounds when classes 3 and 5 have different mapper objects.
        /// </summary>
        void CreateObjects(IDatabase database, ObjectIdCollection ids, Datablock valueSpace, IdTranslationList translationList, int timestamp)
        {
            while (!ids.IsEmpty)
            {
                ObjectIdCollection sameMapperIds = new ObjectIdCollection();
                ObjectIdCollection otherIds = new ObjectIdCollection();
                TBoldObjectPersistenceMapper objectMapper = SplitByMapper(ids, sameMapperIds, otherIds);
                // The timestamp comes from PMUpdate and is -1 when timestamps are off.
                objectMapper.PMCreate(database, sameMapperIds, valueSpace, translationList, timestamp);
                ids = otherIds;
            }
        }
        /// <summary>
        /// Same grouping loop as CreateObjects, calling PMDelete. The optional syncBlock is passed
        /// through to each mapper.
        /// </summary>
        void DeleteObjects(IDatabase database, ObjectIdCollection ids, Datablock valueSpace, Datablock syncBlock, IdTranslationList translationList, int timestamp)
        {
            while (!ids.IsEmpty)
            {
                ObjectIdCollection sameMapperIds = new ObjectIdCollection();
                ObjectIdCollection otherIds = new ObjectIdCollection();
                TBoldObjectPersistenceMapper objectMapper = SplitByMapper(ids, sameMapperIds, otherIds);
                objectMapper.PMDelete(database, sameMapperIds, valueSpace, syncBlock, translationList, timestamp);
                ids = otherIds;
            }
        }
        /// <summary>
        /// Same grouping loop, calling PMUpdate on each mapper with the sync block and translation
        /// list.
        /// </summary>
        void UpdateObjects(IDatabase database, ObjectIdCollection ids, Datablock valueSpace, Datablock syncBlock, IdTranslationList translationList, int timestamp)
        {
            while (!ids.IsEmpty)
            {
                ObjectIdCollection sameMapperIds = new ObjectIdCollection();
                ObjectIdCollection otherIds = new ObjectIdCollection();
                TBoldObjectPersistenceMapper objectMapper = SplitByMapper(ids, sameMapperIds, otherIds);
                objectMapper.PMUpdate(database, sameMapperIds, valueSpace, syncBlock, translationList, timestamp);
                ids = otherIds;
            }
        }
        /// <summary>
        /// Runs once, after the system tables exist, and checks the mapping in six passes over all
        /// mappers. Most breaches throw InvalidMappingException at once. Two key-marking problems
        /// go to AddError instead, and the constructor reports them.
        /// </summary>
        void ValidateMappings()
        {
            // Pass one initializes every persistent mapper from its class definition, so the later
            // passes work on initialized mappers.
            for (int mapperIndex = 0; mapperIndex < ObjectPersistenceMappers.Count; mapperIndex++)
            {
                if (ObjectPersistenceMappers[mapperIndex] != null)
                    ObjectPersistenceMappers[mapperIndex].InitializeFromClassDefinition(mapping.Classes[ObjectPersistenceMappers[mapperIndex].ExpressionName]);
            }
            // Pass two: aliases that store start or stop times get an int32 column that disallows
            // null and defaults to 0. EnsureColumn creates the column or adjusts an existing one.
            foreach (object aliasItem in Aliases)
            {
                TAliasDefinition alias = aliasItem as TAliasDefinition;
                if (alias.ContainsStartTime)
                    alias.StartTimeColumn = new TColumnReference(alias, EnsureColumn(alias.Table, BoldPMDefs.TIMESTAMPSTARTCOLUMNNAME, ColumnTypeForInt32(), false, "0"));
                if (alias.ContainsStopTime)
                    alias.StopTimeColumn = new TColumnReference(alias, EnsureColumn(alias.Table, BoldPMDefs.TIMESTAMPSTOPCOLUMNNAME, ColumnTypeForInt32(), false, "0"));
            }

            for (int mapperIndex = 0; mapperIndex < ObjectPersistenceMappers.Count; mapperIndex++)
            {
                TBoldObjectPersistenceMapper objectMapper = ObjectPersistenceMappers[mapperIndex];
                if (objectMapper == null)
                    continue;
                ClassDefinition classDefinition = mapping.Classes[objectMapper.ExpressionName];
                // A class is rejected only when it has no definition but its superclass does. A
                // class whose superclass also lacks a definition passes.
                if (classDefinition == null && objectMapper.SuperClass != null && mapping.Classes[objectMapper.SuperClass.ExpressionName] != null)
                    throw new InvalidMappingException(BoldUtils.Format(BoldPMConsts.sInvalidMapping_MissingClassDef, new object[] {objectMapper.ExpressionName}));
                // Key columns are gathered first so that a member stored in a key column is exempt
                // from the same-column check below.
                Hashtable membersByColumnReference = new Hashtable();
                Hashtable keyColumns = new Hashtable();
                foreach (object aliasItem in objectMapper.Aliases)
                {
                    TAliasDefinition alias = aliasItem as TAliasDefinition;
                    foreach (object keyItem in alias.Keys)
                    {
                        TKeyImplementation keyImplementation = keyItem as TKeyImplementation;
                        for (int columnIndex = 0; columnIndex < keyImplementation.KeyColumns.Count; columnIndex++)
                        {
                            // A column used by several keys is recorded only once.
                            if (!keyColumns.ContainsKey(keyImplementation.KeyColumns[columnIndex].Column))
                                keyColumns.Add(keyImplementation.KeyColumns[columnIndex].Column, keyImplementation.KeyColumns[columnIndex].Column);
                        }
                    }
                }
                if (classDefinition != null)
                {
                    foreach (object featureItem in classDefinition.AllFeatures)
                    {
                        StructuralFeatureDefinition feature = featureItem as StructuralFeatureDefinition;
                        TBoldMemberPersistenceMapper memberMapper = objectMapper.MemberPersistenceMappers.get_MemberMapperByExpressionName(feature.Name);
                        if (memberMapper == null)
                            continue;
                        // BuildMappingStructs runs for each feature found in the class definition.
                        // Members it leaves without a mapping struct are caught by the check after
                        // this loop.
                        memberMapper.BuildMappingStructs(feature);
                        for (int columnIndex = 0; columnIndex < memberMapper.ColumnReferences.Count; columnIndex++)
                        {
                            if (keyColumns.ContainsKey(memberMapper.ColumnReferences[columnIndex].Column))
                                continue;
                            // Two members of one class on the same column reference throw. The
                            // message names both members, the class and the column's SQL name.
                            if (membersByColumnReference.ContainsKey(memberMapper.ColumnReferences[columnIndex]))
                            {
                                throw new InvalidMappingException(BoldUtils.Format(BoldPMConsts.sInvalidMapping_TwoMembersStoredInSameColumn, new object[] {
                                    memberMapper.ExpressionName,
                                    ((TBoldMemberPersistenceMapper) membersByColumnReference[memberMapper.ColumnReferences[columnIndex]]).ExpressionName,
                                    objectMapper.ExpressionName,
                                    memberMapper.ColumnReferences[columnIndex].Column.SQLName}));
                            }
                            membersByColumnReference.Add(memberMapper.ColumnReferences[columnIndex], memberMapper);
                        }
                    }
                }
                // A member with neither a mapping struct nor custom fetch is an error on a
                // concrete class. On an abstract class it only sets hasAbstractMembers.
                for (int memberIndex = 0; memberIndex < objectMapper.MemberPersistenceMappers.Count; memberIndex++)
                {
                    TBoldMemberPersistenceMapper memberMapper = objectMapper.MemberPersistenceMappers[memberIndex];
                    if (memberMapper != null && !memberMapper.CustomFetch && !memberMapper.HasMappingStruct)
                    {
                        if (!objectMapper.IsAbstract)
                            throw new InvalidMappingException(BoldUtils.Format(BoldPMConsts.sInvalidMapping_MappingMissingForConcreteMember, new object[] {objectMapper.ExpressionName, memberMapper.ExpressionName}));
                        objectMapper.hasAbstractMembers = true;
                    }
                }
            }

            // Pass four ties key implementation columns to member columns of the same alias by SQL
            // name. It records the matching pairs per key definition.
            for (int mapperIndex = 0; mapperIndex < ObjectPersistenceMappers.Count; mapperIndex++)
            {
                TBoldObjectPersistenceMapper objectMapper = ObjectPersistenceMappers[mapperIndex];
                if (objectMapper == null)
                    continue;
                // Rebuilt from scratch, so the map holds exactly the keys found in this pass.
                objectMapper.memberIndexListsByKeyDefinition = new Hashtable();
                foreach (object aliasItem in objectMapper.Aliases)
                {
                    TAliasDefinition alias = aliasItem as TAliasDefinition;
                    foreach (object keyItem in alias.Keys)
                    {
                        TKeyImplementation keyImplementation = keyItem as TKeyImplementation;
                        ArrayList memberColumnIndexes = null;
                        for (int keyColumnIndex = 0; keyColumnIndex < keyImplementation.KeyColumns.Count; keyColumnIndex++)
                        {
                            for (int memberIndex = 0; memberIndex < objectMapper.MemberPersistenceMappers.Count; memberIndex++)
                            {
                                TBoldMemberPersistenceMapper memberMapper = objectMapper.MemberPersistenceMappers[memberIndex];
                                // Only members on this alias that have a mapping struct can cover
                                // a key column.
                                if (memberMapper == null || !Equals(memberMapper.Alias, alias) || !memberMapper.HasMappingStruct)
                                    continue;
                                for (int columnIndex = 0; columnIndex < memberMapper.ColumnReferences.Count; columnIndex++)
                                {
                                    if (memberMapper.ColumnReferences[columnIndex].Column.SQLName != keyImplementation.KeyColumns[keyColumnIndex].Column.SQLName)
                                        continue;
                                    // A generic single-column attribute must use a mapper
                                    // compatible with the key's mapper at the same position.
                                    // Embedded single links pass without that check, and any other
                                    // member type throws, so multi-column attributes cannot back
                                    // key columns.
                                    if (memberMapper is TBoldGenericSingleColumnAttributeMapper)
                                    {
                                        if (!((TBoldGenericSingleColumnAttributeMapper) memberMapper).UsesCompatibleMapping((ISingleColumnAttributemapping) keyImplementation.KeyDefinition.KeyMappers[keyColumnIndex]))
                                            throw new InvalidMappingException(BoldUtils.Format(BoldPMConsts.sInvalidMapping_IncompatibleAttributeMappingsForKey, new object[] {objectMapper.ExpressionName, memberMapper.ExpressionName, keyImplementation.Name}));
                                    }
                                    else if (!(memberMapper is TBoldEmbeddedSingleLinkDefaultMapper))
                                    {
                                        throw new InvalidMappingException(BoldUtils.Format(BoldPMConsts.sInvalidMapping_MultiColumnAttributesNotSupportedForIdColumns, new object[] {objectMapper.ExpressionName, memberMapper.ExpressionName, keyImplementation.Name}));
                                    }
                                    // A generic attribute that allows null cannot be part of a
                                    // key.
                                    if (memberMapper is TBoldAbstractGenericAttributeMapper && memberMapper.AllowNull)
                                        throw new InvalidMappingException(BoldUtils.Format(BoldPMConsts.sInvalidMapping_AttributesUsedAsKeysCanNotAllowNull, new object[] {objectMapper.ExpressionName, memberMapper.ExpressionName, keyImplementation.Name}));
                                    // The member column's SQL type is copied to this column
                                    // position in every implementation of the key definition, so
                                    // all implementations agree with the member.
                                    foreach (object implementationItem in keyImplementation.KeyDefinition.KeyImplementations)
                                    {
                                        TKeyImplementation otherImplementation = implementationItem as TKeyImplementation;
                                        otherImplementation.KeyColumns[keyColumnIndex].Column.SQLType = memberMapper.ColumnReferences[columnIndex].Column.SQLType;
                                    }
                                    // The covered column becomes non-null, and the member is
                                    // flagged as covered by a key.
                                    memberMapper.ColumnReferences[columnIndex].Column.AllowNull = false;
                                    memberMapper.columnsCoveredByKey = true;
                                    // Marking problems go to AddError rather than throwing. An
                                    // auto-increment key needs a db-assigned member. Any other key
                                    // needs a frozen member unless that member is an embedded
                                    // link.
                                    if (keyImplementation.KeyDefinition.IsAutoInc)
                                    {
                                        if (!memberMapper.IsDbAssigned)
                                            AddError(BoldUtils.Format(BoldPMConsts.sInvalidMapping_AutoIncMappedMemberIsNotMarkedAsDbAssignedInModel, new object[] {objectMapper.ExpressionName, memberMapper.ExpressionName, keyImplementation.Name}));
                                    }
                                    else if (!memberMapper.IsFrozen && !(memberMapper is TBoldEmbeddedSingleLinkDefaultMapper))
                                    {
                                        AddError(BoldUtils.Format(BoldPMConsts.sInvalidMapping_AttributeThatIsIdIsNotMarkedAsFreezeInModel, new object[] {objectMapper.ExpressionName, memberMapper.ExpressionName, keyImplementation.Name}));
                                    }
                                    keyImplementation.ColumnsCoveredByMember = true;
                                    if (memberColumnIndexes == null)
                                        memberColumnIndexes = new ArrayList();
                                    // Each match records the member index and the column position
                                    // within that member.
                                    memberColumnIndexes.Add(new MemberIndexColumnIndex(memberMapper.MemberIndex, columnIndex));
                                }
                            }
                        }
                        if (memberColumnIndexes != null)
                        {
                            // A key definition may be mapped to attributes through one
                            // implementation only; a second such implementation throws.
                            if (objectMapper.memberIndexListsByKeyDefinition.ContainsKey(keyImplementation.KeyDefinition))
                                throw new InvalidMappingException(BoldUtils.Format(BoldPMConsts.sKeyHasMultipleImplementationsMappedToAttributes, new object[] {objectMapper.ExpressionName, keyImplementation.Name}));
                            objectMapper.memberIndexListsByKeyDefinition.Add(keyImplementation.KeyDefinition, memberColumnIndexes);
                        }
                    }
                }
                // Some keys must have attribute entries: keys that are neither the id nor
                // auto-increment, and the id key when the id mapper allocates ids from attributes.
                // A missing entry throws.
                foreach (object keyDefinitionItem in objectMapper.KeyDefinitions)
                {
                    TKeyDefinition keyDefinition = keyDefinitionItem as TKeyDefinition;
                    if ((!keyDefinition.IsId && !keyDefinition.IsAutoInc) || (keyDefinition.IsId && objectMapper.IdMapper.GetIdAllocationMode() == IdAllocationMode.FromAttributes))
                    {
                        if (!objectMapper.memberIndexListsByKeyDefinition.ContainsKey(keyDefinition))
                            throw new InvalidMappingException(BoldUtils.Format(BoldPMConsts.sKeyHasNoImplementationMappedToAttributes, new object[] {keyDefinition.Name, objectMapper.ExpressionName}));
                    }
                }
            }

            // Pass five: an embedded link over a key that is not auto-increment and has
            // implementations takes each column's SQL type from the key's first implementation.
            // This keeps the link columns matching the target key columns.
            for (int mapperIndex = 0; mapperIndex < ObjectPersistenceMappers.Count; mapperIndex++)
            {
                TBoldObjectPersistenceMapper objectMapper = ObjectPersistenceMappers[mapperIndex];
                if (objectMapper == null)
                    continue;
                for (int memberIndex = 0; memberIndex < objectMapper.MemberPersistenceMappers.Count; memberIndex++)
                {
                    if (!(objectMapper.MemberPersistenceMappers[memberIndex] is TBoldEmbeddedSingleLinkDefaultMapper))
                        continue;
                    TBoldEmbeddedSingleLinkDefaultMapper linkMapper = (TBoldEmbeddedSingleLinkDefaultMapper) objectMapper.MemberPersistenceMappers[memberIndex];
                    if (linkMapper.Key != null && !linkMapper.Key.IsAutoInc && linkMapper.Key.KeyImplementations.Count > 0)
                    {
                        for (int columnIndex = 0; columnIndex < linkMapper.Key.KeyColumnCount; columnIndex++)
                            linkMapper.ColumnReferences[columnIndex].Column.SQLType = ((TKeyImplementation) linkMapper.Key.KeyImplementations[0]).KeyColumns[columnIndex].Column.SQLType;
                    }
                }
            }

            // Pass six checks, for each mapper that introduces an id mapper, that the
            // auto-increment id mapper and the key implementations agree.
            for (int mapperIndex = 0; mapperIndex < ObjectPersistenceMappers.Count; mapperIndex++)
            {
                TBoldObjectPersistenceMapper objectMapper = ObjectPersistenceMappers[mapperIndex];
                if (objectMapper == null || !objectMapper.IntroducesIdMapper)
                    continue;
                // Example: an IAutoIncIdMapper with two auto-increment implementations throws the
                // multiple-implementation error. A plain id mapper with one such implementation
                // throws the missing-mapper error. An auto-increment mapper also needs the id key
                // itself marked auto-increment.
                int autoIncCount = 0;
                for (int implementationIndex = 0; implementationIndex < objectMapper.IdKey.KeyImplementations.Count; implementationIndex++)
                {
                    if (((TKeyImplementation) objectMapper.IdKey.KeyImplementations[implementationIndex]).AutoInc)
                        autoIncCount++;
                }
                if (objectMapper.IdMapper is IAutoIncIdMapper && !objectMapper.IdKey.IsAutoInc)
                    throw new InvalidMappingException(BoldUtils.Format(BoldPMConsts.sInvalidMapping_ClassWithAutoIncMapperButNoAutoIncKeyImpl, new object[] {objectMapper.ExpressionName}));
                if (objectMapper.IdMapper is IAutoIncIdMapper && autoIncCount > 1)
                    throw new InvalidMappingException(BoldUtils.Format(BoldPMConsts.sInvalidMapping_ClassWithAutoIncMapperandMultipleAutoIncKeyImpls, new object[] {objectMapper.ExpressionName}));
                if (!(objectMapper.IdMapper is IAutoIncIdMapper) && autoIncCount > 0)
                    throw new InvalidMappingException(BoldUtils.Format(BoldPMConsts.sInvalidMapping_ClassWithAutoIncKeyImplsButNoAutoIncKeyMapper, new object[] {objectMapper.IdKey.Name, objectMapper.ExpressionName}));
            }
        }
        /// <summary>
        /// Finds objects changed between the condition's start and end versions, limited to the
        /// condition's ids. Each mapper group gets a timestamp-range query, has its ids read into
        /// result, then has its change points collected. The namespace is shared across groups, and
        /// the single query object is reused for all of them and released at the end.
        /// </summary>
        void FetchChangedObjects(IDatabase database, ChangePointCondition condition, ObjectIdList result, int maxResults, int offset)
        {
            TBoldSQLNameSpace nameSpace = new TBoldSQLNameSpace();
            ObjectIdCollection remainingIds = new ObjectIdCollection();
            foreach (object item in condition.ObjectIds)
            {
                ObjectId id = item as ObjectId;
                // Non-storable ids are dropped. If none remain, the loop is skipped and the query
                // is only acquired and released.
                if (id.IsStorable)
                    remainingIds.Add(id);
            }
            IQuery query = database.GetQuery();
            try
            {
                while (!remainingIds.IsEmpty)
                {
                    ObjectIdCollection sameMapperIds = new ObjectIdCollection();
                    ObjectIdCollection otherIds = new ObjectIdCollection();
                    TBoldObjectPersistenceMapper objectMapper = SplitByMapper(remainingIds, sameMapperIds, otherIds);
                    objectMapper.AssignTimeStampRangeQuery(database, query, sameMapperIds, condition.StartVersion, condition.EndVersion, nameSpace);
                    objectMapper.ReadObjectIds(database, result, query, -1, maxResults, offset, null);
                    objectMapper.CollectChangePoints(database, sameMapperIds, result, condition, nameSpace);
                    remainingIds = otherIds;
                }
            }
            finally
            {
                database.ReleaseQuery(query);
            }
        }
        /// <summary>
        /// systemDescription is assigned before CreateSystemTables runs. That method reads
        /// PSSystemDescription, which calls back here, and the now non-null field stops the
        /// recursion. ValidateMappings runs only after the tables are built without error.
        /// </summary>
        void InitialiseSystemDescription()
        {
            if (systemDescription == null)
            {
                systemDescription = CreateSystemDescription();
                try
                {
                    CreateSystemTables();
                }
                catch
                {
                    // On failure the half-built description goes through FreeAndNil, the field
                    // takes back whatever reference that call leaves, and the exception is
                    // rethrown.
                    object description = systemDescription;
                    BoldUtils.FreeAndNil(ref description);
                    systemDescription = description as TBoldSQLSystemDescription;
                    throw;
                }
                ValidateMappings();
            }
        }
        TBoldSQLSystemDescription CreateSystemDescription()
        {
            return new TBoldSQLSystemDescription(SQLDataBaseConfig);
        }
        /// <summary>
        /// Groups objects by mapper and by their exact set of assigned members, then hands each
        /// group to FetchExactIdMembers together with result.Conflicts. Next it fetches stored
        /// timestamps for objects that carry one. Finally it re-reads each conflicting object's
        /// assigned members into the conflict block.
        /// </summary>
        OptimisticLockingResult CheckOptimisticLocks(IDatabase database, OptimisticLockingPrecondition precondition, IdTranslationList translationList)
        {
            OptimisticLockingResult result = new OptimisticLockingResult();
            int[] memberIds = null;
            ObjectIdCollection timestampedIds = new ObjectIdCollection();
            Hashtable idsByMapperMembers = new Hashtable();
            foreach (object item in precondition.Datablock)
            {
                ObjectContents contents = item as ObjectContents;
                if (contents == null)
                    continue;
                ArrayList assignedMembers = new ArrayList();
                // A timestamp other than -1 puts the object into the timestamp check.
                if (contents.Timestamp != -1)
                    timestampedIds.Add(contents.ObjectId);
                for (int memberIndex = 0; memberIndex < contents.MemberCount; memberIndex++)
                {
                    if (contents.IsMemberAssigned(memberIndex))
                        assignedMembers.Add(memberIndex);
                }
                // An object joins a member group when it has assigned members, or when it has no
                // timestamp (-1) even with no assigned members.
                if (assignedMembers.Count > 0 || contents.Timestamp == -1)
                {
                    TBoldObjectPersistenceMapper objectMapper = ObjectPersistenceMappers[contents.ObjectId.ClassId];
                    // The key is used in a Hashtable, so objects share a group only as far as
                    // MapperMembersKey compares mapper and member list as equal.
                    MapperMembersKey key = new MapperMembersKey(objectMapper, assignedMembers);
                    ObjectIdCollection ids = (ObjectIdCollection) idsByMapperMembers[key];
                    if (ids == null)
                    {
                        ids = new ObjectIdCollection();
                        idsByMapperMembers[key] = ids;
                    }
                    ids.Add(contents.ObjectId);
                }
            }
            foreach (object keyItem in idsByMapperMembers.Keys)
            {
                MapperMembersKey key = keyItem as MapperMembersKey;
                memberIds = new int[key.MemberList.Count];
                key.MemberList.CopyTo(memberIds);
                ObjectIdCollection ids = (ObjectIdCollection) idsByMapperMembers[key];
                key.Mapper.FetchExactIdMembers(database, ids, precondition.Datablock, memberIds, 2, translationList, result.Conflicts, int.MaxValue);
            }
            // All timestamped ids go to the root class mapper in one call, whatever their class.
            if (!timestampedIds.IsEmpty)
            {
                ArrayList timestampMember = new ArrayList();
                timestampMember.Add(-2);
                memberIds = new int[timestampMember.Count];
                timestampMember.CopyTo(memberIds);
                RootClassObjectPersistenceMapper.FetchMembersByMapper(database, timestampedIds, precondition.Datablock, memberIds, 4, translationList, result.Conflicts, int.MaxValue);
            }
            // For each conflict, the same assigned members are fetched again for that one object,
            // with the conflict block serving as both source and target.
            foreach (object conflictItem in result.Conflicts)
            {
                ObjectContents contents = conflictItem as ObjectContents;
                if (contents == null)
                    continue;
                ArrayList assignedMembers = new ArrayList();
                for (int memberIndex = 0; memberIndex < contents.MemberCount; memberIndex++)
                {
                    if (contents.IsMemberAssigned(memberIndex))
                        assignedMembers.Add(memberIndex);
                }
                ObjectIdCollection ids = new ObjectIdCollection();
                ids.Add(contents.ObjectId);
                TBoldObjectPersistenceMapper objectMapper = ObjectPersistenceMappers[contents.ObjectId.ClassId];
                memberIds = new int[assignedMembers.Count];
                assignedMembers.CopyTo(memberIds);
                objectMapper.FetchExactIdMembers(database, ids, result.Conflicts, memberIds, 0, translationList, result.Conflicts, int.MaxValue);
            }
            return result;
        }
        /// <summary>
        /// Only an OptimisticLockingPrecondition triggers a database check. Any other precondition,
        /// including null, yields OkResult.
        /// </summary>
        UpdateResult CheckUpdatePrecondition(IDatabase database, UpdatePrecondition precondition, IdTranslationList translationList)
        {
            UpdateResult result;
            if (precondition is OptimisticLockingPrecondition)
                result = CheckOptimisticLocks(database, (OptimisticLockingPrecondition) precondition, translationList);
            else
                result = new OkResult();
            return result;
        }
        /// <summary>
        /// Increments the counter column in every row of the timestamp table, then reads the first
        /// row back as the new timestamp. With the clock log on, it compares the current time with
        /// the stored last clock. Only when the gap exceeds ClockLogGranularity does it overwrite
        /// the last-clock row and insert a log row spanning the previous and new timestamp and
        /// clock.
        /// </summary>
        int AdvanceTimestamp(IDatabase database)
        {
            int timestamp;
            IQuery query = database.GetQuery();
            IExecQuery execQuery = database.GetExecQuery();
            try
            {
                execQuery.AssignSqlText(BoldUtils.Format("UPDATE %s SET %s = %s + 1", new object[] {PSSystemDescription.TimeStampTable.SQLName, TimeStampTableTimeStampColumn.SQLName, TimeStampTableTimeStampColumn.SQLName}));
                execQuery.ExecSql();
                query.AssignSqlText(BoldUtils.Format("SELECT %s FROM %s", new object[] {TimeStampTableTimeStampColumn.SQLName, PSSystemDescription.TimeStampTable.SQLName}));
                query.Open();
                timestamp = query[0].AsInt32;
                query.Close();
                if (UseClockLog)
                {
                    query.AssignSqlText(BoldUtils.Format("SELECT %s, %s FROM %s", new object[] {LastClockTableLastTimeStampColumn.SQLName, LastClockTableLastClockColumn.SQLName, PSSystemDescription.LastClockTable.SQLName}));
                    query.Open();
                    int lastTimestamp = query[0].AsInt32;
                    DateTime lastClock = TBoxedDateTime.UnBox(query[1].Value);
                    query.Close();
                    DateTime currentClock = GetCorrectTime();
                    // Example: with granularity 10 s, last clock 10:00:00 and now 10:00:05,
                    // nothing is written, and the next call still compares with 10:00:00. At
                    // 10:00:11 both writes happen. A gap exactly equal to the granularity does not
                    // log.
                    if (currentClock.Subtract(lastClock) > ClockLogGranularity)
                    {
                        execQuery.AssignSqlText(BoldUtils.Format("UPDATE %s SET %s = :newTimestamp, %s = :newClock", new object[] {PSSystemDescription.LastClockTable.SQLName, LastClockTableLastTimeStampColumn.SQLName, LastClockTableLastClockColumn.SQLName}));
                        SetExecParameter(execQuery, "newTimestamp", DbType.Int32, TBoxedInteger.Box(timestamp));
                        SetExecParameter(execQuery, "newClock", DbType.DateTime, TBoxedDateTime.Box(currentClock));
                        execQuery.ExecSql();
                        execQuery.AssignSqlText(BoldUtils.Format("INSERT INTO %s (%s, %s, %s, %s) VALUES (:lastTimeStamp, :thisTimeStamp, :lastClock, :thisClock)", new object[] {PSSystemDescription.ClockLogTable.SQLName, ClockLogTableLastTimeStampColumn.SQLName, ClockLogTableThisTimeStampColumn.SQLName, ClockLogTableLastClockColumn.SQLName, ClockLogTableThisClockColumn.SQLName}));
                        SetExecParameter(execQuery, "lastTimeStamp", DbType.Int32, TBoxedInteger.Box(lastTimestamp));
                        SetExecParameter(execQuery, "thisTimeStamp", DbType.Int32, TBoxedInteger.Box(timestamp));
                        SetExecParameter(execQuery, "lastClock", DbType.DateTime, TBoxedDateTime.Box(lastClock));
                        SetExecParameter(execQuery, "thisClock", DbType.DateTime, TBoxedDateTime.Box(currentClock));
                        execQuery.ExecSql();
                    }
                }
            }
            finally
            {
                // Both query objects are released even when a statement fails.
                database.ReleaseQuery(query);
                database.ReleaseExecQuery(execQuery);
            }
            return timestamp;
        }
        /// <summary>
        /// Registers the bookkeeping tables in the system description. The table-name table is
        /// always added, the timestamp table only when UseTimestamp is on, and the last-clock and
        /// clock log tables only when UseClockLog is on. Names get the configured system table
        /// prefix within the maximum identifier length.
        /// </summary>
        void CreateSystemTables()
        {
            // The attribute mappers must be ready, because every column type below comes from
            // them.
            InitialiseAttributeMappers();
            int defaultStringLength = SQLDataBaseConfig.DefaultStringLength;
            PSSystemDescription.Tabletable = new TBoldSQLTableDescription(PSSystemDescription, BoldNameExpander.BoldExpandPrefix(BoldPMDefs.TABLETABLE_NAME, "", SQLDataBaseConfig.SystemTablePrefix, SQLDataBaseConfig.MaxDbIdentifierLength));
            PSSystemDescription.Tabletable.AddColumn(BoldPMDefs.TABLENAMECOLUMN_NAME, ColumnTypeForString(defaultStringLength), false, "");
            if (UseTimestamp)
            {
                PSSystemDescription.TimeStampTable = new TBoldSQLTableDescription(PSSystemDescription, BoldNameExpander.BoldExpandPrefix(BoldPMDefs.TIMESTAMPTABLE_NAME, "", SQLDataBaseConfig.SystemTablePrefix, SQLDataBaseConfig.MaxDbIdentifierLength));
                timeStampColumn = PSSystemDescription.TimeStampTable.AddColumn(BoldPMDefs.TIMESTAMPCOLUMN_NAME, ColumnTypeForInt32(), false, "");
            }
            if (UseClockLog)
            {
                PSSystemDescription.LastClockTable = new TBoldSQLTableDescription(PSSystemDescription, BoldNameExpander.BoldExpandPrefix(BoldPMDefs.LASTCLOCKTABLE_NAME, "", SQLDataBaseConfig.SystemTablePrefix, SQLDataBaseConfig.MaxDbIdentifierLength));
                lastClockTableLastTimeStampColumn = PSSystemDescription.LastClockTable.AddColumn(BoldPMDefs.LASTTIMESTAMPCOLUMN_NAME, ColumnTypeForInt32(), false, "");
                lastClockTableLastClockColumn = PSSystemDescription.LastClockTable.AddColumn(BoldPMDefs.LASTCLOCKCOLUMN_NAME, ColumnTypeForDateTime(), false, "");
                PSSystemDescription.ClockLogTable = new TBoldSQLTableDescription(PSSystemDescription, BoldNameExpander.BoldExpandPrefix(BoldPMDefs.CLOCKLOGTABLE_NAME, "", SQLDataBaseConfig.SystemTablePrefix, SQLDataBaseConfig.MaxDbIdentifierLength));
                clockLogLastTimeStampColumn = PSSystemDescription.ClockLogTable.AddColumn(BoldPMDefs.LASTTIMESTAMPCOLUMN_NAME, ColumnTypeForInt32(), false, "");
                clockLogThisTimeStampColumn = PSSystemDescription.ClockLogTable.AddColumn(BoldPMDefs.THISTIMESTAMPCOLUMN_NAME, ColumnTypeForInt32(), false, "");
                clockLogLastClockColumn = PSSystemDescription.ClockLogTable.AddColumn(BoldPMDefs.LASTCLOCKCOLUMN_NAME, ColumnTypeForDateTime(), false, "");
                clockLogThisClockColumn = PSSystemDescription.ClockLogTable.AddColumn(BoldPMDefs.THISCLOCKCOLUMN_NAME, ColumnTypeForDateTime(), false, "");
            }
        }
        /// <summary>
        /// Starts a depth-first equivalence assignment from each persistent mapper, then records
        /// the highest generation. A mapper already grouped by an earlier start returns at once.
        /// </summary>
        void GroupEquivalentMappers()
        {
            for (int mapperIndex = 0; mapperIndex < ObjectPersistenceMappers.Count; mapperIndex++)
            {
                if (ObjectPersistenceMappers[mapperIndex] != null)
                {
                    TBoldObjectPersistenceMapperList path = new TBoldObjectPersistenceMapperList();
                    // The path only tracks the current chain of visits, so it must not own the
                    // mappers it holds.
                    path.OwnsEntries = false;
                    path.Add(ObjectPersistenceMappers[mapperIndex]);
                    AssignEquivalenceGroups(this, ObjectPersistenceMappers[mapperIndex], path);
                }
            }
            maxEquivalenceGeneration = 0;
            for (int mapperIndex = 0; mapperIndex < ObjectPersistenceMappers.Count; mapperIndex++)
            {
                if (ObjectPersistenceMappers[mapperIndex] != null && ObjectPersistenceMappers[mapperIndex].EquivalenceGroup.Generation > maxEquivalenceGeneration)
                    maxEquivalenceGeneration = ObjectPersistenceMappers[mapperIndex].EquivalenceGroup.Generation;
            }
        }
        /// <summary>
        /// Sorts ids into ready and waiting. An object waits while any of its assigned single
        /// association ends, after translation, points at an object whose contents in valueSpace
        /// are still New. A target without contents in valueSpace does not hold the object back.
        /// </summary>
        void SplitByAssociationTargets(ObjectIdCollection ids, ObjectIdCollection waitingIds, ObjectIdCollection readyIds, Datablock valueSpace, IdTranslationList translationList)
        {
            foreach (object item in ids)
            {
                ObjectId id = item as ObjectId;
                ObjectContents contents = valueSpace.GetObjectContents(id);
                bool referencesUnstored = false;
                for (int memberIndex = 0; memberIndex < contents.MemberCount; memberIndex++)
                {
                    if (!contents.IsMemberAssigned(memberIndex))
                        continue;
                    object member = contents.GetMember(memberIndex);
                    if (member is SingleAssociationEnd)
                    {
                        ObjectId targetId = translationList.TranslateToNewId(((SingleAssociationEnd) member).Id);
                        if (targetId != null)
                        {
                            ObjectContents targetContents = valueSpace.GetObjectContents(targetId);
                            if (targetContents != null && targetContents.ExistenceState == ExistenceState.New)
                                referencesUnstored = true;
                        }
                    }
                }
                if (referencesUnstored)
                    waitingIds.Add(id);
                else
                    readyIds.Add(id);
            }
        }
        /// <summary>
        /// Takes the mapper of whichever id ids.Any returns and splits the ids into those with that
        /// same mapper object and the rest. The callers loop on the rest, and they only pass
        /// non-empty sets.
        /// </summary>
        internal TBoldObjectPersistenceMapper SplitByMapper(ObjectIdCollection ids, ObjectIdCollection sameMapperIds, ObjectIdCollection otherIds)
        {
            TBoldObjectPersistenceMapper objectMapper = ObjectPersistenceMappers[ids.Any.ClassId];
            foreach (object item in ids)
            {
                ObjectId id = item as ObjectId;
                if (Equals(ObjectPersistenceMappers[id.ClassId], objectMapper))
                    sameMapperIds.Add(id);
                else
                    otherIds.Add(id);
            }
            return objectMapper;
        }
        /// <summary>
        /// Same split, keyed on the timestamp of the id Any returns; the chosen timestamp is
        /// returned.
        /// </summary>
        internal int SplitByTimestamp(ObjectIdCollection ids, ObjectIdCollection sameTimestampIds, ObjectIdCollection otherIds)
        {
            int timestamp = ids.Any.Timestamp;
            foreach (object item in ids)
            {
                ObjectId id = item as ObjectId;
                if (id.Timestamp == timestamp)
                    sameTimestampIds.Add(id);
                else
                    otherIds.Add(id);
            }
            return timestamp;
        }
        /// <summary>
        /// Builds each name table once. An empty persistence mapper list throws, as does an entry
        /// with no mapper type. Attribute mappers are created through their parameterless
        /// constructor, while key mappers are stored as types. A duplicate name throws from
        /// Hashtable.Add.
        /// </summary>
        internal void EnsureMappers()
        {
            if (mappersByName == null)
            {
                if (SQLDataBaseConfig.PersistenceMappers.Count == 0)
                    throw new EcoException(BoldPMConsts.sNoPMapperDefinitionsInSQLDatabaseConfig);
                mappersByName = new Hashtable();
                for (int mapperIndex = 0; mapperIndex < SQLDataBaseConfig.PersistenceMappers.Count; mapperIndex++)
                {
                    PersistenceMapperDefinition definition = SQLDataBaseConfig.PersistenceMappers[mapperIndex];
                    Type mapperType = definition.Mapper;
                    object mapper;
                    if (mapperType != null)
                        mapper = Activator.CreateInstance(mapperType);
                    else
                        throw new EcoException(BoldPMConsts.sNoAttributeMapperFound, new object[] {definition.Name}, default(ExceptionOptions));
                    mappersByName.Add(definition.Name, mapper);
                }
            }
            if (idMappersByName == null)
            {
                idMappersByName = new Hashtable();
                for (int mapperIndex = 0; mapperIndex < SQLDataBaseConfig.IdMappers.Count; mapperIndex++)
                {
                    KeyMapperDefinition definition = SQLDataBaseConfig.KeyMappers[mapperIndex];
                    Type mapperType = definition.Mapper;
                    if (mapperType == null)
                        throw new EcoException(BoldPMConsts.sNoKeyMapperFound, new object[] {definition.Name}, default(ExceptionOptions));
                    idMappersByName.Add(definition.Name, mapperType);
                }
            }
        }
        /// <summary>
        /// Gathers the targets of embedded single links whose key is not the id key, only for
        /// objects whose mapper has secondary key links. The Hashtable removes duplicate targets,
        /// and the result follows hashtable order rather than input order.
        /// </summary>
        internal ObjectIdList GetSecondaryKeyTargets(ObjectIdList ids, Datablock valueSpace)
        {
            ObjectIdList result = new ObjectIdList();
            Hashtable targets = new Hashtable();
            for (int idIndex = 0; idIndex < ids.Count; idIndex++)
            {
                TBoldObjectPersistenceMapper objectMapper = ObjectPersistenceMappers[ids[idIndex].ClassId];
                if (!objectMapper.HasSecondaryKeyLinks)
                    continue;
                ObjectContents contents = valueSpace.GetObjectContents(ids[idIndex]);
                for (int memberIndex = 0; memberIndex < objectMapper.MemberPersistenceMappers.Count; memberIndex++)
                {
                    TBoldMemberPersistenceMapper memberMapper = objectMapper.MemberPersistenceMappers[memberIndex];
                    if (!(memberMapper is TBoldEmbeddedSingleLinkDefaultMapper))
                        continue;
                    TBoldEmbeddedSingleLinkDefaultMapper linkMapper = (TBoldEmbeddedSingleLinkDefaultMapper) memberMapper;
                    if (!linkMapper.Key.IsId && contents.IsMemberAssigned(memberMapper.MemberIndex))
                    {
                        object member = contents.GetMember(memberMapper.MemberIndex);
                        if (member is SingleAssociationEnd)
                        {
                            SingleAssociationEnd associationEnd = (SingleAssociationEnd) member;
                            if (associationEnd.Id != null)
                                targets[associationEnd.Id] = associationEnd.Id;
                        }
                    }
                }
            }
            foreach (object key in targets.Keys)
            {
                ObjectId targetId = key as ObjectId;
                result.Add(targetId);
            }
            return result;
        }
        /// <summary>
        /// Points each such link at the id built from its target's key attributes. Target contents
        /// come from valueSpace, unless they are absent there or Existing, in which case the
        /// prefetched block supplies them. A target found in neither place stays untouched.
        /// </summary>
        internal void RelinkSecondaryKeys(ObjectIdCollection ids, Datablock valueSpace, Datablock fetchedTargets, IdTranslationList translationList)
        {
            foreach (object item in ids)
            {
                ObjectId id = item as ObjectId;
                TBoldObjectPersistenceMapper objectMapper = ObjectPersistenceMappers[id.ClassId];
                if (!objectMapper.HasSecondaryKeyLinks)
                    continue;
                ObjectContents contents = valueSpace.GetObjectContents(id);
                for (int memberIndex = 0; memberIndex < objectMapper.MemberPersistenceMappers.Count; memberIndex++)
                {
                    TBoldMemberPersistenceMapper memberMapper = objectMapper.MemberPersistenceMappers[memberIndex];
                    if (!(memberMapper is TBoldEmbeddedSingleLinkDefaultMapper))
                        continue;
                    TBoldEmbeddedSingleLinkDefaultMapper linkMapper = (TBoldEmbeddedSingleLinkDefaultMapper) memberMapper;
                    if (linkMapper.Key.IsId || !contents.IsMemberAssigned(memberMapper.MemberIndex))
                        continue;
                    object member = contents.GetMember(memberMapper.MemberIndex);
                    if (!(member is SingleAssociationEnd))
                        continue;
                    SingleAssociationEnd associationEnd = (SingleAssociationEnd) member;
                    if (associationEnd.Id == null)
                        continue;
                    IKeyMapper keyMapper = linkMapper.OtherEndObjectMapper.GetKeyMapperForKeyDefinition(linkMapper.Key);
                    ObjectContents targetContents = valueSpace.GetObjectContents(associationEnd.Id);
                    if (targetContents == null || targetContents.ExistenceState == ExistenceState.Existing)
                        targetContents = fetchedTargets.GetObjectContents(associationEnd.Id);
                    if (targetContents != null)
                    {
                        IdTranslationList linkTranslation = new IdTranslationList();
                        ObjectId newId = keyMapper.NewIdFromAttributes(targetContents, linkMapper.OtherEndObjectMapper.MemberIndexListForKeyDefinition(linkMapper.Key), translationList);
                        linkTranslation.AddTranslation(associationEnd.Id, newId);
                        associationEnd.ApplyTranslationList(linkTranslation);
                    }
                }
            }
        }
        /// <summary>
        /// Order matters here. The config is stored before InitialiseAttributeMappers, which looks
        /// mappers up by name in it. Mappers are created before InitialiseSystemDescription, which
        /// validates them. Collected errors are thrown before grouping.
        /// </summary>
        public TBoldSystemPersistenceMapper(ITypeSystemService TypeSystemService, ORMappingDefinition Mapping, SqlDatabaseConfig SQLDatabaseConfig)
        {
            IEcoTypeSystem typeSystem = TypeSystemService.TypeSystem;
            TMoldModel model = ((IMoldModelProvider) BoldBase.ObjectForInterface(TypeSystemService)).MoldModel;
            useTimestamp = (SQLDatabaseConfig.UseTimestamp || model.HasVersionedClass);
            objectPersistenceMappers = new TBoldObjectPersistenceMapperList();
            sqlDatabaseConfig = SQLDatabaseConfig;
            useClockLog = SQLDatabaseConfig.UseClockLog;
            aliases = new TAliasCollection();
            model.EnsureBoldified();
            // Model and mapping errors are joined into one message; each section has its heading,
            // and lines are separated by CRLF.
            if (!model.IsSane || Mapping.HasErrors)
            {
                string errors = "";
                if (!model.IsSane)
                    errors = BoldPMConsts.sModelErrors + "\r\n" + EcoSupport.SeparateStringCollection(model.Errors, "\r\n", "", "");
                if (Mapping.HasErrors)
                    errors = errors + BoldPMConsts.sMappingErrors + "\r\n" + EcoSupport.SeparateStringCollection(Mapping.Messages, "\r\n", "", "");
                throw new Elrevia.Eco.Exceptions.EcoException(errors);
            }
            InitialiseAttributeMappers();
            if (!Mapping.IsResolved)
                Mapping.Resolve();
            mapping = Mapping;
            // Model classes and typeSystem.AllClasses are paired by position, so both must list
            // the classes in the same order.
            for (int classIndex = 0; classIndex < model.Classes.Count; classIndex++)
            {
                TMoldClass moldClass = model.Classes[classIndex];
                ClassDefinition classDefinition = Mapping.Classes[moldClass.Name];
                IClass umlClass = (IClass) typeSystem.AllClasses[classIndex];
                TBoldObjectPersistenceMapper objectMapper;
                if (moldClass.EffectivePersistent)
                {
                    objectMapper = new TBoldObjectPersistenceMapper(moldClass, umlClass, classDefinition, this);
                }
                else
                {
                    objectMapper = null;
                }
                ObjectPersistenceMappers.Add(objectMapper);
            }
            // The first entry serves as the root mapper for polymorphic fetches and timestamp
            // reads.
            rootClassMapper = ObjectPersistenceMappers[0];
            InitialiseSystemDescription();
            if (errorMessages.Count > 0)
                throw new InvalidMappingException(EcoSupport.SeparateStringCollection(errorMessages, "\r\n", "", ""));
            GroupEquivalentMappers();
        }
        /// <summary>
        /// Throws when the name is unknown or names something other than an attribute mapping.
        /// </summary>
        public IAttributemapping AttributeMapperForName(String Name)
        {
            object mapper = MapperForName(Name);
            IAttributemapping result;
            if (mapper != null && mapper is IAttributemapping)
            {
                result = (IAttributemapping) mapper;
            }
            else
            {
                throw new EcoException(BoldPMConsts.sNoAttributeMapperFound, new object[] {Name}, default(ExceptionOptions));
            }
            return result;
        }
        /// <summary>
        /// Ids use the int32 mapper's column type.
        /// </summary>
        public string ColumnTypeForId()
        {
            return int32Mapper.ColumnType(0);
        }
        /// <summary>
        /// Folds FindConcreteSuperMapper over the list, starting from the first id's mapper. A
        /// single id returns its own mapper; an empty list throws.
        /// </summary>
        public TBoldObjectPersistenceMapper CommonSuperClassObjectMapper(ObjectIdList IdList)
        {
            if (IdList.Count == 0)
            {
                throw new EcoException(BoldPMConsts.sObjectListIsEmpty, new object[] {GetType().Name}, default(ExceptionOptions));
            }
            TBoldObjectPersistenceMapper result = ObjectPersistenceMappers[IdList[0].ClassId];
            for (int idIndex = 1; idIndex < IdList.Count; idIndex++)
            {
                result = result.FindConcreteSuperMapper(ObjectPersistenceMappers[IdList[idIndex].ClassId]);
            }
            return result;
        }
        /// <summary>
        /// For an existing column, AllowNull is always overwritten, while type and default change
        /// only when they are non-empty. Example: passing the int32 type and default 0 for an
        /// existing nullable column makes it non-null with that type and default.
        /// </summary>
        public TBoldSQLColumnDescription EnsureColumn(TBoldSQLTableDescription Table, String ColumnName, String SQLType, [In] bool AllowNull, [In] string DefaultDBValue)
        {
            TBoldSQLColumnDescription column = Table.ColumnsList.get_ItemsByUnquotedName(ColumnName);
            if (column == null)
            {
                column = Table.AddColumn(ColumnName, SQLType, AllowNull, DefaultDBValue);
            }
            else
            {
                column.AllowNull = AllowNull;
                if (!string.IsNullOrEmpty(SQLType))
                {
                    column.SQLType = SQLType;
                }
                if (!string.IsNullOrEmpty(DefaultDBValue))
                {
                    column.DefaultDBValue = DefaultDBValue;
                }
            }
            return column;
        }
        /// <summary>
        /// Looks the table up by its unquoted name and constructs a new description owned by the
        /// system description when none is found.
        /// </summary>
        public TBoldSQLTableDescription EnsureTable([In] string TableName)
        {
            TBoldSQLTableDescription table = PSSystemDescription.SQLTablesList.get_ItemsByUnquotedName(TableName);
            if (table == null)
            {
                table = new TBoldSQLTableDescription(PSSystemDescription, TableName);
            }
            return table;
        }
        /// <summary>
        /// A set current-time handler replaces DateTime.Now, which is local time. The result feeds
        /// the clock log and the fallback in PMTimeForTimestamp.
        /// </summary>
        public DateTime GetCorrectTime()
        {
            DateTime result;
            if (get_OnGetCurrentTime() != null)
            {
                result = get_OnGetCurrentTime().Invoke();
            }
            else
            {
                result = DateTime.Now;
            }
            return result;
        }
        /// <summary>
        /// Returns null for an unknown name; the callers decide whether that is an error.
        /// </summary>
        public object MapperForName(String Name)
        {
            EnsureMappers();
            return mappersByName[Name];
        }
        /// <summary>
        /// With Mandatory false, an unknown name or a name that is not a single-column mapping
        /// returns null instead of throwing.
        /// </summary>
        public ISingleColumnAttributemapping SingleColumnAttributeMapperForName(String Name, bool Mandatory)
        {
            object mapper = MapperForName(Name);
            ISingleColumnAttributemapping result;
            if (mapper != null && mapper is ISingleColumnAttributemapping)
            {
                result = (ISingleColumnAttributemapping) mapper;
            }
            else
            {
                if (Mandatory)
                {
                    throw new EcoException(BoldPMConsts.sNoSingleColumnMappingFound, new object[] {Name}, default(ExceptionOptions));
                }
                result = null;
            }
            return result;
        }
        [Browsable(false)]
        public SqlDatabaseConfig SQLDataBaseConfig
        {
            get
            {
                return sqlDatabaseConfig;
            }
        }
        /// <summary>
        /// System tables are created first, then each persistent mapper's storage on the same
        /// database.
        /// </summary>
        public void CreatePersistentStorage(IDatabase Database, IConfigureCleanPS configureCleanPS)
        {
            TBoldPSParams parameters = new TBoldPSParams(Database, configureCleanPS);
            PSSystemDescription.CreatePersistentStorage(parameters);
            for (int mapperIndex = 0; mapperIndex < ObjectPersistenceMappers.Count; mapperIndex++)
            {
                if (ObjectPersistenceMappers[mapperIndex] != null)
                    ObjectPersistenceMappers[mapperIndex].CreatePersistentStorage(parameters.Database);
            }
        }
        public void EnsureIndex([In] string TableName, [In] string Fields, [In] bool PrimaryIndex, [In] bool Unique)
        {
            TBoldSQLTableDescription table = EnsureTable(TableName);
            table.EnsureIndex(Fields, PrimaryIndex, Unique);
        }
        /// <summary>
        /// Script lines for the system tables come first, then each mapper's lines in class order.
        /// </summary>
        public virtual void GenerateDatabaseScript(StringCollection Script)
        {
            PSSystemDescription.GenerateDatabaseScript(Script);
            for (int mapperIndex = 0; mapperIndex < ObjectPersistenceMappers.Count; mapperIndex++)
            {
                if (ObjectPersistenceMappers[mapperIndex] != null)
                    ObjectPersistenceMappers[mapperIndex].GenerateDatabaseScript(Script);
            }
        }
        /// <summary>
        /// Fetches polymorphically through the root mapper. If the fetch opened a transaction, it
        /// is committed here, even when the fetch throws.
        /// </summary>
        public void PMFetch(IDatabase Database, ObjectIdList IdList, Datablock ValueSpace, int[] MemberIdList, IdTranslationList TranslationList)
        {
            ObjectIdCollection ids = new ObjectIdCollection(IdList);
            bool wasInTransaction = Database.InTransaction;
            try
            {
                RootClassObjectPersistenceMapper.PMFetchPolymorphIdList(Database, ids, ValueSpace, MemberIdList, 0, TranslationList);
            }
            finally
            {
                if (!wasInTransaction && Database.InTransaction)
                    Database.Commit();
            }
        }
        /// <summary>
        /// Dispatches on the condition type. IdList is always replaced by a fresh list before any
        /// branch runs.
        /// </summary>
        public virtual void PMFetchClassWithCondition(IDatabase Database, out ObjectIdList IdList, AbstractCondition BoldCondition, int MaxResults, int Offset)
        {
            IdList = new ObjectIdList();
            if (BoldCondition is TBoldOclCondition)
            {
                OclConditionHolder context = default(OclConditionHolder);
                IQuery query = Database.GetQuery();
                StringCollection sqlText = new StringCollection();
                context.OclCondition = (TBoldOclCondition) BoldCondition;
                try
                {
                    // An OCL condition goes through node making, resolution against this mapper,
                    // then SQL generation. Every variable binding is visited before the root node,
                    // and a binding named self is narrowed to the condition's context ids.
                    TBoldSqlNodeMaker nodeMaker = new TBoldSqlNodeMaker(context.OclCondition);
                    nodeMaker.Execute();
                    TBoldSqlNodeResolver resolver = new TBoldSqlNodeResolver(this, nodeMaker.RootNode, nodeMaker.SQLVarBindings);
                    resolver.Execute();
                    TBoldSQLNameSpace nameSpace = new TBoldSQLNameSpace();
                    TBoldSqlQueryGenerator generator = new TBoldSqlQueryGenerator(nameSpace);
                    for (int bindingIndex = 0; bindingIndex < nodeMaker.SQLVarBindings.Count; bindingIndex++)
                    {
                        nodeMaker.SQLVarBindings[bindingIndex].AcceptVisitor(generator);
                        RestrictToSelfId(ref context, (TBoldSqlVariableBinding) nodeMaker.SQLVarBindings[bindingIndex], context.OclCondition.Context, nameSpace);
                    }
                    nodeMaker.RootNode.AcceptVisitor(generator);
                    nodeMaker.RootNode.Query.GenerateSQL(sqlText);
                    query.AssignSqlText(BoldUtils.StringCollectionToString(sqlText));
                    IParameterized parameters = query;
                    nodeMaker.RootNode.Query.Params.TransferParams(parameters);
                    // Ids are read through the mapper of the condition's class.
                    ObjectPersistenceMappers[context.OclCondition.ClassId].ReadObjectIds(Database, IdList, query, int.MaxValue, MaxResults, Offset, null);
                }
                finally
                {
                    Database.ReleaseQuery(query);
                }
            }
            else if (BoldCondition is ChangePointCondition)
            {
                ChangePointCondition changePointCondition = (ChangePointCondition) BoldCondition;
                FetchChangedObjects(Database, changePointCondition, IdList, MaxResults, Offset);
            }
            else if (BoldCondition is AllInstancesCondition)
            {
                TBoldObjectPersistenceMapper objectMapper = ObjectPersistenceMappers[BoldCondition.ClassId];
                objectMapper.FetchByCondition(Database, IdList, BoldCondition, MaxResults, Offset);
            }
            else
            {
                throw new EcoException(BoldPMConsts.sConditionWrongType, new object[] {GetType().Name, BoldCondition.GetType().Name}, default(ExceptionOptions));
            }
        }
        /// <summary>
        /// Looks for the clock log row with LastTimeStamp &lt;= Timestamp &lt; ThisTimeStamp and
        /// returns its last clock. Example: a row spanning 10 to 15 answers 12 with its last clock,
        /// but it does not answer 15. With no matching row it falls back to GetCorrectTime.
        /// </summary>
        public void PMTimeForTimestamp(IDatabase Database, int Timestamp, out DateTime ClockTime)
        {
            IQuery query = Database.GetQuery();
            try
            {
                query.AssignSqlText(BoldUtils.Format("SELECT %s FROM %s WHERE :TIME1 >= %s and :TIME2 < %s", new object[] {ClockLogTableLastClockColumn.SQLName, PSSystemDescription.ClockLogTable.SQLName, ClockLogTableLastTimeStampColumn.SQLName, ClockLogTableThisTimeStampColumn.SQLName}));
                SetQueryParameter(query, "TIME1", DbType.Int32, TBoxedInteger.Box(Timestamp));
                SetQueryParameter(query, "TIME2", DbType.Int32, TBoxedInteger.Box(Timestamp));
                query.Open();
                if (!query.Eof)
                {
                    ClockTime = TBoxedDateTime.UnBox(query[0].Value);
                }
                else
                {
                    ClockTime = GetCorrectTime();
                }
                query.Close();
            }
            finally
            {
                Database.ReleaseQuery(query);
            }
        }
        /// <summary>
        /// The reverse lookup: a row with LastClock &lt; ClockTime &lt;= ThisClock yields its
        /// ThisTimeStamp, so a time inside a span maps to the timestamp that closed it. No match
        /// gives int.MaxValue.
        /// </summary>
        public void PMTimestampForTime(IDatabase Database, DateTime ClockTime, out int Timestamp)
        {
            IQuery query = Database.GetQuery();
            try
            {
                query.AssignSqlText(BoldUtils.Format("SELECT %s FROM %s WHERE :TIME1 > %s and :TIME2 <= %s", new object[] {ClockLogTableThisTimeStampColumn.SQLName, PSSystemDescription.ClockLogTable.SQLName, ClockLogTableLastClockColumn.SQLName, ClockLogTableThisClockColumn.SQLName}));
                SetNamedQueryParameter(query, "TIME1", DbType.DateTime, TBoxedDateTime.Box(ClockTime));
                SetNamedQueryParameter(query, "TIME2", DbType.DateTime, TBoxedDateTime.Box(ClockTime));
                query.Open();
                if (!query.Eof)
                {
                    Timestamp = query[0].AsInt32;
                }
                else
                {
                    Timestamp = int.MaxValue;
                }
                query.Close();
            }
            finally
            {
                Database.ReleaseQuery(query);
            }
        }
        public void PMUpdate(IDatabase Database, ObjectIdList IdList, Datablock ValueSpace, UpdatePrecondition Precondition, IdTranslationList TranslationList, ref int TimeStamp, out UpdateResult aResult, out SyncVersion aSyncVersion, ISyncSink SyncSink)
        {
            aResult = null;
            aSyncVersion = default(SyncVersion);
            ObjectIdLists context = default(ObjectIdLists);
            context.TranslationList = TranslationList;
            // An empty IdList returns at once, leaving aResult null and aSyncVersion at its
            // default.
            if (IdList.Count == 0)
                return;
            bool wasInTransaction = Database.InTransaction;
            Datablock secondaryKeyTargets = null;
            // Targets of non-id key links are fetched before any writes, so RelinkSecondaryKeys
            // can read their key attributes later.
            if (HasSecondaryKeyLinks)
            {
                ObjectIdList targetIds = GetSecondaryKeyTargets(IdList, ValueSpace);
                if (targetIds.Count > 0)
                {
                    secondaryKeyTargets = new Datablock();
                    PMFetch(Database, targetIds, secondaryKeyTargets, new int[0], context.TranslationList);
                }
            }
            Datablock syncBlock;
            if (SyncSink == null)
                syncBlock = null;
            else
                syncBlock = new Datablock();
            // Pre-update ids are reserved before the main transaction starts.
            ReserveNewIds(Database, ValueSpace, IdList, context.TranslationList);
            int timestamp = -1;
            // Without an outer transaction, the timestamp advance commits on its own, before the
            // main transaction. It stays advanced if the update later fails and rolls back.
            if (UseTimestamp)
            {
                if (!wasInTransaction)
                    Database.StartTransaction();
                try
                {
                    timestamp = AdvanceTimestamp(Database);
                    if (!wasInTransaction)
                        Database.Commit();
                }
                catch
                {
                    if (!wasInTransaction)
                        Database.RollBack();
                    throw;
                }
            }
            if (!wasInTransaction)
                Database.StartTransaction();
            try
            {
                // A failed precondition rolls back and returns the failed result without writing
                // anything.
                aResult = CheckUpdatePrecondition(Database, Precondition, context.TranslationList);
                if (aResult.Failed)
                {
                    if (!wasInTransaction)
                        Database.RollBack();
                }
                else
                {
                    context.DeletedObjectIDList = new ObjectIdCollection();
                    context.NewObjectIDList = new ObjectIdCollection();
                    context.ModifiedObjectIDList = new ObjectIdCollection();
                    // Every object that is neither Deleted nor New is treated as modified.
                    foreach (object item in IdList)
                    {
                        ObjectId id = item as ObjectId;
                        ObjectContents contents = ValueSpace.GetObjectContents(id);
                        if (contents.ExistenceState == ExistenceState.Deleted)
                        {
                            context.DeletedObjectIDList.Add(id);
                        }
                        else if (contents.ExistenceState == ExistenceState.New)
                        {
                            context.NewObjectIDList.Add(id);
                        }
                        else
                        {
                            context.ModifiedObjectIDList.Add(id);
                        }
                    }
                    // Inserts go from generation 0 upward, and deletes further down go from the
                    // highest generation back to 0.
                    int maxGeneration = maxEquivalenceGeneration;
                    for (int generation = 0; generation <= maxGeneration; generation++)
                    {
                        ObjectIdCollection acyclicIds = new ObjectIdCollection();
                        ObjectIdCollection cyclicIds = new ObjectIdCollection();
                        foreach (object item in context.NewObjectIDList)
                        {
                            ObjectId id = item as ObjectId;
                            StaticDependencyEquivalenceGroup group = ObjectPersistenceMappers[id.ClassId].EquivalenceGroup;
                            if (group.Generation == generation)
                            {
                                // Objects in a cyclic group cannot be ordered by class alone, so
                                // they are inserted in rounds below.
                                if (group.ContainsCycles)
                                    cyclicIds.Add(id);
                                else
                                    acyclicIds.Add(id);
                            }
                        }
                        // The same sequence of relink, id generation, reconciliation and create is
                        // kept for acyclic and cyclic batches alike.
                        RelinkSecondaryKeys(acyclicIds, ValueSpace, secondaryKeyTargets, context.TranslationList);
                        GenerateNewIds(Database, ValueSpace, acyclicIds, context.TranslationList);
                        // A new object whose translated id matches an object queued for deletion
                        // is turned into an update. The delete of the old row is dropped, and the
                        // object is moved from the new list and these ids to the modified list.
                        ReconcileDeletedObjects(ref context, acyclicIds);
                        CreateObjects(Database, acyclicIds, ValueSpace, context.TranslationList, timestamp);
                        // Each round stores the cyclic objects whose association targets are no
                        // longer New. A round with no ready object throws
                        // InvalidOperationException.
                        while (!cyclicIds.IsEmpty)
                        {
                            ObjectIdCollection readyIds = new ObjectIdCollection();
                            ObjectIdCollection waitingIds = new ObjectIdCollection();
                            SplitByAssociationTargets(cyclicIds, waitingIds, readyIds, ValueSpace, context.TranslationList);
                            if (readyIds.IsEmpty)
                                throw new System.InvalidOperationException("Cyclic references between objects in update block");
                            RelinkSecondaryKeys(readyIds, ValueSpace, secondaryKeyTargets, context.TranslationList);
                            GenerateNewIds(Database, ValueSpace, readyIds, context.TranslationList);
                            ReconcileDeletedObjects(ref context, readyIds);
                            CreateObjects(Database, readyIds, ValueSpace, context.TranslationList, timestamp);
                            cyclicIds = waitingIds;
                        }
                    }
                    // Modified objects, including those reconciled from new, are updated only
                    // after all inserts.
                    if (!context.ModifiedObjectIDList.IsEmpty)
                    {
                        RelinkSecondaryKeys(context.ModifiedObjectIDList, ValueSpace, secondaryKeyTargets, context.TranslationList);
                        UpdateObjects(Database, context.ModifiedObjectIDList, ValueSpace, syncBlock, context.TranslationList, timestamp);
                    }
                    // Deletes run from the highest generation down to 0, the reverse of the insert
                    // order.
                    for (int generation = maxEquivalenceGeneration; generation >= 0; generation--)
                    {
                        ObjectIdCollection deletedIds = new ObjectIdCollection();
                        foreach (object item in context.DeletedObjectIDList)
                        {
                            ObjectId id = item as ObjectId;
                            if (ObjectPersistenceMappers[id.ClassId].EquivalenceGroup.Generation == generation)
                            {
                                deletedIds.Add(id);
                            }
                        }
                        if (!deletedIds.IsEmpty)
                            DeleteObjects(Database, deletedIds, ValueSpace, syncBlock, context.TranslationList, timestamp);
                    }
                    // The caller's timestamp is set only when timestamps are in use; otherwise it
                    // keeps its value.
                    if (UseTimestamp)
                        TimeStamp = timestamp;
                    if (SyncSink != null)
                    {
                        // The commit, the translation of the value space and the submission happen
                        // under the sink's SyncRoot lock, so other holders of that lock see them
                        // as one step.
                        System.Threading.Monitor.Enter(SyncSink.SyncRoot);
                        try
                        {
                            if (!wasInTransaction)
                                Database.Commit();
                            // The translation list is applied to ValueSpace only on this sync
                            // path.
                            ValueSpace.ApplyTranslationList(context.TranslationList);
                            aSyncVersion = SyncSink.submit(new CommitBlock(ValueSpace, syncBlock));
                        }
                        finally
                        {
                            System.Threading.Monitor.Exit(SyncSink.SyncRoot);
                        }
                    }
                    else
                    {
                        if (!wasInTransaction)
                            Database.Commit();
                        // Without a sink, the sync version is SyncVersion.None.
                        aSyncVersion = SyncVersion.None;
                    }
                }
            }
            catch
            {
                // Any failure rolls back a transaction this call opened; an outer transaction is
                // left to its owner.
                if (!wasInTransaction)
                    Database.RollBack();
                throw;
            }
        }
        /// <summary>
        /// Makes two passes over non-storable ids whose id mapper allocates before update. Every id
        /// is reserved first; then each one gets its new id and a translation entry.
        /// </summary>
        public void ReserveNewIds(IDatabase Database, Datablock ValueSpace, ObjectIdList IdList, IdTranslationList TranslationList)
        {
            foreach (object item in IdList)
            {
                ObjectId id = item as ObjectId;
                if (!id.IsStorable)
                {
                    IKeyMapper keyMapper = ObjectPersistenceMappers[id.ClassId].IdMapper;
                    if (keyMapper.GetIdAllocationMode() == IdAllocationMode.PreUpdate)
                    {
                        keyMapper.ReserveId();
                    }
                }
            }
            foreach (object item in IdList)
            {
                ObjectId id = item as ObjectId;
                if (!id.IsStorable)
                {
                    TBoldObjectPersistenceMapper objectMapper = ObjectPersistenceMappers[id.ClassId];
                    IKeyMapper keyMapper = objectMapper.IdMapper;
                    if (keyMapper.GetIdAllocationMode() == IdAllocationMode.PreUpdate)
                    {
                        ObjectId newId = keyMapper.NewIdPreUpdate(Database, id);
                        TranslationList.AddTranslation(id, newId);
                    }
                }
            }
        }
        /// <summary>
        /// Builds ids from key attribute values for non-storable objects whose id mapper allocates
        /// from attributes, and records each old-to-new translation. Ids in other allocation modes
        /// are left alone.
        /// </summary>
        public void GenerateNewIds(IDatabase Database, Datablock ValueSpace, ObjectIdCollection IdList, IdTranslationList TranslationList)
        {
            foreach (object item in IdList)
            {
                ObjectId id = item as ObjectId;
                if (!id.IsStorable)
                {
                    TBoldObjectPersistenceMapper objectMapper = ObjectPersistenceMappers[id.ClassId];
                    IKeyMapper keyMapper = objectMapper.IdMapper;
                    if (keyMapper.GetIdAllocationMode() == IdAllocationMode.FromAttributes)
                    {
                        ObjectContents contents = ValueSpace.GetObjectContents(id);
                        ObjectId newId = keyMapper.NewIdFromAttributes(contents, objectMapper.MemberIndexListForKeyDefinition(objectMapper.IdKey), TranslationList);
                        TranslationList.AddTranslation(id, newId);
                    }
                }
            }
        }
        /// <summary>
        /// Reads the discriminator entry for the field's text and only moves ClassId up to an equal
        /// or higher top-sorted index. Exact stays false only when it already was false, the type
        /// condition is final and that mapper has subclasses; otherwise it becomes true. Example:
        /// ClassId 2 and an entry at index 5 set ClassId to 5, while an entry at index 1 changes
        /// nothing.
        /// </summary>
        public void DetermineClassId(TTypeDiscriminator TypeDiscriminator, IField Field, ref int ClassId, ref bool Exact)
        {
            TTypeCondition typeCondition = TypeDiscriminator.DiscriminatorValues[Field.Value.ToString()];
            if (typeCondition != null && typeCondition.TopSortedIndex >= ClassId)
            {
                ClassId = typeCondition.TopSortedIndex;
                if (!Exact && typeCondition.IsFinal && ObjectPersistenceMappers[ClassId].HasSubClasses)
                    Exact = false;
                else
                    Exact = true;
            }
        }
        /// <summary>
        /// Groups inexact ids by translated class and key definition, and lets that class's mapper
        /// exactify each group. The loop ends once every id has been handed over.
        /// </summary>
        public void Exactify(IDatabase Database, TInexactIdList IdList, IdTranslationList TranslationList, int TimeStamp)
        {
            while (!IdList.IsEmpty)
            {
                TInexactId first = IdList.Any();
                int classId = TranslationList.TranslateToNewId(first.InnerId).ClassId;
                TKeyDefinition keyDefinition = first.KeyDefinition;
                TInexactIdList matchingIds = new TInexactIdList();
                TInexactIdList otherIds = new TInexactIdList();
                foreach (object item in IdList.Values)
                {
                    TInexactId inexactId = item as TInexactId;
                    ObjectId id = TranslationList.TranslateToNewId(inexactId.InnerId);
                    if (id.ClassId == classId && Equals(keyDefinition, inexactId.KeyDefinition))
                    {
                        matchingIds.Add(inexactId);
                    }
                    else
                    {
                        otherIds.Add(inexactId);
                    }
                }
                ObjectPersistenceMappers[classId].Exactify(Database, matchingIds, TranslationList, TimeStamp);
                IdList = otherIds;
            }
        }
        /// <summary>
        /// Same loop, grouped by translated class only, using the class of the first value
        /// enumerated.
        /// </summary>
        public void ExactifyByExtent(IDatabase Database, TInexactIdList IdList, IdTranslationList TranslationList, int TimeStamp)
        {
            while (!IdList.IsEmpty)
            {
                int classId = -1;
                TInexactIdList matchingIds = new TInexactIdList();
                TInexactIdList otherIds = new TInexactIdList();
                foreach (object item in IdList.Values)
                {
                    TInexactId inexactId = item as TInexactId;
                    if (classId == -1)
                        classId = TranslationList.TranslateToNewId(inexactId.InnerId).ClassId;
                    ObjectId id = TranslationList.TranslateToNewId(inexactId.InnerId);
                    if (id.ClassId == classId)
                    {
                        matchingIds.Add(inexactId);
                    }
                    else
                    {
                        otherIds.Add(inexactId);
                    }
                }
                ObjectPersistenceMappers[classId].ExactifyByExtent(Database, matchingIds, TranslationList, TimeStamp);
                IdList = otherIds;
            }
        }
        public string ColumnTypeForDateTime()
        {
            return dateTimeMapper.ColumnType(0);
        }
        public string ColumnTypeForInt32()
        {
            return int32Mapper.ColumnType(0);
        }
        /// <summary>
        /// The length is passed to the string mapper's column type.
        /// </summary>
        public string ColumnTypeForString(int Length)
        {
            return stringMapper.ColumnType(Length);
        }
        /// <summary>
        /// Type columns use the int16 column type, the same as ColumnTypeForint16.
        /// </summary>
        public string ColumnTypeForType()
        {
            return int16Mapper.ColumnType(0);
        }
        public string ColumnTypeForint16()
        {
            return int16Mapper.ColumnType(0);
        }
        [Browsable(false)]
        public TBoldSQLTableDescriptionList AllTables
        {
            get
            {
                return GetSQLTables();
            }
        }
        [Browsable(false)]
        public TimeSpan ClockLogGranularity
        {
            get
            {
                return clockLogGranularity;
            }
            set
            {
                clockLogGranularity = value;
            }
        }
        [Browsable(false)]
        public TBoldSQLColumnDescription ClockLogTableLastClockColumn
        {
            get
            {
                return clockLogLastClockColumn;
            }
        }
        [Browsable(false)]
        public TBoldSQLColumnDescription ClockLogTableLastTimeStampColumn
        {
            get
            {
                return clockLogLastTimeStampColumn;
            }
        }
        [Browsable(false)]
        public TBoldSQLColumnDescription ClockLogTableThisClockColumn
        {
            get
            {
                return clockLogThisClockColumn;
            }
        }
        [Browsable(false)]
        public TBoldSQLColumnDescription ClockLogTableThisTimeStampColumn
        {
            get
            {
                return clockLogThisTimeStampColumn;
            }
        }
        [Browsable(false)]
        public TBoldSQLColumnDescription LastClockTableLastClockColumn
        {
            get
            {
                return lastClockTableLastClockColumn;
            }
        }
        [Browsable(false)]
        public TBoldSQLColumnDescription LastClockTableLastTimeStampColumn
        {
            get
            {
                return lastClockTableLastTimeStampColumn;
            }
        }
        [Browsable(false)]
        public TBoldObjectPersistenceMapperList ObjectPersistenceMappers
        {
            get
            {
                return objectPersistenceMappers;
            }
        }
        /// <summary>
        /// Reads and writes of the handler lock the instance through
        /// MethodImplOptions.Synchronized.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public GetDateTimeDelegate get_OnGetCurrentTime()
        {
            return onGetCurrentTimeHandler;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnGetCurrentTime(GetDateTimeDelegate Value)
        {
            onGetCurrentTimeHandler = Value;
        }
        /// <summary>
        /// Adding replaces any existing handler, and removing clears it only when the same delegate
        /// is given.
        /// </summary>
        [Browsable(false)]
        public event GetDateTimeDelegate OnGetCurrentTime
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                set_OnGetCurrentTime(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                if ((object) get_OnGetCurrentTime() == (object) value)
                    set_OnGetCurrentTime(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TBoldPreInitializeBoldDbType get_OnPreInitializeBoldDbType()
        {
            return onPreInitializeBoldDbTypeHandler;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnPreInitializeBoldDbType(TBoldPreInitializeBoldDbType Value)
        {
            onPreInitializeBoldDbTypeHandler = Value;
        }
        /// <summary>
        /// Same single-handler behavior as OnGetCurrentTime: add replaces the handler, and remove
        /// clears it only for the same delegate.
        /// </summary>
        [Browsable(false)]
        public event TBoldPreInitializeBoldDbType OnPreInitializeBoldDbType
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                set_OnPreInitializeBoldDbType(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                if ((object) get_OnPreInitializeBoldDbType() == (object) value)
                    set_OnPreInitializeBoldDbType(null);
            }
        }
        /// <summary>
        /// The first read builds and validates the system description.
        /// </summary>
        [Browsable(false)]
        public TBoldSQLSystemDescription PSSystemDescription
        {
            get
            {
                return EnsureSystemDescription();
            }
        }
        [Browsable(false)]
        public TBoldObjectPersistenceMapper RootClassObjectPersistenceMapper
        {
            get
            {
                return rootClassMapper;
            }
        }
        /// <summary>
        /// Null unless UseTimestamp is on; AdvanceTimestamp reads its SQL name.
        /// </summary>
        [Browsable(false)]
        public TBoldSQLColumnDescription TimeStampTableTimeStampColumn
        {
            get
            {
                return timeStampColumn;
            }
        }
        [Browsable(false)]
        public bool UseClockLog
        {
            get
            {
                return useClockLog;
            }
        }
        [Browsable(false)]
        public bool UseTimestamp
        {
            get
            {
                return useTimestamp;
            }
        }
        [Browsable(false)]
        public ISingleColumnAttributemapping Int32Mapper
        {
            get
            {
                return int32Mapper;
            }
        }
        [Browsable(false)]
        public TAliasCollection Aliases
        {
            get
            {
                return aliases;
            }
        }
        /// <summary>
        /// In the code here, only PMUpdate reads it, to decide whether secondary key targets are
        /// prefetched.
        /// </summary>
        [Browsable(false)]
        public bool HasSecondaryKeyLinks
        {
            get
            {
                return secondaryKeyLinks;
            }
            set
            {
                secondaryKeyLinks = value;
            }
        }
        static void AssignEquivalenceGroups(TBoldSystemPersistenceMapper systemMapper, TBoldObjectPersistenceMapper objectMapper, TBoldObjectPersistenceMapperList path)
        {
            // A mapper that already has a group has been visited, so each mapper is expanded once.
            if (objectMapper.EquivalenceGroup != null)
                return;
            objectMapper.EquivalenceGroup = new StaticDependencyEquivalenceGroup(objectMapper.ExpressionName);
            if (!objectMapper.HasEmbeddedSingleLinks)
                return;
            for (int memberIndex = 0; memberIndex < objectMapper.MemberPersistenceMappers.Count; memberIndex++)
            {
                if (!(objectMapper.MemberPersistenceMappers[memberIndex] is TBoldEmbeddedSingleLinkDefaultMapper))
                    continue;
                TBoldEmbeddedSingleLinkDefaultMapper linkMapper = (TBoldEmbeddedSingleLinkDefaultMapper) objectMapper.MemberPersistenceMappers[memberIndex];
                // Only constrained embedded single links create dependencies.
                if (!linkMapper.IsConstrained)
                    continue;
                TBoldObjectPersistenceMapper otherEndMapper = systemMapper.ObjectPersistenceMappers[linkMapper.OtherEndObjectPMIndex];
                // A target already on the path closes a cycle, so every group from that point to
                // the end of the path is merged into this mapper's group and marked cyclic.
                // Example: A links to B and B links to A. Visiting B finds A at index 0, merges
                // A's group into B's and marks it cyclic. A self-link finds the mapper itself and
                // just marks its group cyclic.
                int pathIndex = path.IndexOf(otherEndMapper);
                if (pathIndex != -1)
                {
                    // The count is taken before merging, and the path does not change during the
                    // loop.
                    int pathCount = path.Count;
                    for (int cycleIndex = pathIndex; cycleIndex < pathCount; cycleIndex++)
                    {
                        if (!Equals(path[cycleIndex].EquivalenceGroup, objectMapper.EquivalenceGroup))
                        {
                            objectMapper.EquivalenceGroup.Merge(path[cycleIndex].EquivalenceGroup);
                            path[cycleIndex].EquivalenceGroup = objectMapper.EquivalenceGroup;
                        }
                    }
                    objectMapper.EquivalenceGroup.hasCycles = true;
                }
                else
                {
                    // Otherwise the target is visited with the path extended, then removed from
                    // it. Afterward a different group becomes a dependency. The same group means
                    // the recursion merged them, so it marks a cycle.
                    path.Add(otherEndMapper);
                    AssignEquivalenceGroups(systemMapper, otherEndMapper, path);
                    path.Remove(otherEndMapper);
                    if (!Equals(objectMapper.EquivalenceGroup, otherEndMapper.EquivalenceGroup))
                        objectMapper.EquivalenceGroup.AddDependency(otherEndMapper.EquivalenceGroup);
                    else
                        objectMapper.EquivalenceGroup.hasCycles = true;
                }
            }
        }
        /// <summary>
        /// Only a binding named self, in any letter case, is changed. It gets a new query on the
        /// main alias and a where condition that restricts the single id column to the context ids.
        /// An alias without an id key, or with a composite one, throws.
        /// </summary>
        static void RestrictToSelfId(ref OclConditionHolder context, TBoldSqlVariableBinding binding, ObjectIdList contextIds, TBoldSQLNameSpace nameSpace)
        {
            if (binding.VariableName.ToUpper() == "SELF")
            {
                binding.NewQuery(nameSpace);
                TBoldSQLAliasReference aliasReference = binding.AliasReferenceForAlias(binding.ObjectMapper.MainAlias, binding.Query, true);
                binding.Context = context.OclCondition.Context;
                if (!aliasReference.AliasDefinition.HasIdKey())
                    throw new InvalidOperationException(BoldUtils.Format(BoldPMConsts.sAliasHasNoIdKey, new object[] {aliasReference.AliasName}));
                if (aliasReference.AliasDefinition.IdKey.KeyColumns.Count > 1)
                    throw new InvalidOperationException(BoldUtils.Format(BoldPMConsts.sAliasHasCompositeKey, new object[] {aliasReference.AliasName}));
                binding.Query.AddWCF(TBoldSQLWCFBinaryInfix.CreateWCFForIdList(aliasReference.GetColumnReference(aliasReference.AliasDefinition.IdKey.KeyColumns[0].Column.SQLName), context.OclCondition.Context));
            }
        }
        static void ReconcileDeletedObjects(ref ObjectIdLists context, ObjectIdCollection ids)
        {
            // Iterates over a copy, because ids shrinks inside the loop.
            foreach (object item in new ObjectIdCollection(ids))
            {
                ObjectId id = item as ObjectId;
                ObjectId newId = context.TranslationList.TranslateToNewId(id);
                if (context.DeletedObjectIDList.Contains(newId))
                {
                    context.DeletedObjectIDList.Remove(newId);
                    context.ModifiedObjectIDList.Add(id);
                    context.NewObjectIDList.Remove(id);
                    ids.Remove(id);
                }
            }
        }
        /// <summary>
        /// The three parameter helpers are identical: each finds the named parameter, then sets its
        /// type and value.
        /// </summary>
        static void SetExecParameter(IExecQuery query, string name, DbType dbType, object value)
        {
            IDataParameter parameter = ((IParameterized) query).ParamByName(name);
            parameter.DbType = dbType;
            parameter.Value = value;
        }
        static void SetQueryParameter(IQuery query, string name, DbType dbType, object value)
        {
            IDataParameter parameter = ((IParameterized) query).ParamByName(name);
            parameter.DbType = dbType;
            parameter.Value = value;
        }
        static void SetNamedQueryParameter(IQuery query, string name, DbType dbType, object value)
        {
            IDataParameter parameter = ((IParameterized) query).ParamByName(name);
            parameter.DbType = dbType;
            parameter.Value = value;
        }
    }
}
