/*
 * Builds object ids from the object's own attribute values, stored in one key column or, for
 * composite keys, in several. With one key mapper ObjectId.Key is the bare value; with more it is
 * a ContentEqualArray whose item i belongs to key mapper i and key column i. IdToParameters and
 * IdFromFields move keys between ids and database parameters or fields. NewIdFromAttributes
 * assembles a key from member values. IdListToWhereFragment renders ids as SQL conditions, as
 * placeholders or as literal text.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Text;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.Globalization;
using Elrevia.Eco.Exceptions;
using Elrevia.Eco.Support;

namespace Elrevia.Eco.Persistence
{
  public class AttributeKeyMapper : GenericKeyMapper, IKeyMapper
  {
    /// <summary>
    /// parameters[i] receives the value for key mapper i, and a null id passes null for every
    /// parameter.
    /// </summary>
    public void IdToParameters(ObjectId id, IDataParameter[] parameters)
    {
      if (id == null) // null id, no objectcontents
      {
        for (int i = 0; i < KeyMappers.Count; i++)
          GetKeyMapper(i).ValueToParameter(null, parameters[i]);
      }
      else if (KeyMappers.Count == 1)
        GetKeyMapper(0).ValueToParameter(id.Key, parameters[0]);
      else 
      {
        ContentEqualArray keys = id.Key as ContentEqualArray;
        for (int i = 0; i < KeyMappers.Count; i++)
          GetKeyMapper(i).ValueToParameter(keys.GetItem(i), parameters[i]);
      }
    }

    private object GetFieldValue(int fieldno, IField[] keyFields)
    {
      IField Field = keyFields[fieldno] as IField;
      if (Field.IsNull)
        return null;
      return GetKeyMapper(fieldno).ColumnToValue(Field.Value);
    }

    /// <summary>
    /// A null in any key field yields no id at all: fields (5, null) return null rather than a
    /// half-filled composite key. A timeStamp of int.MaxValue means no timestamp and gives a
    /// DefaultId; any other value gives a TimestampedDefaultId.
    /// </summary>
    public ObjectId IdFromFields(IField[] keyFields, ArrayList keyMappers, int classId, int timeStamp)
    {
      object idValue;
      if (KeyMappers.Count == 1)
        idValue = GetFieldValue(0, keyFields);
      else 
      {
        ContentEqualArray keyArray = new ContentEqualArray(KeyMappers.Count);
        for (int i = 0; i < KeyMappers.Count; i++)
        {
          idValue = GetFieldValue(i, keyFields);
          if (idValue == null)
          {
            keyArray = null;
            break;
          }
          else keyArray.SetItem(i, idValue);
        }
        idValue = keyArray;
      }
      if (idValue == null)
        return null;
      if (timeStamp != int.MaxValue)
        return new TimestampedDefaultId(idValue,classId, timeStamp);
      else
        return new DefaultId(idValue, classId);
    }

    public int ColumnCount()
    {
      return KeyMappers.Count;
    }

    public void ReserveId()
    {
    }

    /// <summary>
    /// Returns null, because ids of this mapper are not allocated before update but are built by
    /// NewIdFromAttributes.
    /// </summary>
    public ObjectId NewIdPreUpdate(IDatabase db, ObjectId oldId)
    {
      return null;
    }

    /// <summary>
    /// A SingleAssociationEnd contributes the key of the referenced object's id after passing it
    /// through translationList.TranslateToNewId, and an unset association gives null. Other member
    /// values are used as they are.
    /// </summary>
    private object GetMemberValue(object member, IdTranslationList translationList)
    {
      if (member is SingleAssociationEnd)
      {
         SingleAssociationEnd sae = member as SingleAssociationEnd;
         if (sae.Id != null)
           return translationList.TranslateToNewId(sae.Id).Key;
         else  return null;
      }
      else   
      {
        return member;
      }
    }

    /// <summary>
    /// memberIndexes lists MemberIndexColumnIndex entries in key-column order, and only their
    /// MemberIndex is read. One entry gives a bare key and several give a ContentEqualArray. Unlike
    /// IdFromFields, null member values are kept in the array. The class id comes from the object's
    /// current id.
    /// </summary>
    public ObjectId NewIdFromAttributes(ObjectContents objContents, ArrayList memberIndexes, IdTranslationList translationList)
    {
      if (memberIndexes.Count == 1)
      {
        MemberIndexColumnIndex mci = memberIndexes[0] as MemberIndexColumnIndex;
        return new DefaultId(GetMemberValue(objContents.GetMember(mci.MemberIndex), translationList), objContents.ObjectId.ClassId);
      }
      else
      {
        ContentEqualArray keyArray = new ContentEqualArray(memberIndexes.Count);
        for (int i = 0; i < memberIndexes.Count; i++)
        {
          MemberIndexColumnIndex  mci = memberIndexes[i] as MemberIndexColumnIndex;
          keyArray.SetItem(i, GetMemberValue(objContents.GetMember(mci.MemberIndex), translationList));
        }
        return new DefaultId( keyArray, objContents.ObjectId.ClassId);
      }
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
      return IdAllocationMode.FromAttributes;
    }

    public string ColumnType(ArrayList KeyMappers, int columnNum)
    {
      return (KeyMappers[columnNum] as ISingleColumnAttributemapping).ColumnType(-1);
    }

    public void Initialize(SqlDatabaseConfig config, Hashtable mapperDictionary, ArrayList keyMappers)
    {
      InternalInitialize(config, mapperDictionary, keyMappers);
    }

    /// <summary>
    /// Renders a key value as literal SQL text. A DateTime uses the configured DateTimeFormat and
    /// other values use ToString, then the key mapper's DefaultDbValue turns that string into its
    /// database form.
    /// </summary>
    private string GetStringRep(object value, ISingleColumnAttributemapping keyMapper)
    {
      string valueString;
      if (value is DateTime)
        valueString = ((DateTime)value).ToString(SqlDatabaseConfig.DateTimeFormat);
      else
        valueString = value.ToString();
      return keyMapper.DefaultDbValue(valueString, SqlDatabaseConfig);
    }

    /// <summary>
    /// Returns a ":IDn" placeholder or literal text for one key column of one id. Numbering runs
    /// across the whole list as n = KeyMappers.Count * idIndex + fieldIndex + 1, so with two key
    /// columns the second column of the third id is 2*2+1+1, giving ":ID6". The named parameter is
    /// filled only when parameterized is given.
    /// </summary>
    private string GetParamStr(ObjectId id, int idIndex, int fieldIndex, bool useParams, IParameterized parameterized)
    {
      object value = id.Key;
      if (useParams)
      {
        string name = "ID"+((KeyMappers.Count*idIndex)+fieldIndex+1).ToString();
        if (parameterized != null)
        {
          System.Data.IDataParameter param = parameterized.ParamByName(name);
          if (KeyMappers.Count == 1)
            GetKeyMapper(0).ValueToParameter(value, param);
          else
          {
            ContentEqualArray keys = value as ContentEqualArray;
            GetKeyMapper(fieldIndex).ValueToParameter(keys.GetItem(fieldIndex), param);
          }
        }
        return ":"+name;
      }
      else
      {
        if (KeyMappers.Count == 1)
          return GetStringRep(value, GetKeyMapper(0));
        else
        {
          ContentEqualArray keys = value as ContentEqualArray;
          object keysItem = keys.GetItem(fieldIndex);
          return GetStringRep(keysItem, GetKeyMapper(fieldIndex));
        }
      }
    }

    public string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized, StringCollection idColumns)
    {
      // For example, 10 ids with 2 key columns need 20 parameters; above MaxParamsInIdList the
      // values are written as literals instead.
      bool useParams = idList.Count * KeyMappers.Count <= SqlDatabaseConfig.MaxParamsInIdList;

      if (KeyMappers.Count == 1)
      {
        string result = idColumns[0];

        if (idList.Count == 1)
        {
          result+=" = " + GetParamStr(idList.Any, 0, 0, useParams, parameterized);
        }
        else
        {
          StringCollection idListStrs = new StringCollection();

          int i=0;
          foreach (ObjectId id in idList)
          {
            idListStrs.Add(GetParamStr(id, i, 0, useParams, parameterized));
            i++;
          }
          // Several ids are joined with ", " and wrapped in " IN (" and ")".
          result += EcoSupport.SeparateStringCollection(idListStrs, ", ", " IN (", ")");
        }
        return result;
      }
      else
      {
        // Each id becomes a parenthesized AND of column equalities and the ids are ORed together,
        // as in ((A = :ID1 AND B = :ID2) OR (A = :ID3 AND B = :ID4)). idColumns must follow
        // key-mapper order.
        StringBuilder whereClause = new StringBuilder();

        int i = 0;
        whereClause.Append("(");

        foreach (object idObj in idList)
        {
          if (i > 0)
            whereClause.Append(" OR ");
          whereClause.Append("(");

          for (int j=0; j < this.KeyMappers.Count; j++)
          {
            if (j > 0)
              whereClause.Append(" AND ");
            whereClause.Append(idColumns[j]);
            whereClause.Append(" = ");
            whereClause.Append(GetParamStr(idObj as ObjectId, i, j, useParams, parameterized));
          }
          whereClause.Append(")");
          i++;
        }
        whereClause.Append(")");
        return whereClause.ToString();
      }
    }

    /// <summary>
    /// A one-item list gets the same numbering, so a single id's placeholders run from :ID1 to :IDk
    /// for k key columns.
    /// </summary>
    public string IdToWhereFragment(ObjectId id, IParameterized parameterized, StringCollection idColumns)
    {
      ObjectIdCollection idList = new ObjectIdCollection();
      idList.Add(id);
      return IdListToWhereFragment(idList, parameterized, idColumns);
    }
  }
}
