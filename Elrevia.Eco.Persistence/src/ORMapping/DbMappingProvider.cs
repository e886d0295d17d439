/*
 * Stores the OR mapping definition as one XML document in a single binary column of a table in the
 * database itself. Initialize reads that column from the table and parses it into Mapping, while
 * SaveMappingInfo creates the table when needed, registers it in the <Prefix>_TABLES system table
 * when that table exists, and then replaces its content with freshly generated XML. Table names
 * come from Common.GenerateDbIdentifier using the config stored by Initialize, so Initialize must
 * run before EffectiveMappingTableName, SaveMappingInfo or SystemTableNames are used.
 */
namespace Elrevia.Eco.Persistence.ORMapping
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Collections.Specialized;
	using System.IO;
	using System.Xml;

	using Elrevia.Eco.Persistence;
	using Elrevia.Eco.Persistence.Connection;
	using Elrevia.Eco.Persistence.Configuration;

	using Elrevia.Eco.UmlRt;
	using Elrevia.Data.Common;
	using System.Data;

	[ToolboxBitmap(typeof(DbMappingProvider), "Elrevia.Eco.Persistence.ORMapping.DbMappingProvider.bmp")]
	[ToolboxItem(true)]
	public sealed class DbMappingProvider : Component, IORMappingProvider
	{
		private ORMappingDefinition mapping;
		private SqlDatabaseConfig dbConfig;

        [
        LocalizableCategory("sCategoryPersistence"),
        LocalizableDescription("TableName")
        ]
        private string mappingTableName = "<Prefix>_ORMAPPING";

        [LocalizableDescription("ColumnName")]
        private string columnName = "ECO_ORMAPPING";

        public string MappingTableName
        {
            get { return mappingTableName; }
            set { mappingTableName = value; }
        }

        [
        Browsable(false)]
        public string EffectiveMappingTableName
        {
            // Passes an empty name, so only <Prefix> matters in the default pattern: with prefix
            // "ECO" the result is "ECO_ORMAPPING", then characters are mapped, a reserved word
            // gets nothing appended, the name may be shortened with a hash suffix, and it may be
            // upper-cased.
            get {
                return Common.GenerateDbIdentifier(
                    MappingTableName,
                    "",
                    DbConfig,
                    "");
            }
        }

        [ObsoleteAttribute("Use the property MappingTableName instead")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string TableName
        {
            get { return mappingTableName; }
            set { mappingTableName = value; }
        }

        public string ColumnName
        {
            get { return columnName; }
            set { columnName = value; }
        }

		private string SystemTablesTableName
		{
			get { return Common.GenerateDbIdentifier("<Prefix>_TABLES", "", DbConfig, ""); }
		}

		[Browsable(false)]
		public ORMappingDefinition Mapping
		{
			get
			{
				return mapping;
			}
		}

		private ISingleColumnAttributemapping FindAttributeMapper(SqlDatabaseConfig config, string TypeName)
		{
			// Mappers are looked up by .NET type name and a new instance is created on every call.
			Elrevia.Eco.Persistence.Configuration.PersistenceMapperDefinition mapperDef = config.PersistenceMappers.FindByName(TypeName);

			if (mapperDef == null)
				throw new Exception(Elrevia.Eco.Globalization.ResManager.GetString(this, "sAttributeMapperNotDefinedForType", TypeName));
			Type t = mapperDef.Mapper;
			if (t == null)
				throw new Exception(Elrevia.Eco.Globalization.ResManager.GetString(this, "sAttributeMapperNotDefinedForType", TypeName));

			return System.Activator.CreateInstance(t) as ISingleColumnAttributemapping;
		}

		private SqlDatabaseConfig DbConfig
		{
			get { return dbConfig; }
		}

		public void Initialize(IEcoTypeSystem typeSystem, IDatabase db, SqlDatabaseConfig config)
		{
			// Stored even when db is null, because every later table name is derived from this
			// config, not from the config passed to SaveMappingInfo.
			dbConfig = config;
			if (db != null)
			{
				if (!db.Connected)
					throw new ArgumentException(Elrevia.Eco.Globalization.ResManager.GetString(this, "sConnectionNotOpen"));

				ISingleColumnAttributemapping mappingMapper = FindAttributeMapper(config, "System.Byte[]");
				ISingleColumnAttributemapping tablenameMapper = FindAttributeMapper(config, "System.String");

				IQuery query = db.GetQuery();
				try
				{
					// The column name is used as given, while the table name goes through
					// identifier translation.
					query.AssignSqlText(String.Format("SELECT {0} FROM {1}", ColumnName, EffectiveMappingTableName));
					query.Open();

					// Only the first row is read; if the table is empty, mapping keeps whatever
					// value it had before.
					if (!query.Eof)
					{
						byte[] bmapping = (byte[])mappingMapper.ColumnToValue(query[0].Value);

						MemoryStream s = new MemoryStream();
						s.Write(bmapping, 0, bmapping.Length);
						// Rewinds the stream so the XML reader starts at the first byte written.
						s.Position = 0;

						XmlTextReader reader = new XmlTextReader(s);
						// With no resolver, references to external resources in the stored XML are
						// not fetched.
						reader.XmlResolver = null;
						XmlDocument dom = new XmlDocument();
						dom.Load(reader);
						
						ORMappingXmlReader omReader = new ORMappingXmlReader();
						mapping = omReader.ReadMappingXml(dom);
					}
					query.Close();
				}
				finally
				{
					db.ReleaseQuery(query);
				}
			}
		}

		public void PostCreateDb(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping)
		{
		}

		public void SaveMappingInfo(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping)
		{
			if (!db.Connected)
				throw new ArgumentException(Elrevia.Eco.Globalization.ResManager.GetString(this, "sConnectionNotOpen"));

			ISingleColumnAttributemapping mappingMapper = FindAttributeMapper(sqlDatabaseConfig, "System.Byte[]");
			ISingleColumnAttributemapping tablenameMapper = FindAttributeMapper(sqlDatabaseConfig, "System.String");

			IExecQuery q = null;
			// AllTableNames keeps the names equal to the pattern ignoring case, as a database may
			// report them in another case than they were created in.
			StringCollection existingTables = db.AllTableNames(EffectiveMappingTableName, false);
			// The mapping table is created unless exactly one matching table exists.
			if (existingTables.Count != 1)
			{
				// The CREATE TABLE only runs inside a transaction when the config allows metadata
				// changes in one; otherwise commit and rollback are skipped too.
				if (sqlDatabaseConfig.AllowMetadataChangesInTransaction)
					db.StartTransaction();
				try
				{
					q = db.GetExecQuery();
					q.AssignSqlText(String.Format("CREATE TABLE {0} ({1} {2} NOT NULL)",
						EffectiveMappingTableName,
						ColumnName,
						mappingMapper.ColumnType(-1)));
					q.ExecSql();

                    if (sqlDatabaseConfig.AllowMetadataChangesInTransaction)
					    db.Commit();
				}
				catch
				{
                    if (sqlDatabaseConfig.AllowMetadataChangesInTransaction)
					    db.RollBack();
					throw;
				}
				finally
				{
					db.ReleaseExecQuery(q);
				}

				// Registration in the system tables table happens only right after the mapping
				// table was created, and only when that system table is present.
				if (db.AllTableNames(SystemTablesTableName, false).Count == 1)
				{
					db.StartTransaction();
					try
					{
						q = db.GetExecQuery();
						q.AssignSqlText(
							String.Format("INSERT INTO {0} ({1}) VALUES (:tablename)",
							SystemTablesTableName,
							"TABLENAME"));
						IDataParameter paramTableName = q.ParamByName("tablename");
						// The effective table name is written through the string mapper into the
						// :tablename parameter.
						tablenameMapper.ValueToParameter(EffectiveMappingTableName, paramTableName);
						q.ExecSql();
						db.Commit();
					}
					catch
					{
						db.RollBack();
						throw;
					}
					finally
					{
						db.ReleaseExecQuery(q);
					}
				}
			}

			// Now we save the mapping
			ORMappingXmlGenerator mappingGenerator = new ORMappingXmlGenerator();
			XmlDocument dom = mappingGenerator.GenerateMappingXml(newMapping);
			MemoryStream s = new MemoryStream();
			// The mapping XML is saved to memory and copied into a byte array so the binary mapper
			// can bind it as one value.
			dom.Save(s);
			byte[] bmapping = new byte[s.Length];
			// Rewinds the stream after saving, otherwise Read would start at the end and copy
			// nothing.
			s.Position = 0;
			s.Read(bmapping, 0, bmapping.Length);

			// DELETE and INSERT share one transaction, so the table ends with a single row and a
			// failure rolls back to the previous mapping.
			db.StartTransaction();
			try
			{
				q = db.GetExecQuery();
				q.AssignSqlText( String.Format("DELETE FROM {0}", EffectiveMappingTableName));
				q.ExecSql();

				q.AssignSqlText(
					String.Format("INSERT INTO {0} ({1}) VALUES (:mapping)",
						EffectiveMappingTableName,
						ColumnName));
				IDataParameter paramMapping = q.ParamByName("mapping");
				mappingMapper.ValueToParameter(bmapping, paramMapping);
				q.ExecSql();
				db.Commit();
			}
			catch
			{
				db.RollBack();
				throw;
			}
			finally
			{
				db.ReleaseExecQuery(q);
			}
		}

		public void PostEvolveDb(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping)
		{
		}

		public StringCollection SystemTableNames()
		{
			StringCollection ret = new StringCollection();
			// The mapping table is the only table reported as a system table.
			ret.Add(EffectiveMappingTableName);
			return ret;
		}
	}
}
