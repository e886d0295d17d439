/*
 * Maps single-column integer keys whose values come from an auto-generating column.
 * GetIdAllocationMode reports PostUpdate, and the pre-update and attribute-based allocation
 * methods return null. Initialize finds two attribute mappers under names the concrete subclass
 * supplies. The plain integer mapper gives the key column type and renders where fragments. The
 * auto-generating one gives the auto column type and prepares columns in InitializeAutoIncField.
 * AutoIncKeyMapper uses "AutoInc" with "System.Int32", and AutoInc16KeyMapper uses "AutoInc16"
 * with "System.Int16".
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
	public abstract class AbstractAutoIncKeyMapper : GenericKeyMapper, IKeyMapper, IAutoIncIdMapper
	{
    private ISingleColumnAttributemapping m_IntMapper;
    private IAutoIncAttributemapping m_AutoIncMapper;

    protected abstract string AutoIncAttributeMapperName { get; }
    protected abstract string IntAttributeMapperName { get; }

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
      IField field = keyFields[0];
      if (!field.IsNull)
      {
        object Id = GetKeyMapper(0).ColumnToValue(field.Value);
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
      return m_IntMapper.ColumnType(-1);
    }

    public string ColumnTypeForAutoInc()
    {
      return m_AutoIncMapper.ColumnType(-1);
    }

    /// <summary>
    /// MapperDictionary is read right after InternalInitialize. Only the auto-generating mapper is
    /// required, and an exception is thrown without it. A missing integer mapper leaves m_IntMapper
    /// null, and ColumnType and IdListToWhereFragment use that field.
    /// </summary>
    public void Initialize(SqlDatabaseConfig config, Hashtable mapperDictionary, ArrayList keyMappers)
    {
      InternalInitialize(config, mapperDictionary, keyMappers);
      object mapper = MapperDictionary[IntAttributeMapperName];
      if ((mapper != null) && (mapper is ISingleColumnAttributemapping))
        m_IntMapper = (mapper as ISingleColumnAttributemapping);

      mapper = MapperDictionary[AutoIncAttributeMapperName];
      if ((mapper != null) && (mapper is IAutoIncAttributemapping))
        m_AutoIncMapper = (mapper as IAutoIncAttributemapping);

      if (m_AutoIncMapper == null)
        throw new Exception(ResManager.GetString(this, "sUnableToFindImplementor"));
    }

    public string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized, StringCollection idColumns)
    {
      return InternalIdListToWhereFragment(idList, parameterized, idColumns, m_IntMapper);
    }

    /// <summary>
    /// The single id is wrapped in a list so it shares the list rendering.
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

  public class AutoIncKeyMapper : AbstractAutoIncKeyMapper, IKeyMapper, IAutoIncIdMapper
  {
    protected override string AutoIncAttributeMapperName
    {
      get { return "AutoInc"; }
    }

    protected override string IntAttributeMapperName
    {
      get { return "System.Int32"; }
    }
  }

  /// <summary>
  /// Same scheme with 16-bit integer columns.
  /// </summary>
  public class AutoInc16KeyMapper : AbstractAutoIncKeyMapper, IKeyMapper, IAutoIncIdMapper
  {
    protected override string AutoIncAttributeMapperName
    {
      get { return "AutoInc16"; }
    }

    protected override string IntAttributeMapperName
    {
      get { return "System.Int16"; }
    }
  }
}
