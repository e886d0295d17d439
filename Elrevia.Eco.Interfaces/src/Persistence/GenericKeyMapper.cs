/*
 * Base class for key mappers. It holds the database configuration, the mapper dictionary and the
 * key mapper list, all set by InternalInitialize. It also builds SQL where-fragments that select
 * rows by object id. InternalInitialize must run before anything else, because the properties and
 * the fragment builder read the fields it sets. A fragment either uses named parameters, filled
 * through the given attribute mapping, or writes each key's text inline, depending on how many ids
 * the list holds.
 */
using System;
using Elrevia.Eco.DataRepresentation;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.Support;
using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.Exceptions;

namespace Elrevia.Eco.Persistence
{
    public class GenericKeyMapper
    {
        private SqlDatabaseConfig m_SqlDatabaseConfig;
        private Hashtable m_MapperDictionary;
        private ArrayList m_KeyMappers;

        /// <summary>
        /// Returns the text for one id in a fragment. With parameters it returns ":ID" plus the
        /// index, so index 2 gives ":ID2". When a parameter set is supplied, it also writes the
        /// id's key into the parameter of that name through the mapper; with no parameter set it
        /// returns only the placeholder. Without parameters it returns the key's ToString text.
        /// </summary>
        private string GetParamStr(ObjectId id, int index, bool useParams, IParameterized parameterized, ISingleColumnAttributemapping mapper)
        {
            string paramStr;

            if (useParams)
            {
                string paramName = "ID" + index.ToString();
                paramStr = ":" + paramName;
                if (parameterized != null)
                {
                    IDataParameter param = parameterized.ParamByName(paramName);
                    object keyvalue = id.Key;
                    mapper.ValueToParameter(keyvalue, param);
                }
            }
            else
            {
                paramStr = id.Key.ToString();
            }

            return paramStr;
        }

        /// <summary>
        /// Generates a string that can be used in a SQL where-fragment to identify a number of objectids.
        /// </summary>
        /// <param name="idList">The list of ids must not be null or empty</param>
        /// <param name="parameterized"></param>
        /// <param name="idColumns"></param>
        /// <param name="mapper"></param>
        /// <returns></returns>
        protected string InternalIdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized, StringCollection idColumns, ISingleColumnAttributemapping mapper)
        {
            // Parameters are used only when the list has at most MaxParamsInIdList ids; longer
            // lists write the key values inline. Only the first id column takes part.
            bool useParams = idList.Count <= SqlDatabaseConfig.MaxParamsInIdList;
            string columnName = idColumns[0];
            // A single id gives "column = :ID0". Two or more ids are numbered from 1 and handed to
            // SeparateStringCollection with ", " as separator and " IN (" and ")" as the
            // surrounding text, so two ids with parameters use :ID1 and :ID2.
            if (idList.Count == 1)
            {
                columnName += " = " + GetParamStr(idList.Any, 0, useParams, parameterized, mapper);
            }
            else
            {
                StringCollection idStrings = new StringCollection();
                int index = 1;
                foreach (ObjectId id in idList)
                {
                    idStrings.Add(GetParamStr(id, index, useParams, parameterized, mapper));
                    index++;
                }
                columnName += EcoSupport.SeparateStringCollection(idStrings, ", ", " IN (", ")");
            }
            return columnName;
        }

        protected void InternalInitialize(SqlDatabaseConfig sqlDatabaseConfig, Hashtable mapperDictionary, ArrayList keyMappers)
        {
             m_SqlDatabaseConfig = sqlDatabaseConfig;
             m_MapperDictionary = mapperDictionary;
             m_KeyMappers = keyMappers;
        }



        /// <summary>
        /// The database configuration for this keymapper.
        /// </summary>
        public SqlDatabaseConfig SqlDatabaseConfig
        {
            get { return m_SqlDatabaseConfig; }
        }

        /// <summary>
        /// The mapperdictionary for this keymapper.
        /// </summary>
        public Hashtable MapperDictionary
        {
            get { return m_MapperDictionary; }
        }

        /// <summary>
        /// The list of attributemappers for this keymapper.
        /// </summary>
        public ArrayList KeyMappers
        {
            get { return m_KeyMappers; }
        }

        /// <summary>
        /// The as cast returns null when the entry at index is not a single-column attribute
        /// mapping.
        /// </summary>
        public ISingleColumnAttributemapping  GetKeyMapper(int index)
        {
            return KeyMappers[index] as ISingleColumnAttributemapping;
        }
    }
}
