/*
 * Holds the SQL dialect and persistence settings for one database and produces drop statements and
 * quoted names from them. The constructor fills the defaults through
 * SetInitialValuesForBasicProperties, and AssignConfig copies every setting from another instance.
 * Most properties only wrap a field, with a few exceptions. An empty SQLforNotNull is stored as a
 * marker that EffectiveSQLForNotNull turns back into "". An empty SystemTablePrefix falls back to
 * "ECO". The two mapper collections are created on first read. Reserved words are kept as one
 * comma-joined string, and a lookup Hashtable is built from it on demand.
 */
using System;
using System.Data;
using System.Security.Permissions;
using System.ComponentModel;
using System.Collections;

namespace Elrevia.Eco.Persistence.Configuration
{
	/// <summary>
	/// Tools that convert instances through TypeDescriptor use the converter named here.
	/// </summary>
	[TypeConverter(typeof(Elrevia.Eco.Persistence.Configuration.SqlDatabaseConfigConverter))]
	public sealed class SqlDatabaseConfig
	{
		#region Private fields
		/// <summary>
		/// Reserved words as one comma-separated string, for example "ABSOLUTE,ACTION".
		/// ClearReservedWords replaces this builder rather than emptying it.
		/// </summary>
		System.Text.StringBuilder m_ReservedWords = new System.Text.StringBuilder();

		/// <summary>
		/// Stored in m_SQLforNotNull when SQLforNotNull is set to null or "". This lets a blank
		/// setting survive without the getter ever returning an empty string.
		/// </summary>
		private const string EmptyMarker = "[.[E.m.p.t.y].]";
		/// <summary>
		/// Placeholders that GetDropColumnQuery, GetDropIndexQuery and GetDropTableQuery replace
		/// with string.Replace, which matches case and spelling exactly. A custom template must
		/// contain them written just like this.
		/// </summary>
		private const string sTableNameToken = "<TableName>";
		private const string sColumnNameToken = "<ColumnName>";
		private const string sIndexNameToken = "<IndexName>";
		private bool m_UseSQL92Joins;
		private int m_FetchBlockSize;
		private int m_DefaultStringLength;
		private string m_DropColumnTemplate;
		private string m_DropIndexTemplate;
		private string m_DropTableTemplate;
		private string m_SQLforNotNull;
		private bool m_SupportsConstraintsInCreateTable;
		private int m_MaxParamsInIdList;
		private int m_MaxIndexNameLength;
		private int m_MaxDbIdentifierLength;
		private string m_DateTimeFormat;
		private DateTime m_DefaultDateTime = DateTime.MinValue;
		private bool m_AllowMetadataChangesInTransaction;
		private string m_SystemTablePrefix;
		private bool m_UseTimestamp;
		private bool m_UseClockLog;
		private string m_SqlScriptCommentStart;
		private string m_SqlScriptStartTransaction;
		private string m_SqlScriptTerminator;
		private string m_SqlScriptCommentStop;
		private string m_SqlScriptSeparator;
		private string m_SqlScriptRollBackTransaction;
		private string m_SqlScriptCommitTransaction;
		private string m_SqlQuoteChar;
		private bool m_QuoteSqlNames;
		private bool m_ForceUpperCase;
		private IdentifierCharacterMode m_IdentifierCharacterMode;
		private IsolationLevel m_UpdateIsolationLevel;
		private IsolationLevel m_FetchIsolationLevel;
		private PersistenceMapperDefinitionCollection m_PersistenceMappers;
		private KeyMapperDefinitionCollection m_KeyMappers;
		/// <summary>
		/// Cache built by ReservedWordsHash from m_ReservedWords. A null value means it is rebuilt
		/// on the next read, so code that changes the word list must set it to null.
		/// </summary>
		private Hashtable m_ReservedWordsHash;
		#endregion

		#region Public properties
		[LocalizableCategory("sCategorySQLTweaks")]
		[LocalizableDescription("sPropertyUseSQL92Joins")]
		public bool UseSQL92Joins
		{
			get
			{
				return m_UseSQL92Joins;
			}
			set
			{
				m_UseSQL92Joins = value;
			}
		}
		
		[LocalizableCategory("sCategoryPersistenceTuning")]
		[LocalizableDescription("sPropertyFetchBlockSize")]
		public int FetchBlockSize
		{
			get
			{
				return m_FetchBlockSize;
			}
			set
			{
				m_FetchBlockSize = value;
			}
		}
		
		[LocalizableCategory("sCategorySQLTweaks")]
		[LocalizableDescription("sPropertyDefaultStringLength")]
		public int DefaultStringLength
		{
			get
			{
				return m_DefaultStringLength;
			}
			set
			{
				m_DefaultStringLength = value;
			}
		}

		[LocalizableCategory("sCategoryPersistenceTuning")]
		[LocalizableDescription("sPropertyMaxParamsInIdList")]
		public int MaxParamsInIdList
		{
			get
			{
				return m_MaxParamsInIdList;
			}
			set
			{
				m_MaxParamsInIdList = value;
			}
		}

		[LocalizableCategory("sCategorySQLTweaks")]
		[LocalizableDescription("sPropertyDropColumnTemplate")]
		public string DropColumnTemplate
		{
			get
			{
				return m_DropColumnTemplate;
			}
			set
			{
				m_DropColumnTemplate = value;
			}
		}
		
		[LocalizableCategory("sCategorySQLTweaks")]
		[LocalizableDescription("sPropertyDropTableTemplate")]
		public string DropTableTemplate
		{
			get
			{
				return m_DropTableTemplate;
			}
			set
			{
				m_DropTableTemplate = value;
			}
		}
		
		[LocalizableCategory("sCategorySQLTweaks")]
		[LocalizableDescription("sPropertyDropIndexTemplate")]
		public string DropIndexTemplate
		{
			get
			{
				return m_DropIndexTemplate;
			}
			set
			{
				m_DropIndexTemplate = value;
			}
		}

		/// <summary>
		/// -1 is also the value SetInitialValuesForBasicProperties assigns. The DefaultValue
		/// attribute must stay equal to it, or designers will treat a different value as the
		/// default.
		/// </summary>
		[LocalizableCategory("sCategorySQLTweaks")]
		[DefaultValue((int)-1)]
		[LocalizableDescription("sPropertyMaxDbIdentifierLength")]
		public int MaxDbIdentifierLength
		{
			get
			{
				return m_MaxDbIdentifierLength;
			}
			set
			{
				m_MaxDbIdentifierLength = value;
			}
		}

		[LocalizableCategory("sCategorySQLTweaks")]
		[DefaultValue("")]
		[LocalizableDescription("sPropertyDateTimeFormat")]
		public string DateTimeFormat
		{
			get
			{
				return m_DateTimeFormat;
			}
			set
			{
				m_DateTimeFormat = value;
			}
		}

		[LocalizableCategory("sCategorySQLTweaks")]
		[LocalizableDescription("sPropertyDefaultDateTime")]
		public DateTime DefaultDateTime
		{
			get
			{
				return m_DefaultDateTime;
			}
			set
			{
				m_DefaultDateTime = value;
			}
		}

		/// <summary>
		/// The default of 18 is repeated in SetInitialValuesForBasicProperties and has to match
		/// this attribute.
		/// </summary>
		[LocalizableCategory("sCategorySQLTweaks")]
		[DefaultValue(18)]
		[LocalizableDescription("sPropertyMaxIndexNameLength")]
		public int MaxIndexNameLength
		{
			get
			{
				return m_MaxIndexNameLength;
			}
			set
			{
				m_MaxIndexNameLength = value;
			}
		}

		[LocalizableCategory("sCategorySQLTweaks")]
		[DefaultValue(false)]
		[LocalizableDescription("sQuoteSqlNames")]
		public bool QuoteSqlNames
		{
			get
			{
				return m_QuoteSqlNames;
			}
			set
			{
				m_QuoteSqlNames = value;
			}
		}

		/// <summary>
		/// The whole string is placed on both sides of the name by QuoteName, so a multi-character
		/// value is repeated as given.
		/// </summary>
		[LocalizableCategory("sCategorySQLTweaks")]
		[DefaultValue("\"")]
		[LocalizableDescription("sSqlQuoteChar")]
		public string SqlQuoteChar
		{
			get
			{
				return m_SqlQuoteChar;
			}
			set
			{
				m_SqlQuoteChar = value;
			}
		}
		
		[LocalizableCategory("sCategorySQLTweaks")]
		[LocalizableDescription("sPropertySQLForNotNull")]
		public string SQLforNotNull
		{
			get
			{
				return m_SQLforNotNull;
			}
			set
			{
				// Null and "" both become EmptyMarker. The constructor sets "NOT NULL", and
				// AssignConfig copies another instance's getter value, so this getter yields
				// either a clause or the marker. Read EffectiveSQLForNotNull when the actual SQL
				// text is needed.
				if (value == null || value.Length == 0)
					m_SQLforNotNull = EmptyMarker;
				else
					m_SQLforNotNull = value;
			}
		}

		[LocalizableCategory("sCategorySQLTweaks")]
		[LocalizableDescription("sPropertySupportsConstraintsInCreateTable")]
		public bool SupportsConstraintsInCreateTable
		{
			get
			{
				return m_SupportsConstraintsInCreateTable;
			}
			set
			{
				m_SupportsConstraintsInCreateTable = value;
			}
		}

		[LocalizableCategory("sCategorySQLTweaks")]
		[DefaultValue(true)]
		[LocalizableDescription("sPropertyAllowMetadataChangesInTransaction")]
		public bool AllowMetadataChangesInTransaction
		{
			get
			{
				return m_AllowMetadataChangesInTransaction;
			}
			set
			{
				m_AllowMetadataChangesInTransaction = value;
			}
		}


		[LocalizableCategory("sCategoryPersistenceTuning")]
		[LocalizableDescription("sPropertySystemTablePrefix")]
		public string SystemTablePrefix
		{
			get
			{
				return m_SystemTablePrefix;
			}
			set
			{
				// A null or empty prefix resets the value to "ECO", the same as the initial value,
				// so the prefix can never be empty.
				if (value == null || value.Length == 0)
					m_SystemTablePrefix = "ECO";
				else
					m_SystemTablePrefix = value;
			}
		}

		[LocalizableCategory("sCategoryPersistence")]
		[LocalizableDescription("sPropertyPersistenceMappers")]
		[Editor("CollectionEditor", "ITypeEditor")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PersistenceMapperDefinitionCollection PersistenceMappers
		{
			get
			{
				// Created on first access and never replaced. With
				// DesignerSerializationVisibility.Content, designers fill this instance's items
				// instead of assigning a new collection, which has no setter anyway.
				if (m_PersistenceMappers == null)
					m_PersistenceMappers = new PersistenceMapperDefinitionCollection();
				return m_PersistenceMappers;
			}
		}

		[LocalizableCategory("sCategoryPersistence")]
		[LocalizableDescription("sPropertyIdMappers")]
		[Editor("CollectionEditor", "ITypeEditor")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public KeyMapperDefinitionCollection KeyMappers
		{
			get
			{
				// Created lazily like PersistenceMappers. IdMappers returns this same instance.
				if (m_KeyMappers == null)
					m_KeyMappers = new KeyMapperDefinitionCollection();
				return m_KeyMappers;
			}
		}

		[Obsolete("The property has been renamed 'KeyMappers'.")]
		[Browsable(false)]
		public KeyMapperDefinitionCollection IdMappers
		{
			get
			{
				return KeyMappers;
			}
		}

		[LocalizableCategory("sCategoryPersistence")]
		[DefaultValue(false)]
		[LocalizableDescription("sPropertyUseTimestamp")]
		public bool UseTimestamp
		{
			get
			{
				return m_UseTimestamp;
			}
			set
			{
				m_UseTimestamp = value;
			}
		}

		[LocalizableCategory("sCategoryPersistence")]
		[DefaultValue(false)]
		[LocalizableDescription("sPropertyUseClockLog")]
		public bool UseClockLog
		{
			get
			{
				return m_UseClockLog;
			}

			set
			{
				m_UseClockLog = value;
			}
		}

		[LocalizableCategory("sCategoryPersistence")]
		[LocalizableDescription("sSqlScriptCommentStart")]
		public string SqlScriptCommentStart
		{
			get
			{
				return m_SqlScriptCommentStart;
			}
			set
			{
				m_SqlScriptCommentStart = value;
			}
		}

		[LocalizableCategory("sCategoryPersistence")]
		[LocalizableDescription("sSqlScriptStartTransaction")]
		public string SqlScriptStartTransaction
		{
			get
			{
				return m_SqlScriptStartTransaction;
			}
			set
			{
				m_SqlScriptStartTransaction = value;
			}
		}

		[LocalizableCategory("sCategoryPersistence")]
		[LocalizableDescription("sSqlScriptTerminator")]
		public string SqlScriptTerminator
		{
			get
			{
				return m_SqlScriptTerminator;
			}
			set
			{
				m_SqlScriptTerminator = value;
			}
		}

		[LocalizableCategory("sCategoryPersistence")]
		[LocalizableDescription("sSqlScriptCommentStop")]
		public string SqlScriptCommentStop
		{
			get
			{
				return m_SqlScriptCommentStop;
			}
			set
			{
				m_SqlScriptCommentStop = value;
			}
		}

		[LocalizableCategory("sCategoryPersistence")]
		[LocalizableDescription("sSqlScriptSeparator")]
		public string SqlScriptSeparator
		{
			get
			{
				return m_SqlScriptSeparator;
			}
			set
			{
				m_SqlScriptSeparator = value;
			}
		}

		[LocalizableCategory("sCategoryPersistence")]
		[LocalizableDescription("sSqlScriptRollBackTransaction")]
		public string SqlScriptRollBackTransaction
		{
			get
			{
				return m_SqlScriptRollBackTransaction;
			}
			set
			{
				m_SqlScriptRollBackTransaction = value;
			}
		}

		[LocalizableCategory("sCategoryPersistence")]
		[LocalizableDescription("sSqlScriptCommitTransaction")]
		public string SqlScriptCommitTransaction
		{
			get
			{
				return m_SqlScriptCommitTransaction;
			}
			set
			{
				m_SqlScriptCommitTransaction = value;
			}
		}

		/// <summary>
		/// ReadCommitted is also assigned in SetInitialValuesForBasicProperties. Keep the attribute
		/// and that assignment in step.
		/// </summary>
		[LocalizableCategory("sCategoryPersistence")]
		[DefaultValue(IsolationLevel.ReadCommitted)]
		[LocalizableDescription("sUpdateIsolationLevel")]
		public IsolationLevel UpdateIsolationLevel
		{
			get
			{
				return m_UpdateIsolationLevel;
			}
			set
			{
				m_UpdateIsolationLevel = value;
			}
		}

		[LocalizableCategory("sCategoryPersistence")]
		[DefaultValue(IsolationLevel.Unspecified)]
		[LocalizableDescription("sFetchIsolationLevel")]
		public IsolationLevel FetchIsolationLevel
		{
			get
			{
				return m_FetchIsolationLevel;
			}
			set
			{
				m_FetchIsolationLevel = value;
			}
		}

		[LocalizableCategory("sCategoryPersistence")]
		[DefaultValue(false)]
		[LocalizableDescription("sForceUpperCase")]
		public bool ForceUpperCase
		{
			get
			{
				return m_ForceUpperCase;
			}
			set
			{
				m_ForceUpperCase = value;
			}
		}

		[LocalizableCategory("sCategoryPersistence")]
		[DefaultValue(IdentifierCharacterMode.StrictAscii)]
		[LocalizableDescription("sIdentifierCharacterMode")]
		public IdentifierCharacterMode IdentifierCharacterMode
		{
			get
			{
				return m_IdentifierCharacterMode;
			}
			set
			{
				m_IdentifierCharacterMode = value;
			}
		}

		[LocalizableCategory("sCategoryPersistence")]
		[LocalizableDescription("sReservedWords")]
		public string ReservedWords
		{
			get
			{
				// Returns the text as stored. Words added through AddReservedWord are trimmed and
				// upper-case, but text given to the setter is kept exactly as written.
				return m_ReservedWords.ToString();
			}
			set
			{
				// Drops the cache before the list changes so the next ReservedWordsHash read
				// rebuilds it from the new text.
				m_ReservedWordsHash = null;
				ClearReservedWords();
				// The value is appended verbatim, without trimming or upper-casing;
				// ReservedWordsHash normalizes each word when it builds. A null value appends
				// nothing and leaves an empty list.
				m_ReservedWords.Append(value);
			}
		}

		public void AddReservedWord(string word)
		{
			// Any addition invalidates the cached hash.
			m_ReservedWordsHash = null;
			// A comma goes only between words. Starting from an empty list, adding "SELECT" and
			// then " from " gives "SELECT,FROM". A null word throws at Trim.
			if (m_ReservedWords.Length != 0)
				m_ReservedWords.Append(",");
			m_ReservedWords.Append(word.Trim().ToUpper());			
		}
		
		/// <summary>
		/// Does not reset m_ReservedWordsHash. Both callers in this class clear the cache
		/// themselves, the ReservedWords setter before this call and AddReservedWord after it.
		/// </summary>
		public void ClearReservedWords ()
		{
			m_ReservedWords = new System.Text.StringBuilder();
		}

		[Browsable(false)]
		public Hashtable ReservedWordsHash
		{
			get
			{
				if (m_ReservedWordsHash == null)
				{
					// Splitting an empty list gives one empty entry, so the table then holds the
					// key "". Spaces around commas are removed by the Trim below.
					string[] reservedWordArray = ReservedWords.Split(new char[1]{','});
					m_ReservedWordsHash = new Hashtable(reservedWordArray.Length);
					foreach (string word in reservedWordArray)
					{
						// ToUpper uses the current culture. Keys are the upper-case forms, so
						// lookups should use upper-case names too.
						string name = word.Trim().ToUpper();
						// Assigning through the indexer overwrites, so a repeated word such as
						// "ALL,all" leaves one entry. Key and value are the same string.
						m_ReservedWordsHash[name] = name;
					}
				}
				return m_ReservedWordsHash;
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Quotes when the name contains a space character or QuoteSqlNames is on; other whitespace
		/// does not count. With the default quote char, "Order Lines" becomes "\"Order Lines\"" and
		/// "ORDERS" is returned unchanged. The name is wrapped as is, and a null name throws at
		/// IndexOf.
		/// </summary>
		public string QuoteName ( string unquotedName )
		{
			if (unquotedName.IndexOf(' ') != -1 || this.QuoteSqlNames)
				return this.SqlQuoteChar + unquotedName + this.SqlQuoteChar;
			return unquotedName;
		}

		public SqlDatabaseConfig()
		{
			SetInitialValuesForBasicProperties();
		}

		/// <summary>
		/// Resets the basic settings and the reserved word list. It does not touch UseSQL92Joins,
		/// UseTimestamp, UseClockLog or the mapper collections, so calling it on a used instance
		/// keeps those values.
		/// </summary>
		public void SetInitialValuesForBasicProperties()
		{
			m_DefaultStringLength = 255;
			m_MaxParamsInIdList = 20;
			m_MaxIndexNameLength = 18;
			m_MaxDbIdentifierLength = -1;
			m_SystemTablePrefix = "ECO";
			m_AllowMetadataChangesInTransaction = true;
			// Builds the default templates from the token constants so GetDrop*Query can find the
			// placeholders. For example, the column template becomes "ALTER TABLE <TableName> DROP
			// <ColumnName>".
			m_DropColumnTemplate = "ALTER TABLE " + sTableNameToken + " DROP " + sColumnNameToken;
			m_DropTableTemplate = "DROP TABLE " + sTableNameToken;
			m_DropIndexTemplate = "DROP INDEX " + sIndexNameToken;
			m_SQLforNotNull = "NOT NULL";
			m_SupportsConstraintsInCreateTable = true;
			m_FetchBlockSize = 250;
			m_SqlScriptCommentStart = "/* ";
			m_SqlScriptStartTransaction = "START TRANSACTION";
			m_SqlScriptTerminator = ";";
			m_SqlScriptCommentStop = " */";
			m_SqlScriptSeparator = "---";
			m_SqlScriptRollBackTransaction = "ROLLBACK";
			m_SqlScriptCommitTransaction = "COMMIT";
			m_UpdateIsolationLevel = IsolationLevel.ReadCommitted;
			m_FetchIsolationLevel = IsolationLevel.Unspecified;
			m_ForceUpperCase = false;
			m_IdentifierCharacterMode = IdentifierCharacterMode.StrictAscii;
			m_DateTimeFormat = "";
			m_QuoteSqlNames = false;
			m_SqlQuoteChar = "\"";
			m_DefaultDateTime = DateTime.MinValue;
			// Clearing first makes the word list start empty, so repeated calls do not append a
			// second copy. Each AddReservedWord below upper-cases its word, joins it with a comma
			// and drops the hash cache.
			ClearReservedWords();
			AddReservedWord("ABSOLUTE");
			AddReservedWord("ACTION");
			AddReservedWord("ACTIVE");
			AddReservedWord("ADD");
			AddReservedWord("AFTER");
			AddReservedWord("ALL");
			AddReservedWord("ALLOCATE");
			AddReservedWord("ALTER");
			AddReservedWord("AND");
			AddReservedWord("ANY");
			AddReservedWord("ARE");
			AddReservedWord("AS");
			AddReservedWord("ASC");
			AddReservedWord("ASCENDING");
			AddReservedWord("ASSERTION");
			AddReservedWord("AT");
			AddReservedWord("AUTHORIZATION");
			AddReservedWord("AUTO");
			AddReservedWord("AUTOINC");
			AddReservedWord("AVG");
			AddReservedWord("BASE_NAME");
			AddReservedWord("BEFORE");
			AddReservedWord("BEGIN");
			AddReservedWord("BETWEEN");
			AddReservedWord("BIT");
			AddReservedWord("BIT_LENGTH");
			AddReservedWord("BLOB");
			AddReservedWord("BOOLEAN");
			AddReservedWord("BOTH");
			AddReservedWord("BY");
			AddReservedWord("BYTES");
			AddReservedWord("CACHE");
			AddReservedWord("CASCADE");
			AddReservedWord("CASCADED");
			AddReservedWord("CASE");
			AddReservedWord("CAST");
			AddReservedWord("CATALOG");
			AddReservedWord("CHAR");
			AddReservedWord("CHARACTER");
			AddReservedWord("CHARACTER_LENGTH");
			AddReservedWord("CHAR_LENGTH");
			AddReservedWord("CHECK");
			AddReservedWord("CHECK_POINT_LENGTH");
			AddReservedWord("CLOSE");
			AddReservedWord("COALESCE");
			AddReservedWord("COLLATE");
			AddReservedWord("COLLATION");
			AddReservedWord("COLUMN");
			AddReservedWord("COMMIT");
			AddReservedWord("COMMITTED");
			AddReservedWord("COMPUTED");
			AddReservedWord("CONDITIONAL");
			AddReservedWord("CONNECT");
			AddReservedWord("CONNECTION");
			AddReservedWord("CONSTRAINT");
			AddReservedWord("CONSTRAINTS");
			AddReservedWord("CONTAINING");
			AddReservedWord("CONTINUE");
			AddReservedWord("CONVERT");
			AddReservedWord("CORRESPONDING");
			AddReservedWord("COUNT");
			AddReservedWord("CREATE");
			AddReservedWord("CROSS");
			AddReservedWord("CSTRING");
			AddReservedWord("CURRENT");
			AddReservedWord("CURRENT_DATE");
			AddReservedWord("CURRENT_TIME");
			AddReservedWord("CURRENT_TIMESTAMP");
			AddReservedWord("CURRENT_USER");
			AddReservedWord("CURSOR");
			AddReservedWord("DATABASE");
			AddReservedWord("DATE");
			AddReservedWord("DAY");
			AddReservedWord("DB_KEY");
			AddReservedWord("DEALLOCATE");
			AddReservedWord("DEBUG");
			AddReservedWord("DEC");
			AddReservedWord("DECIMAL");
			AddReservedWord("DECLARE");
			AddReservedWord("DEFAULT");
			AddReservedWord("DEFERRABLE");
			AddReservedWord("DEFERRED");
			AddReservedWord("DELETE");
			AddReservedWord("DESC");
			AddReservedWord("DESCENDING");
			AddReservedWord("DESCRIBE");
			AddReservedWord("DESCRIPTOR");
			AddReservedWord("DIAGNOSTICS");
			AddReservedWord("DISCONNECT");
			AddReservedWord("DISTINCT");
			AddReservedWord("DO");
			AddReservedWord("DOMAIN");
			AddReservedWord("DOUBLE");
			AddReservedWord("DROP");
			AddReservedWord("ELSE");
			AddReservedWord("END");
			AddReservedWord("END-EXEC");
			AddReservedWord("ENTRY_POINT");
			AddReservedWord("ESCAPE");
			AddReservedWord("EXCEPT");
			AddReservedWord("EXCEPTION");
			AddReservedWord("EXEC");
			AddReservedWord("EXECUTE");
			AddReservedWord("EXISTS");
			AddReservedWord("EXIT");
			AddReservedWord("EXTERNAL");
			AddReservedWord("EXTRACT");
			AddReservedWord("FALSE");
			AddReservedWord("FETCH");
			AddReservedWord("FILE");
			AddReservedWord("FILTER");
			AddReservedWord("FLOAT");
			AddReservedWord("FOR");
			AddReservedWord("FOREIGN");
			AddReservedWord("FOUND");
			AddReservedWord("FROM");
			AddReservedWord("FULL");
			AddReservedWord("FUNCTION");
			AddReservedWord("GDSCODE");
			AddReservedWord("GENERATOR");
			AddReservedWord("GEN_ID");
			AddReservedWord("GET");
			AddReservedWord("GLOBAL");
			AddReservedWord("GO");
			AddReservedWord("GOTO");
			AddReservedWord("GRANT");
			AddReservedWord("GROUP");
			AddReservedWord("GROUP_COMMIT_WAIT_TIME");
			AddReservedWord("HAVING");
			AddReservedWord("HOUR");
			AddReservedWord("IDENTITY");
			AddReservedWord("IF");
			AddReservedWord("IMMEDIATE");
			AddReservedWord("IN");
			AddReservedWord("INACTIVE");
			AddReservedWord("INDEX");
			AddReservedWord("INDICATOR");
			AddReservedWord("INITIALLY");
			AddReservedWord("INNER");
			AddReservedWord("INPUT");
			AddReservedWord("INPUT_TYPE");
			AddReservedWord("INSENSITIVE");
			AddReservedWord("INSERT");
			AddReservedWord("INT");
			AddReservedWord("INTEGER");
			AddReservedWord("INTERSECT");
			AddReservedWord("INTERVAL");
			AddReservedWord("INTO");
			AddReservedWord("IS");
			AddReservedWord("ISOLATION");
			AddReservedWord("JOIN");
			AddReservedWord("KEY");
			AddReservedWord("LANGUAGE");
			AddReservedWord("LAST");
			AddReservedWord("LEADING");
			AddReservedWord("LEFT");
			AddReservedWord("LENGTH");
			AddReservedWord("LEVEL");
			AddReservedWord("LIKE");
			AddReservedWord("LOCAL");
			AddReservedWord("LOGFILE");
			AddReservedWord("LOG_BUFFER_SIZE");
			AddReservedWord("LONG");
			AddReservedWord("LOWER");
			AddReservedWord("MANUAL");
			AddReservedWord("MATCH");
			AddReservedWord("MAX");
			AddReservedWord("MAXIMUM_SEGMENT");
			AddReservedWord("MERGE");
			AddReservedWord("MESSAGE");
			AddReservedWord("MIN");
			AddReservedWord("MINUTE");
			AddReservedWord("MODULE");
			AddReservedWord("MODULE_NAME");
			AddReservedWord("MONEY");
			AddReservedWord("MONTH");
			AddReservedWord("NAMES");
			AddReservedWord("NATIONAL");
			AddReservedWord("NATURAL");
			AddReservedWord("NCHAR");
			AddReservedWord("NEXT");
			AddReservedWord("NO");
			AddReservedWord("NOT");
			AddReservedWord("NULL");
			AddReservedWord("NULLIF");
			AddReservedWord("NUMERIC");
			AddReservedWord("NUM_LOG_BUFFERS");
			AddReservedWord("OCTET_LENGTH");
			AddReservedWord("OF");
			AddReservedWord("ON");
			AddReservedWord("ONLY");
			AddReservedWord("OPEN");
			AddReservedWord("OPTION");
			AddReservedWord("OR");
			AddReservedWord("ORDER");
			AddReservedWord("OUTER");
			AddReservedWord("OUTPUT");
			AddReservedWord("OUTPUT_TYPE");
			AddReservedWord("OVERFLOW");
			AddReservedWord("OVERLAPS");
			AddReservedWord("PAD");
			AddReservedWord("PAGE");
			AddReservedWord("PAGES");
			AddReservedWord("PAGE_SIZE");
			AddReservedWord("PARAMETER");
			AddReservedWord("PARTIAL");
			AddReservedWord("PASSWORD");
			AddReservedWord("PLAN");
			AddReservedWord("POSITION");
			AddReservedWord("POST_EVENT");
			AddReservedWord("PRECISION");
			AddReservedWord("PREPARE");
			AddReservedWord("PRESERVE");
			AddReservedWord("PRIMARY");
			AddReservedWord("PRIOR");
			AddReservedWord("PRIVILEGES");
			AddReservedWord("PROCEDURE");
			AddReservedWord("PROTECTED");
			AddReservedWord("PUBLIC");
			AddReservedWord("RAW_PARTITIONS");
			AddReservedWord("RD");
			AddReservedWord("READ");
			AddReservedWord("REAL");
			AddReservedWord("RECORD_VERSION");
			AddReservedWord("REFERENCES");
			AddReservedWord("RELATIVE");
			AddReservedWord("RESERV");
			AddReservedWord("RESERVING");
			AddReservedWord("RESTRICT");
			AddReservedWord("RETAIN");
			AddReservedWord("RETURNING_VALUES");
			AddReservedWord("RETURNS");
			AddReservedWord("REVOKE");
			AddReservedWord("RIGHT");
			AddReservedWord("ROLE");
			AddReservedWord("ROLLBACK");
			AddReservedWord("ROWS");
			AddReservedWord("SCHEMA");
			AddReservedWord("SCROLL");
			AddReservedWord("SECOND");
			AddReservedWord("SECTION");
			AddReservedWord("SEGMENT");
			AddReservedWord("SELECT");
			AddReservedWord("SESSION");
			AddReservedWord("SESSION_USER");
			AddReservedWord("SET");
			AddReservedWord("SHADOW");
			AddReservedWord("SHARED");
			AddReservedWord("SINGULAR");
			AddReservedWord("SIZE");
			AddReservedWord("SMALLINT");
			AddReservedWord("SNAPSHOT");
			AddReservedWord("SOME");
			AddReservedWord("SORT");
			AddReservedWord("SPACE");
			AddReservedWord("SQL");
			AddReservedWord("SQLCODE");
			AddReservedWord("SQLERROR");
			AddReservedWord("SQLSTATE");
			AddReservedWord("SQLWARNING");
			AddReservedWord("STABILITY");
			AddReservedWord("STARTING");
			AddReservedWord("STARTS");
			AddReservedWord("STATISTICS");
			AddReservedWord("SUBSTRING");
			AddReservedWord("SUB_TYPE");
			AddReservedWord("SUM");
			AddReservedWord("SUSPEND");
			AddReservedWord("SYSTEM_USER");
			AddReservedWord("TABLE");
			AddReservedWord("TEMPORARY");
			AddReservedWord("THEN");
			AddReservedWord("TIME");
			AddReservedWord("TIMESTAMP");
			AddReservedWord("TIMEZONE_HOUR");
			AddReservedWord("TIMEZONE_MINUTE");
			AddReservedWord("TO");
			AddReservedWord("TRAILING");
			AddReservedWord("TRANSACTION");
			AddReservedWord("TRANSLATE");
			AddReservedWord("TRANSLATION");
			AddReservedWord("TRIGGER");
			AddReservedWord("TRIM");
			AddReservedWord("TRUE");
			AddReservedWord("UNCOMMITTED");
			AddReservedWord("UNION");
			AddReservedWord("UNIQUE");
			AddReservedWord("UNKNOWN");
			AddReservedWord("UPDATE");
			AddReservedWord("UPPER");
			AddReservedWord("USAGE");
			AddReservedWord("USER");
			AddReservedWord("USING");
			AddReservedWord("VALUE");
			AddReservedWord("VALUES");
			AddReservedWord("VARCHAR");
			AddReservedWord("VARIABLE");
			AddReservedWord("VARYING");
			AddReservedWord("VIEW");
			AddReservedWord("WAIT");
			AddReservedWord("WHEN");
			AddReservedWord("WHENEVER");
			AddReservedWord("WHERE");
			AddReservedWord("WHILE");
			AddReservedWord("WITH");
			AddReservedWord("WORK");
			AddReservedWord("WRITE");
			AddReservedWord("YEAR");
			AddReservedWord("YES");
			AddReservedWord("ZONE");			
		}

		/// <summary>
		/// Reads every value through the source's getters; a null source throws on the first line.
		/// SQLforNotNull is written to the field directly, so a source marker is copied as the
		/// marker and not converted to "".
		/// </summary>
		public void AssignConfig(SqlDatabaseConfig source)
		{
			m_UseSQL92Joins = source.UseSQL92Joins;
			m_FetchBlockSize = source.FetchBlockSize;
			m_DefaultStringLength = source.DefaultStringLength;
			m_DropColumnTemplate = source.DropColumnTemplate;
			m_DropIndexTemplate = source.DropIndexTemplate;
			m_DropTableTemplate = source.DropTableTemplate;
			m_SQLforNotNull = source.SQLforNotNull;
			m_SupportsConstraintsInCreateTable = source.SupportsConstraintsInCreateTable;
			m_MaxParamsInIdList = source.MaxParamsInIdList;
			m_MaxIndexNameLength = source.MaxIndexNameLength;
			m_MaxDbIdentifierLength = source.MaxDbIdentifierLength;
			m_AllowMetadataChangesInTransaction = source.AllowMetadataChangesInTransaction;
			m_SystemTablePrefix = source.SystemTablePrefix;
			m_UseTimestamp = source.UseTimestamp;
			m_UseClockLog = source.UseClockLog;
			m_QuoteSqlNames = source.QuoteSqlNames;
			m_SqlQuoteChar = source.SqlQuoteChar;
			m_SqlScriptCommentStart = source.SqlScriptCommentStart;
			m_SqlScriptTerminator = source.SqlScriptTerminator;
			m_SqlScriptCommentStop = source.SqlScriptCommentStop;
			m_SqlScriptSeparator = source.SqlScriptSeparator;
			m_SqlScriptStartTransaction = source.SqlScriptStartTransaction;
			m_SqlScriptCommitTransaction = source.SqlScriptCommitTransaction;
			m_SqlScriptRollBackTransaction = source.SqlScriptRollBackTransaction;
			m_UpdateIsolationLevel = source.UpdateIsolationLevel;
			m_FetchIsolationLevel = source.FetchIsolationLevel;
			m_ForceUpperCase = source.ForceUpperCase;
			m_IdentifierCharacterMode = source.IdentifierCharacterMode;
			m_DateTimeFormat = source.DateTimeFormat;
			m_DefaultDateTime = source.DefaultDateTime;
			// The mapper definitions are copied into this instance's own collections through
			// Assign, which keeps the collection objects. The getters create those collections
			// first if needed.
			PersistenceMappers.Assign(source.PersistenceMappers);
			KeyMappers.Assign(source.KeyMappers);
			// Goes through the ReservedWords setter so the cached hash is reset and rebuilt from
			// the copied text.
			ReservedWords = source.ReservedWords;
		}

		/// <summary>
		/// Fills the column template. With the default template, ("PERSON", "AGE") gives "ALTER
		/// TABLE PERSON DROP AGE". The names go in verbatim, and QuoteName is not applied here.
		/// </summary>
		public string GetDropColumnQuery(string tableName, string columnName)
		{
			string result = DropColumnTemplate;
			// The table token is replaced first. If a table name itself contained "<ColumnName>",
			// the next Replace would change that text as well.
			result = result.Replace(sTableNameToken, tableName);
			result = result.Replace(sColumnNameToken, columnName);
			return result;
		}

		/// <summary>
		/// The default template "DROP INDEX &lt;IndexName&gt;" has no table token, so tableName
		/// only matters for custom templates that include &lt;TableName&gt;. With the default,
		/// ("T", "IX_A") gives "DROP INDEX IX_A".
		/// </summary>
		public string GetDropIndexQuery(string tableName, string indexName)
		{
			string result = DropIndexTemplate;
			result = result.Replace(sTableNameToken, tableName);
			result = result.Replace(sIndexNameToken, indexName);
			return result;
		}

		/// <summary>
		/// With the default template, "PERSON" gives "DROP TABLE PERSON".
		/// </summary>
		public string GetDropTableQuery(string tableName)
		{
			string result = DropTableTemplate;
			result = result.Replace(sTableNameToken, tableName);
			return result;
		}

		/// <summary>
		/// Adds or updates a definition by name. If FindByName returns null, a definition with this
		/// name is created and added; either way its Mapper is set to the given type.
		/// </summary>
		public void SetPMapper(string name, Type mapper)
		{
			PersistenceMapperDefinition def = PersistenceMappers.FindByName(name);
			if (def == null)
			{
				def = new PersistenceMapperDefinition();
				def.Name = name;
				PersistenceMappers.Add(def);
			}
			def.Mapper = mapper;
		}

		/// <summary>
		/// Same add-or-update step as SetPMapper, applied to KeyMappers.
		/// </summary>
		public void SetKeyMapper(string name, Type mapper)
		{
			KeyMapperDefinition def = KeyMappers.FindByName(name);
			if (def == null)
			{
				def = new KeyMapperDefinition();
				def.Name = name;
				KeyMappers.Add(def);
			}
			def.Mapper = mapper;
		}
		#endregion

		#region Public read-only properties
		[Browsable(false)]
		public bool ConfigValid
		{
			get
			{
				// Checks only that at least one persistence mapper exists; key mappers and other
				// settings are not considered. Reading the property creates the collection if it
				// is missing.
				return PersistenceMappers.Count > 0;
			}
		}

		[Browsable(false)]
		public string EffectiveSQLForNotNull
		{
			get
			{
				// Turns the EmptyMarker back into "", so a blank setting yields empty SQL text
				// while SQLforNotNull itself keeps the marker.
				if (SQLforNotNull == EmptyMarker)
					return "";
				else
					return SQLforNotNull;
			}
		}

		#endregion
	}
}
