/*
 * Maps single-column GUID keys whose values come from an auto-generating column.
 * GetIdAllocationMode therefore reports PostUpdate, and the pre-update and attribute-based
 * allocation methods return null. Initialize looks up two attribute mappers by names the concrete
 * subclass supplies. The plain mapper gives the key column type and renders where fragments. The
 * auto-generating one gives the auto column type and prepares columns through
 * InitializeAutoIncField. AutoGuidKeyMapper supplies "AutoGuid" and "System.Guid".
 */
using System;
using System.Collections;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.Exceptions;
using Elrevia.Eco.Globalization;
using System.Data;
using System.Collections.Specialized;

namespace Elrevia.Eco.Persistence
{
  public abstract class AbstractAutoGuidKeyMapper : GenericKeyMapper, IKeyMapper, IAutoIncIdMapper
  {
    private ISingleColumnAttributemapping m_GuidMapper;
    private IAutoIncAttributemapping m_AutoIncMapper;

    protected abstract string AutoGuidAttributeMapperName { get; }
    protected abstract string GuidAttributeMapperName { get; }

    /// <summary>
    /// A null id still passes null into the single parameter.
    /// </summary>
    public void IdToParameters(ObjectId id, IDataParameter[] parameters)
    {
      object key;
      if (id != null)
        key = id.Key;
      else
        key = null;
      GetKeyMapper(0).ValueToParameter(key, parameters[0]);
    }

    /// <summary>
    /// Database nulls, and values the key mapper converts to null, give no id. Any timeStamp other
    /// than int.MaxValue throws an EcoException, so these ids never carry a timestamp.
    /// </summary>
    public ObjectId IdFromFields(IField[] keyFields, ArrayList keyMappers, int classId, int timeStamp)
    {
      IField Field = keyFields[0];
      if (!Field.IsNull)
      {
        object Id = GetKeyMapper(0).ColumnToValue(Field.Value);
        if (Id == null)
          return null;
        if (timeStamp != int.MaxValue)
          throw new EcoException(ResManager.GetString(this, "sAutoIncNotSupportingVersionedDBs"));
        return new DefaultId(Id, classId);
      }
      return null;
    }

    public int ColumnCount()
    {
      return 1;
    }

    public void ReserveId()
    {
    }

    public ObjectId NewIdPreUpdate(IDatabase db, ObjectId oldId)
    {
      return null;
    }

    public ObjectId NewIdFromAttributes(ObjectContents objContents, ArrayList memberIndexes, IdTranslationList translationList)
    {
      return null;
    }

    public ArrayList InitializePSDescriptions()
    {
      return null;
    }

    public void InitializeDatabase(IDatabase db)
    {
    }

    public void InitializeDatabaseScript(StringCollection script)
    {
    }

    public IdAllocationMode GetIdAllocationMode()
    {
      return IdAllocationMode.PostUpdate;
    }

    public string ColumnType(ArrayList KeyMappers, int columnNum)
    {
      return m_GuidMapper.ColumnType(-1);
    }

    public string ColumnTypeForAutoInc()
    {
      return m_AutoIncMapper.ColumnType(-1);
    }

    /// <summary>
    /// MapperDictionary is read right after InternalInitialize. Only the auto-generating mapper is
    /// required. If the plain one is missing or of another kind, m_GuidMapper stays null, and
    /// ColumnType and IdListToWhereFragment depend on it.
    /// </summary>
    public void Initialize(SqlDatabaseConfig config, Hashtable mapperDictionary, ArrayList keyMappers)
    {
      InternalInitialize(config, mapperDictionary, keyMappers);
      object mapper = MapperDictionary[GuidAttributeMapperName];
      if ((mapper != null) && (mapper is ISingleColumnAttributemapping))
        m_GuidMapper = (mapper as ISingleColumnAttributemapping);

      mapper = MapperDictionary[AutoGuidAttributeMapperName];
      if ((mapper != null) && (mapper is IAutoIncAttributemapping))
        m_AutoIncMapper = (mapper as IAutoIncAttributemapping);

      if (m_AutoIncMapper == null)
        throw new Exception(ResManager.GetString(this, "sUnableToFindImplementor"));
    }

    public string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized, StringCollection idColumns)
    {
      return InternalIdListToWhereFragment(idList, parameterized, idColumns, m_GuidMapper);
    }

    /// <summary>
    /// The single id is wrapped in a list so it goes through the same rendering as lists.
    /// </summary>
    public string IdToWhereFragment(ObjectId id, IParameterized parameterized, StringCollection idColumns)
    {
      ObjectIdCollection idList = new ObjectIdCollection();
      idList.Add(id);
      return IdListToWhereFragment(idList, parameterized, idColumns);
    }

    /// <summary>
    /// Hands the table and column to the auto-generating mapper, which makes that column produce
    /// key values itself.
    /// </summary>
    public void InitializeAutoIncField(string tableName, string columnName, IDatabase database)
    {
      m_AutoIncMapper.MakeColumnAutoInc(tableName, columnName, database);
    }
  }

  public class AutoGuidKeyMapper : AbstractAutoGuidKeyMapper, IKeyMapper, IAutoIncIdMapper
  {
    protected override string AutoGuidAttributeMapperName
    {
      get { return "AutoGuid"; }
    }

    protected override string GuidAttributeMapperName
    {
      get { return "System.Guid"; }
    }
  }

}
