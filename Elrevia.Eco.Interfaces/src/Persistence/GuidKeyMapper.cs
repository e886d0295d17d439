/*
 * Maps object ids whose key is a single Guid column. Initialize must be called first. It stores
 * the shared configuration through the base class and picks the attribute mapping registered under
 * "System.Guid", which ColumnType and the where-fragment methods then use. A new id gets its Guid
 * before update, and a key that is already a Guid is kept. On read, an id is rebuilt from one key
 * field.
 */
using System;
using Elrevia.Eco.DataRepresentation;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.Support;

namespace Elrevia.Eco.Persistence
{
    public class GuidKeyMapper : GenericKeyMapper, IKeyMapper
    {
        private ISingleColumnAttributemapping m_GuidMapper;

        /// <summary>
        /// Relies on Initialize having found a "System.Guid" mapping. ColumnType ignores its list
        /// argument and delegates here, so the column type comes from that mapping alone.
        /// </summary>
        private string InternalColumnType(int columnNum) 
        {
            return m_GuidMapper.ColumnType(columnNum);
        }

        #region IKeyMapper Members

        /// <summary>
        /// Writes the key into the first parameter only, which matches ColumnCount of 1. A null id
        /// writes a null value through the first key mapper.
        /// </summary>
        public void IdToParameters(ObjectId id, IDataParameter[] parameters)
        {
            object paramval;
            if (id != null)
                paramval = id.Key;
            else
                paramval = null;
            
            (KeyMappers[0] as ISingleColumnAttributemapping).ValueToParameter(paramval, parameters[0]);
        }

        /// <summary>
        /// A null first field yields a null id. A timeStamp of int.MaxValue means no timestamp and
        /// gives a DefaultId; any other value gives a TimestampedDefaultId. The value is converted
        /// by the first entry of this instance's KeyMappers.
        /// </summary>
        public ObjectId IdFromFields(IField[] keyFields, ArrayList keyMappers, int classId, int timeStamp)
        {
            IField field = keyFields[0];
            if (field.IsNull)
                return null;

            object value = (KeyMappers[0] as ISingleColumnAttributemapping).ColumnToValue(field.Value);
            if (timeStamp != int.MaxValue)
                return new TimestampedDefaultId(value, classId, timeStamp);
            return new DefaultId(value, classId);
        }

        public int ColumnCount()
        {
            return 1;
        }

        public void ReserveId()
        {
        }

        /// <summary>
        /// If the key already holds a Guid, the same id is returned. Otherwise a fresh random Guid
        /// is paired with the old class id; an id with an integer key, for example, comes back as a
        /// new DefaultId.
        /// </summary>
        public ObjectId NewIdPreUpdate(IDatabase db, ObjectId oldId)
        {
            if (oldId.Key is Guid)
                return oldId;
            Guid newValue = Guid.NewGuid();
            return new DefaultId(newValue, oldId.ClassId);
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
            // No implementation needed because "create table" is handled
            // by eco's main database-handling routines
        }

        /// <summary>
        /// Reports PreUpdate allocation, consistent with this class creating the Guid in
        /// NewIdPreUpdate. NewIdFromAttributes returns null and ReserveId does nothing.
        /// </summary>
        public IdAllocationMode GetIdAllocationMode()
        {
            return IdAllocationMode.PreUpdate;
        }

        public string ColumnType(ArrayList KeyMappers, int columnNum)
        {
            return InternalColumnType(columnNum);
        }


        #endregion

        #region IKeyMapper Members


        public void Initialize(Elrevia.Eco.Persistence.Configuration.SqlDatabaseConfig config, System.Collections.Hashtable mapperDictionary, System.Collections.ArrayList keyMappers)
        {
            InternalInitialize(config, mapperDictionary, keyMappers);
            // The Guid mapping stays unset if the dictionary has no "System.Guid" entry or that
            // entry is not a single-column attribute mapping.
            object mapper = MapperDictionary["System.Guid"];
            if (mapper != null && mapper is ISingleColumnAttributemapping)
            {
                m_GuidMapper = mapper as ISingleColumnAttributemapping;
            }
        }

        #endregion

        #region IKeyMapper Members


        public string IdListToWhereFragment(Elrevia.Eco.DataRepresentation.ObjectIdCollection idList, Elrevia.Eco.Persistence.Connection.IParameterized parameterized, System.Collections.Specialized.StringCollection idColumns)
        {
            return InternalIdListToWhereFragment(idList, parameterized, idColumns, m_GuidMapper);
        }

        public string IdToWhereFragment(Elrevia.Eco.DataRepresentation.ObjectId id, Elrevia.Eco.Persistence.Connection.IParameterized parameterized, System.Collections.Specialized.StringCollection idColumns)
        {
            // Wrapping the id in a one-item list makes the fragment take the single-id form, such
            // as "column = :ID0".
            ObjectIdCollection idList = new ObjectIdCollection();
            idList.Add(id);
            return IdListToWhereFragment(idList, parameterized, idColumns);
        }

        #endregion
    }
}
