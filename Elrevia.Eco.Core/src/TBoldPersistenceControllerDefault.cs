/*
 * Adapts a TBoldSystemPersistenceMapper to the IPersistenceMapperWithIDatabase calls, passing each
 * request through with the database the caller supplies. The mapper is built on first use from the
 * type system service, OR mapping and SQL database configuration given to the constructor. Fetches
 * commit only transactions that the mapper itself started. Updates turn the mapper's result into a
 * timestamp that is -1 on failure.
 */
namespace Elrevia.Eco.Internal
{
  using System;
  using System.Collections;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using Elrevia.Delphi;
  using Elrevia.Delphi.Units;
  using Elrevia.Eco;
  using Elrevia.Eco.Collections;
  using Elrevia.Eco.DataRepresentation;
  using Elrevia.Eco.Internal.DefaultImpl;
  using Elrevia.Eco.ObjectRepresentation;
  using Elrevia.Eco.Persistence;
  using Elrevia.Eco.Persistence.Configuration;
  using Elrevia.Eco.Persistence.Connection;
  using Elrevia.Eco.Persistence.ORMapping;
  using Elrevia.Eco.Services;
  using Elrevia.Eco.UmlRt;

  public class TBoldPersistenceControllerDefault : IPersistenceMapperWithIDatabase
  {
    private TBoldSystemPersistenceMapper persistenceMapper;
    private ITypeSystemService typeSystemService;
    private SqlDatabaseConfig sqlDatabaseConfig;
    private ORMappingDefinition orMapping;

    public TBoldPersistenceControllerDefault(ITypeSystemService TypeSysteService, ORMappingDefinition ORMapping, SqlDatabaseConfig SQLDataBaseConfig)
    {
      typeSystemService = TypeSysteService;
      sqlDatabaseConfig = SQLDataBaseConfig;
      orMapping = ORMapping;
    }

    public void Fetch(IDatabase Database, ObjectIdList ObjectIdList, out Datablock ValueSpace, params int[] MemberIdList)
    {
      // Collects the id translations the mapper reports during the fetch; they are applied to the
      // returned datablock afterwards so that its contents use the translated ids.
      IdTranslationList translationList = new IdTranslationList();
      ValueSpace = new Datablock();
      // Remembered so that a transaction begun by the caller is left open, while one the fetch
      // started is committed.
      bool wasInTransaction = Database.InTransaction;
      PersistenceMapper.PMFetch(Database, ObjectIdList, ValueSpace, MemberIdList, translationList);
      ValueSpace.ApplyTranslationList(translationList);
      if (!wasInTransaction && Database.InTransaction)
        Database.Commit();
    }

    public void FetchIDListWithCondition(IDatabase Database, AbstractCondition Condition, out ObjectIdList ObjectIdList, int MaxResults, int Offset)
    {
      bool wasInTransaction = Database.InTransaction;
      PersistenceMapper.PMFetchClassWithCondition(Database, out ObjectIdList, Condition, MaxResults, Offset);
      if (!wasInTransaction && Database.InTransaction)
        Database.Commit();
    }

    public void Update(IDatabase Database, Datablock ValueSpace, UpdatePrecondition Precondition, out IdTranslationList TranslationList, out int TimeStamp, out UpdateResult aResult, out SyncVersion aSyncVersion, ISyncSink SyncSink)
    {
      ObjectIdList idList = new ObjectIdList();
      int newTimeStamp = 0;
      // Every entry is treated as ObjectContents, and their ids form the list of objects the
      // mapper updates.
      foreach (object item in (IEnumerable)ValueSpace)
      {
        ObjectContents contents = item as ObjectContents;
        idList.Add(contents.ObjectId);
      }
      TranslationList = new IdTranslationList();
      PersistenceMapper.PMUpdate(Database, idList, ValueSpace, Precondition, TranslationList, ref newTimeStamp, out aResult, out aSyncVersion, SyncSink);
      // A null result counts as success; a failed update reports a timestamp of -1 instead of the
      // value the mapper set.
      if (aResult == null || !aResult.Failed)
        TimeStamp = newTimeStamp;
      else
        TimeStamp = -1;
    }

    public void VersionForTime(IDatabase Database, DateTime ClockTime, out int Version)
    {
      // Maps a clock time to a stored version number; TimeForVersion does the reverse.
      PersistenceMapper.PMTimestampForTime(Database, ClockTime, out Version);
    }

    public void TimeForVersion(IDatabase Database, int Version, out DateTime ClockTime)
    {
      PersistenceMapper.PMTimeForTimestamp(Database, Version, out ClockTime);
    }

    private ORMappingDefinition MappingDefinition
    {
      get { return orMapping; }
    }

    private SqlDatabaseConfig DatabaseConfig
    {
      get { return sqlDatabaseConfig; }
    }

    [Browsable(false)]
    public TBoldSystemPersistenceMapper PersistenceMapper
    {
      get
      {
        // Created once on first access and reused by every later call.
        if (persistenceMapper == null)
          persistenceMapper = new TBoldSystemPersistenceMapper(typeSystemService, MappingDefinition, DatabaseConfig);
        return persistenceMapper;
      }
    }
  }
}
