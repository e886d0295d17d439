/*
 * Allocates integer object ids in blocks from a single-row counter table before objects are
 * written, which is why GetIdAllocationMode reports PreUpdate. ReserveId counts how many ids are
 * wanted. NewIdPreUpdate raises the stored counter by that count in its own transaction, then
 * hands out consecutive ids from the fetched block until it runs out. InitializeDatabase or
 * InitializeDatabaseScript seed the counter row with 1, and InitializePSDescriptions describes
 * that table. Keys sit in one column, and the "System.Int32" mapper found in Initialize supplies
 * the column type and renders where fragments.
 */
using System;
using System.Collections;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.Exceptions;
using Elrevia.Eco.Globalization;
using System.Collections.Specialized;
using System.Data;

namespace Elrevia.Eco.Persistence
{
  public class DefaultEcoIdMapper : GenericKeyMapper, IKeyMapper
  {
    public static string DefaultKeyMapperName = "DefaultEcoIdMapper";
    private static string IDTABLE_NAME = "<Prefix>_ID";
    private static string IDCOLUMN_NAME = "BOLD_ID";
    /// <summary>
    /// Value written for a null id when UseInternalNullKey is set; IdFromFields turns it back into
    /// null.
    /// </summary>
    private static int INTERNALNULLKEY = -1;
    private int m_ReservedCount;
    private int m_LastReservedId;
    private int m_NextId;
    private ISingleColumnAttributemapping m_Int32Mapper;
    private bool m_UseInternalNullKey;

    /// <summary>
    /// Starting m_NextId (-1) above m_LastReservedId (-2) makes the first NewIdPreUpdate call fetch
    /// a block.
    /// </summary>
    public DefaultEcoIdMapper()
    {
      m_ReservedCount = 0;
      m_LastReservedId = -2;
      m_NextId = -1;
      m_UseInternalNullKey = false;
    }

    public bool UseInternalNullKey
    {
      get { return m_UseInternalNullKey; }
    }

    /// <summary>
    /// For example, a SystemTablePrefix of "ECO" gives the table name ECO_ID.
    /// </summary>
    private string EffectiveIdTableName()
    {
      return IDTABLE_NAME.Replace("<Prefix>",SqlDatabaseConfig.SystemTablePrefix);
    }

    private string InternalColumnType(int columnNum)
    {
      return m_Int32Mapper.ColumnType(columnNum);
    }

    public void IdToParameters(ObjectId id, IDataParameter[] parameters)
    {
      object key;

      if (id != null)
        key = id.Key; 
      else if (UseInternalNullKey) //Internal convention to indicate null as value is not parameterizable
        key = INTERNALNULLKEY;
      else
        key = null;
      GetKeyMapper(0).ValueToParameter(key,parameters[0]);
    }

    /// <summary>
    /// The converted value is cast to int, so the key mapper must return a boxed Int32, and -1
    /// reads as no id. A timeStamp of int.MaxValue gives a DefaultId; any other value gives a
    /// TimestampedDefaultId.
    /// </summary>
    public ObjectId IdFromFields(IField[] keyFields, ArrayList keyMappers, int classId, int timeStamp)
    {
      IField Field = keyFields[0];

      if (Field.IsNull)
        return null;

      object Id = GetKeyMapper(0).ColumnToValue(Field.Value);
      int idVal = (int) Id;

      if (idVal == INTERNALNULLKEY)
        return null;

      if (timeStamp != int.MaxValue)
        return new TimestampedDefaultId(idVal, classId, timeStamp);
      else
        return new DefaultId(idVal, classId);
    }

    public int ColumnCount()
    {
      return 1;
    }

    /// <summary>
    /// Counts ids wanted for the next block; the count is used and reset by the next
    /// NewIdPreUpdate that fetches a block.
    /// </summary>
    public void ReserveId()
    {
      m_ReservedCount++;
    }

    /// <summary>
    /// A new block is fetched only when the current one is used up. For example, with the counter
    /// at 1 and five reserved ids, the UPDATE sets it to 6 and lastId is 6. m_NextId then becomes 1
    /// and m_LastReservedId becomes 5, so ids 1 to 5 are handed out before the next fetch.
    /// </summary>
    public ObjectId NewIdPreUpdate(IDatabase db, ObjectId oldId)
    {
      if (m_NextId > m_LastReservedId)
      {
        db.StartTransaction();
        IQuery query = db.GetQuery();
        IExecQuery exec = db.GetExecQuery();
        try
        {
          // The counter is raised by the whole reservation in one statement and then read back,
          // giving the value just past the new block.
          exec.AssignSqlText(String.Format("UPDATE {0} SET {1} = {2} + {3}",EffectiveIdTableName(), 
            IDCOLUMN_NAME, IDCOLUMN_NAME, m_ReservedCount));
          exec.ExecSql();
          query.AssignSqlText(String.Format("SELECT {0} FROM {1}", IDCOLUMN_NAME, EffectiveIdTableName()));
          query.Open();
          int lastId = query[0].AsInt32;
          query.Close();
          db.Commit();
          m_NextId = lastId - m_ReservedCount;
          m_LastReservedId = m_NextId + m_ReservedCount - 1;
          // The block holds every id reserved so far, so the reservation is used up here; ids
          // reserved while an earlier block still had room are in this one too.
          m_ReservedCount = 0;
        }
        catch (Exception ex)
        {
          // The transaction is rolled back and the error is wrapped in EcoCantGetNewObjectId, with
          // its type and message formatted in and the original kept as inner exception. The block
          // fields are left unchanged.
          db.RollBack();
          throw new EcoCantGetNewObjectId(String.Format(ResManager.GetString(this, "sCantGetID"), ex.GetType().ToString(), ex.Message), ex);
        }
        finally
        {
          db.ReleaseQuery(query);
          db.ReleaseExecQuery(exec);
        }
      }
      // The class id is taken from oldId, so oldId must not be null.
      ObjectId newId = new DefaultId(m_NextId, oldId.ClassId);
      m_NextId++;
      return newId;
    }

    public ObjectId NewIdFromAttributes(ObjectContents objContents, ArrayList memberIndexes, IdTranslationList translationList)
    {
      return null;
    }

    public ArrayList InitializePSDescriptions()
    {
      ArrayList descriptions = new ArrayList();
      TableDescription table = new TableDescription(EffectiveIdTableName());
      ColumnDescription column = new ColumnDescription(IDCOLUMN_NAME, InternalColumnType(0), false, "");
      table.Columns.Add(column);
      descriptions.Add(table);
      return descriptions;
    }

    public void InitializeDatabase(IDatabase db)
    {
      db.StartTransaction();
      IExecQuery exec = db.GetExecQuery();
      try
      {
        exec.AssignSqlText(String.Format("INSERT INTO {0} ({1}) VALUES (1)", EffectiveIdTableName(), IDCOLUMN_NAME));
        exec.ExecSql();
        db.Commit();
      }
      catch
      {
        db.RollBack();
        throw;
      }
      finally
      {
        db.ReleaseExecQuery(exec);
      }
    }

    public void InitializeDatabaseScript(StringCollection script)
    {
      // The insert ends with the configured statement terminator. A separator line follows only
      // when one is configured.
      script.Add(String.Format("INSERT INTO {0} ({1}) VALUES (1){2}", EffectiveIdTableName(), IDCOLUMN_NAME, SqlDatabaseConfig.SqlScriptTerminator));
      if (SqlDatabaseConfig.SqlScriptSeparator != "")
        script.Add(SqlDatabaseConfig.SqlScriptSeparator);
    }

    public IdAllocationMode GetIdAllocationMode()
    {
      return IdAllocationMode.PreUpdate;
    }

    public string ColumnType(ArrayList KeyMappers, int columnNum)
    {
      return InternalColumnType(columnNum);
    }

    public void Initialize(SqlDatabaseConfig config, Hashtable mapperDictionary, ArrayList keyMappers)
    {
      InternalInitialize(config, mapperDictionary, keyMappers);
      // The mapper is looked up in the mapperDictionary argument. If it is absent or of another
      // kind, m_Int32Mapper stays null.
      object mapper = mapperDictionary["System.Int32"];
      if ((mapper != null) && (mapper is ISingleColumnAttributemapping))
        m_Int32Mapper = (mapper as ISingleColumnAttributemapping);

    }

    public string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized, StringCollection idColumns)
    {
      return InternalIdListToWhereFragment(idList, parameterized, idColumns, m_Int32Mapper);
    }

    public string IdToWhereFragment(ObjectId id, IParameterized parameterized, StringCollection idColumns)
    {
      ObjectIdCollection idList = new ObjectIdCollection();
      idList.Add(id);
      return IdListToWhereFragment(idList, parameterized, idColumns);
    }
  }
}
