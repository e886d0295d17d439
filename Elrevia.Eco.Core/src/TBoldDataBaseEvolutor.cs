/*
 * Plans and runs the changes that turn a database laid out by an old object-relational mapping
 * into one laid out by a new mapping. The constructor takes both mappings from their providers and
 * resolves them. CalculateScript then gathers each mapping's table and column names into hash
 * tables and fills two statement scripts in a fixed order: type clashes, then new tables, columns
 * and instances, then data moves, then deletions and drops. The Generate methods return those
 * scripts, the new mapping, warnings and collected errors as text, and ExecuteScript runs the
 * pre-script before the main script and then saves the new mapping. Counterpart classes and
 * features are matched by name, falling back to former names from the FormerNamesHandler.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.Persistence.ORMapping;
using Sys = Elrevia.Delphi.Units.System;

namespace Elrevia.Eco.Internal
{
    [TUnitName("Elrevia.Eco.Internal.BoldDbEvolutor")]
	public partial class TBoldDataBaseEvolutor : DefaultImpl.IDBEvolutor
	{
		/// <summary>
		/// Supplies the statement terminator, separator and system table prefix used when scripts
		/// are generated and executed.
		/// </summary>
		internal SqlDatabaseConfig sqlDatabaseConfig;
		internal TBoldSystemPersistenceMapper persistenceMapper;
		internal IDatabase database;
		/// <summary>
		/// Receives only the column drops made by RebuildAttributeColumns; it is generated and
		/// executed ahead of evolutionScript, so those drops precede every main-script statement.
		/// </summary>
		internal TBoldDataBaseEvolutorScript preEvolutionScript;
		internal TBoldDataBaseEvolutorScript evolutionScript;
		internal ORMappingDefinition oldMappingDefinition;
		internal ORMappingDefinition newMappingDefinition;
		internal IORMappingProvider oldMappingProvider;
		internal IORMappingProvider newMappingProvider;
		/// <summary>
		/// The four maps are filled by InitializeTableData during CalculateScript: table maps are
		/// keyed by table name and column maps by "Table.Column", each value equal to its key.
		/// </summary>
		internal Hashtable oldTableMap;
		internal Hashtable newColumnMap;
		internal Hashtable oldColumnMap;
		internal Hashtable newTableMap;
		/// <summary>
		/// Holds planning errors, which AddNewColumns adds for a not-null column that has no
		/// default value.
		/// </summary>
		internal StringCollection errorMessages;
		internal StringCollection warningMessages;
		/// <summary>
		/// Supplies earlier class and member names so that renamed classes and features can still
		/// be paired across the two mappings.
		/// </summary>
		internal FormerNamesHandler formerNamesHandler;
		/// <summary>
		/// Must run before GenerateDbScript or ExecuteScript, since those only read the scripts
		/// filled here. Both mappings' name maps are built first because every later step compares
		/// them. Tables, columns and instances are added, and data is moved, before anything old is
		/// deleted or dropped, so each move still finds its source rows and columns. The script is
		/// optimized last, once every statement is in it.
		/// </summary>
		public void CalculateScript()  
		{
			if (!database.Connected)
			{
				throw new ArgumentException(Sys.LoadResString(typeof(DBEvolutorConst), "Elrevia.Eco.Internal.DBEvolutorConst:sConnectionNotOpen"));
			}
			BoldPSDescriptionsSQL.SqlMetaLog(Sys.LoadResString(typeof(DBEvolutorConst), "Elrevia.Eco.Internal.DBEvolutorConst:sLogHeader"));
			InitializeTableData(NewTables, NewColumns, NewMapping);
			InitializeTableData(OldTables, OldColumns, OldMapping);
			BoldPSDescriptionsSQL.SqlMetaLog(Sys.LoadResString(typeof(DBEvolutorConst), "Elrevia.Eco.Internal.DBEvolutorConst:sDetectingTypeClash"));
			DetectTypeClashes();
			BoldPSDescriptionsSQL.SqlMetaLog(Sys.LoadResString(typeof(DBEvolutorConst), "Elrevia.Eco.Internal.DBEvolutorConst:sAddingTables"));
			AddNewTables();
			BoldPSDescriptionsSQL.SqlMetaLog(Sys.LoadResString(typeof(DBEvolutorConst), "Elrevia.Eco.Internal.DBEvolutorConst:sAddingColumns"));
			AddNewColumns();
			BoldPSDescriptionsSQL.SqlMetaLog(Sys.LoadResString(typeof(DBEvolutorConst), "Elrevia.Eco.Internal.DBEvolutorConst:sAddingInstances"));
			AddNewInstances();
			BoldPSDescriptionsSQL.SqlMetaLog(Sys.LoadResString(typeof(DBEvolutorConst), "Elrevia.Eco.Internal.DBEvolutorConst:sMovingData"));
			MoveData();
			BoldPSDescriptionsSQL.SqlMetaLog(Sys.LoadResString(typeof(DBEvolutorConst), "Elrevia.Eco.Internal.DBEvolutorConst:sDeletingOldInstances"));
			DeleteOldInstances();
			BoldPSDescriptionsSQL.SqlMetaLog(Sys.LoadResString(typeof(DBEvolutorConst), "Elrevia.Eco.Internal.DBEvolutorConst:sDroppingOldColumns"));
			DropOldColumns();
			BoldPSDescriptionsSQL.SqlMetaLog(Sys.LoadResString(typeof(DBEvolutorConst), "Elrevia.Eco.Internal.DBEvolutorConst:sDroppingOldTables"));
			DropOldTables();
			BoldPSDescriptionsSQL.SqlMetaLog(Sys.LoadResString(typeof(DBEvolutorConst), "Elrevia.Eco.Internal.DBEvolutorConst:sOptimizingScript"));
			Script.OptimizeScript();
		}
		/// <summary>
		/// Returns the pre-script's lines followed by the main script's, generated with the SQL
		/// configuration, in the same order that ExecuteScript runs them.
		/// </summary>
		public string[] GenerateDbScript()  
		{
			string[] getGenerateDbScript;
			int outl;
			StringCollection vararr;
			vararr = new StringCollection();
			PreScript.GenerateScript(vararr, SqlConfig);
			Script.GenerateScript(vararr, SqlConfig);
			outl = vararr.Count;
			getGenerateDbScript = new string[outl];
			vararr.CopyTo(getGenerateDbScript, 0);
			return getGenerateDbScript;
		}
		/// <summary>
		/// Returns a one-element array holding the new mapping serialized as XML.
		/// </summary>
		public string[] GenerateMappingScript()  
		{
			string[] getGenerateMappingScript;
			int outl;
			StringCollection vararr;
			vararr = new StringCollection();
			ORMappingXmlGenerator MappingGenerator = new ORMappingXmlGenerator();
			vararr.Add(MappingGenerator.GenerateMappingXmlString(NewMapping));
			outl = vararr.Count;
			getGenerateMappingScript = new string[outl];
			vararr.CopyTo(getGenerateMappingScript, 0);
			return getGenerateMappingScript;
		}
		/// <summary>
		/// Collects two kinds of warning. First, ForEachMappedFeaturePair with WarnMapperChange
		/// reports each attribute whose mapper changed. Then each old feature with no counterpart
		/// in the new mapping is reported as losing its data.
		/// </summary>
		public string[] GenerateWarnings()  
		{
			StructuralFeatureDefinition OldMm;
			ClassDefinition SrcCls;
			ClassDefinition DestCls;
			StructuralFeatureDefinition NewMm;
			string[] getGenerateWarnings;
			string tmpStr;
			string tmpStr2;
			StringCollection vararr;
			vararr = new StringCollection();
			// The collection is passed as user info because WarnMapperChange casts that argument
			// to StringCollection and adds to it.
			ForEachMappedFeaturePair(new TBoldMemberMappingPairAction(WarnMapperChange), true, vararr);
			foreach (Object SrcCls_ in OldMapping.Classes)
			{
				SrcCls = SrcCls_ as ClassDefinition;
				// Matching here runs from the old mapping to the new, the reverse of the direction
				// ForEachMappedFeaturePair uses.
				DestCls = FindCounterpartClass(SrcCls, OldMapping, NewMapping);
				foreach (Object OldMm_ in SrcCls.AllFeatures)
				{
					OldMm = OldMm_ as StructuralFeatureDefinition;
					if (DestCls != null)
					{
						NewMm = FindCounterpartFeature(SrcCls, DestCls, OldMm, OldMapping, NewMapping);
					}
					else
					{
						NewMm = null;
					}
					// The data-loss text gets a suffix stating that the class no longer exists, or
					// giving its new name if it was renamed. When the class kept its name and only
					// the feature vanished, the suffix is empty.
					if (NewMm == null)
					{
						tmpStr = BoldUtils.Format(Sys.LoadResString(typeof(DBEvolutorConst), "Elrevia.Eco.Internal.DBEvolutorConst:sColumnDataLoss"), new Object[] {OldMm.Alias.Table, OldMm.ColumnsAsString, SrcCls.Name, OldMm.Name});
						if (DestCls == null)
						{
							tmpStr2 = Sys.LoadResString(typeof(DBEvolutorConst), "Elrevia.Eco.Internal.DBEvolutorConst:sClassNoLongerExists");
						}
						else if (CompareStrings(DestCls.Name, SrcCls.Name) != 0)
						{
							tmpStr2 = BoldUtils.Format(Sys.LoadResString(typeof(DBEvolutorConst), "Elrevia.Eco.Internal.DBEvolutorConst:sClassIsRenamed"), new Object[] {DestCls.Name});
						}
						else
						{
							tmpStr2 = "";
						}
						vararr.Add(BoldUtils.Format("%s%s", new Object[] {tmpStr, tmpStr2}));
					}
				}
			}
			int outl;
			outl = vararr.Count;
			getGenerateWarnings = new string[outl];
			vararr.CopyTo(getGenerateWarnings, 0);
			return getGenerateWarnings;
		}
		/// <summary>
		/// Copies the collected errors; these are added during CalculateScript, so before it runs
		/// the array is empty.
		/// </summary>
		public string[] GenerateErrors()  
		{
			string[] getGenerateErrors;
			int outl;
			outl = Errors.Count;
			getGenerateErrors = new string[outl];
			Errors.CopyTo(getGenerateErrors, 0);
			return getGenerateErrors;
		}
		/// <summary>
		/// Joins the internal logs of the pre-script and the main script, in that order.
		/// ExecuteScript clears both logs first, so the result covers only its latest run.
		/// </summary>
		public string[] GenerateExecutedStatements()  
		{
			string[] getGenerateExecutedStatements;
			int outl;
			StringCollection vararr;
			vararr = new StringCollection();
			BoldUtils.StringCollectionAppend(vararr, PreScript.InternalLog);
			BoldUtils.StringCollectionAppend(vararr, Script.InternalLog);
			outl = vararr.Count;
			getGenerateExecutedStatements = new string[outl];
			vararr.CopyTo(getGenerateExecutedStatements, 0);
			return getGenerateExecutedStatements;
		}
		/// <summary>
		/// Runs the pre-script and then the main script against the database, lets the new provider
		/// do its post-evolution step, and then saves NewMapping through the old provider.
		/// </summary>
		public void ExecuteScript()  
		{
			PreScript.InternalLog.Clear();
			Script.InternalLog.Clear();
			PreScript.UpdateDatabase(database, SqlConfig);
			Script.UpdateDatabase(database, SqlConfig);
			newMappingProvider.PostEvolveDb(database, SqlConfig, NewMapping);
			oldMappingProvider.SaveMappingInfo(database, SqlConfig, NewMapping);
		}
		public FormerNamesHandler GetFormerNamesHandler()  
		{
			return formerNamesHandler;
		}
		public IDatabase Database { get {
			return database;
		} }
		internal ORMappingDefinition GetNewMappingDefinition()  
		{
			return newMappingDefinition;
		}
		/// <summary>
		/// Description of the new persistence schema, taken from the mapper; the descriptions of
		/// tables and columns to be created or re-added are looked up here by unquoted name.
		/// </summary>
		internal TBoldSQLSystemDescription GetPSSystemDescription()  
		{
			return PMapper.PSSystemDescription;
		}
		/// <summary>
		/// Returns true when any alias in the class's AllAliases uses the same table as Als,
		/// compared case-insensitively. The loop does not stop at the first hit, but the result is
		/// the same.
		/// </summary>
		internal bool HasMatchingAlias(ClassDefinition ClsDef, AliasDefinition Als)  
		{
			bool getWasClassSplit = default;
			getWasClassSplit = false;
			foreach (AliasDefinition Als_ in ClsDef.AllAliases)
			{
				if (BoldUtils.AnsiSameText(Als_.Table, Als.Table))
				{
					getWasClassSplit = true;
				}
			}
			return getWasClassSplit;
		}
		/// <summary>
		/// Adds one move per column pair, pairing old and new columns by position up to the shorter
		/// list. For example, with three old columns and two new ones, columns 0 and 1 are moved
		/// and the third old column is not. AClass is passed to every move; when called through
		/// ForEachMappedFeaturePair, it is the new class.
		/// </summary>
		internal void MoveFeatureData(ClassDefinition AClass, ClassDefinition SrcCls, StructuralFeatureDefinition OldMm, StructuralFeatureDefinition NewMm)  
		{
			int i;
			int _maxl;
			for (_maxl = Math.Min(OldMm.Columns.Count, NewMm.Columns.Count) - 1, i = 0; i <= _maxl; i++)
			{
				Script.MoveData(NewMm.Alias, OldMm.Alias, NewMm.Columns[i], OldMm.Columns[i], AClass);
			}
			// A single link's order column is moved too, but only when both the old and the new
			// link define a non-empty one.
			if (OldMm is SingleLinkDefinition && NewMm is SingleLinkDefinition &&
				CompareStrings(((SingleLinkDefinition)OldMm).OrderColumn, "") != 0 && CompareStrings(((SingleLinkDefinition)NewMm).OrderColumn, "") != 0) 
			{
				Script.MoveData(NewMm.Alias, OldMm.Alias, ((SingleLinkDefinition)NewMm).OrderColumn, ((SingleLinkDefinition)OldMm).OrderColumn, AClass);
			}
		}
		/// <summary>
		/// Looks the class up by its own name in the target mapping, then tries each former name in
		/// turn and keeps the first hit. Callers treat null as "no counterpart". SourceMapping is
		/// not read.
		/// </summary>
		internal ClassDefinition FindCounterpartClass(ClassDefinition ClsDef, ORMappingDefinition SourceMapping, ORMappingDefinition TargetMapping)  
		{
			ClassDefinition getFindClassDef = default;
			int i;
			StringCollection oldNames;
			getFindClassDef = TargetMapping.Classes[ClsDef.Name];
			if (getFindClassDef == null)
			{
				oldNames = formerNamesHandler.FormerClassNames(ClsDef.Name);
				if (oldNames != null)
				{
					int _maxl;
					for (_maxl = oldNames.Count - 1, i = 0; i <= _maxl; i++)
					{
						if (getFindClassDef == null)
						{
							getFindClassDef = TargetMapping.Classes[oldNames[i]];
						}
					}
				}
			}
			return getFindClassDef;
		}
		/// <summary>
		/// Does the same search for a feature among DestCls.AllFeatures: first its own name, then
		/// each former member name recorded for the source class and feature, with the first match
		/// winning.
		/// </summary>
		internal StructuralFeatureDefinition FindCounterpartFeature(ClassDefinition SrcCls, ClassDefinition DestCls, StructuralFeatureDefinition OldMm, ORMappingDefinition SourceMapping, ORMappingDefinition TargetMapping)  
		{
			StructuralFeatureDefinition getFindMemberDef = default;
			int i;
			StringCollection oldMemberNames;
			getFindMemberDef = DestCls.AllFeatures[OldMm.Name];
			if (getFindMemberDef == null)
			{
				oldMemberNames = formerNamesHandler.FormerMemberNames(SrcCls.Name, OldMm.Name);
				if (oldMemberNames != null)
				{
					int _maxl;
					for (_maxl = oldMemberNames.Count - 1, i = 0; i <= _maxl; i++)
					{
						if (getFindMemberDef == null)
						{
							getFindMemberDef = DestCls.AllFeatures[oldMemberNames[i]];
						}
					}
				}
			}
			return getFindMemberDef;
		}
		internal void ForEachMappedFeaturePair(TBoldMemberMappingPairAction action, bool flag, object UserInfo = null)  
		{
			IEnumerator classEnumerator;
			ClassDefinition newClass;
			ClassDefinition DestCls;
			StructuralFeatureDefinition newFeature;
			StructuralFeatureDefinition DestMm;
			// Walks the new mapping and calls action only for features that have a counterpart in
			// the old mapping: with the new class, its old counterpart, and the old feature before
			// the new one, as the action takes them. The flag argument is not read here.
			classEnumerator = ((IEnumerable)NewMapping.Classes).GetEnumerator();
			try
			{
				while (classEnumerator.MoveNext())
				{
					newClass = classEnumerator.Current as ClassDefinition;
					// Counterparts are looked up from the new class into the old mapping, so
					// former names are requested under the new class's name.
					DestCls = FindCounterpartClass(newClass, NewMapping, OldMapping);
					if (DestCls != null)
					{
						foreach (Object SrcMm_ in newClass.AllFeatures)
						{
							newFeature = SrcMm_ as StructuralFeatureDefinition;
							DestMm = FindCounterpartFeature(newClass, DestCls, newFeature, NewMapping, OldMapping);
							if (DestMm != null)
							{
								action(newClass, DestCls, DestMm, newFeature, UserInfo);
							}
						}
					}
				}
			}
			finally
			{
				if (typeof(IDisposable).IsAssignableFrom(classEnumerator.GetType()))
					((IDisposable)classEnumerator).Dispose();
			}
		}
		/// <summary>
		/// Compares table and column list, joined as "Table.Columns", case-insensitively. Only a
		/// feature whose storage location changed gets move statements, so unchanged features add
		/// nothing to the script.
		/// </summary>
		internal void CopyFeatureIfChanged(ClassDefinition SrcCls, ClassDefinition DestCls, StructuralFeatureDefinition OldMm, StructuralFeatureDefinition NewMm, object UserInfo)  
		{
			if (!BoldUtils.AnsiSameText(OldMm.Alias.Table + "." + OldMm.ColumnsAsString, NewMm.Alias.Table + "." + NewMm.ColumnsAsString))
			{
				MoveFeatureData(SrcCls, DestCls, OldMm, NewMm);
			}
		}
		/// <summary>
		/// When an attribute's mapper changed to a non-empty one, its columns are rebuilt rather
		/// than moved. Each column named by the new attribute is dropped in the pre-script. Each
		/// column named by the old attribute is then looked up in the new description's table for
		/// the old alias and added in the main script. Because the pre-script runs first, the drops
		/// precede the adds. An empty new mapper leaves the columns untouched.
		/// </summary>
		internal void RebuildAttributeColumns(ClassDefinition SrcCls, ClassDefinition DestCls, StructuralFeatureDefinition OldMm, StructuralFeatureDefinition NewMm, object UserInfo)  
		{
			int ic1;
			AttributeDefinition newAttr;
			int icNum;
			TBoldSQLColumnDescription tmpPcsql;
			TBoldSQLTableDescription tmpPt;
			AttributeDefinition AttrMm;
			if (OldMm is AttributeDefinition && NewMm is AttributeDefinition)
			{
				AttrMm = (AttributeDefinition)OldMm;
				newAttr = (AttributeDefinition)NewMm;
				if (CompareStrings(((AttributeDefinition)OldMm).AttributeMapper, newAttr.AttributeMapper) != 0 && CompareStrings(newAttr.AttributeMapper, "") != 0) 
				{
					for (ic1 = 0, icNum = newAttr.Columns.Count - 1; ic1 <= icNum; ic1++)
					{
						preEvolutionScript.DropColumn(newAttr.Alias.Table, newAttr.Columns[ic1]);
					}
					tmpPt = NewPSDescription.SQLTablesList.get_ItemsByUnquotedName(OldMm.Alias.Table);
					for (ic1 = 0, icNum = AttrMm.Columns.Count - 1; ic1 <= icNum; ic1++)
					{
						tmpPcsql = tmpPt.ColumnsList.get_ItemsByUnquotedName(AttrMm.Columns[ic1]);
						evolutionScript.AddColumn(tmpPcsql);
					}
				}
			}
		}
		/// <summary>
		/// Uses the same mapper-change test as RebuildAttributeColumns, so each attribute rebuilt
		/// there also gets a data-loss warning here. UserInfo must be a StringCollection.
		/// </summary>
		internal void WarnMapperChange(ClassDefinition SrcCls, ClassDefinition DestCls, StructuralFeatureDefinition OldMm, StructuralFeatureDefinition NewMm, object UserInfo)  
		{
			if (OldMm is AttributeDefinition && NewMm is AttributeDefinition)
			{
				StringCollection srUi;
				if (CompareStrings(((AttributeDefinition)OldMm).AttributeMapper, ((AttributeDefinition)NewMm).AttributeMapper) != 0 && CompareStrings(((AttributeDefinition)NewMm).AttributeMapper, "") != 0) 
				{
					srUi = (StringCollection)UserInfo;
					srUi.Add(BoldUtils.Format(Sys.LoadResString(typeof(DBEvolutorConst), "Elrevia.Eco.Internal.DBEvolutorConst:sMapperChangedDataLoss"), new Object[] {SrcCls.Name, OldMm.Name, ((AttributeDefinition)NewMm).AttributeMapper, ((AttributeDefinition)OldMm).AttributeMapper,
						NewMm.ColumnsAsString, NewMm.Alias.Table, OldMm.ColumnsAsString, OldMm.Alias.Table}));
				}
			}
		}
		/// <summary>
		/// Appends the statement with the configured terminator, then adds the separator as its own
		/// line when one is set. With terminator ";" and separator "GO", "DROP TABLE T" becomes
		/// "DROP TABLE T;" followed by "GO".
		/// </summary>
		protected internal void AddCommandToScript(StringCollection Script, string s)  
		{
			Script.Add(s + SqlConfig.SqlScriptTerminator);
			if (CompareStrings(SqlConfig.SqlScriptSeparator, "") != 0) 
			{
				Script.Add(SqlConfig.SqlScriptSeparator);
			}
		}
		/// <summary>
		/// Records every table named by a class's own Aliases and every column of its own Features
		/// as "Table.Column", adding a single link's order column as well. AddUnique skips repeats,
		/// so a table shared by several classes is listed once.
		/// </summary>
		protected internal void InitializeTableData(Hashtable TableList, Hashtable ColumnList, ORMappingDefinition MappingInfo)  
		{
			IEnumerator classEnumerator;
			ClassDefinition classDef;
			StructuralFeatureDefinition feature;
			int i;
			int _maxl;
			AliasDefinition alias;
			classEnumerator = ((IEnumerable)MappingInfo.Classes).GetEnumerator();
			try
			{
				while (classEnumerator.MoveNext())
				{
					classDef = classEnumerator.Current as ClassDefinition;
					foreach (Object alias_ in classDef.Aliases)
					{
						alias = alias_ as AliasDefinition;
						AddUnique(alias.Table, TableList);
					}
					foreach (Object feature_ in classDef.Features)
					{
						feature = feature_ as StructuralFeatureDefinition;
						for (_maxl = feature.Columns.Count - 1, i = 0; i <= _maxl; i++)
						{
							AddUnique(feature.Alias.Table + "." + feature.Columns[i], ColumnList);
						}
						if (feature is SingleLinkDefinition && CompareStrings(((SingleLinkDefinition)feature).OrderColumn, "") != 0) 
						{
							AddUnique(feature.Alias.Table + "." + ((SingleLinkDefinition)feature).OrderColumn, ColumnList);
						}
					}
				}
			}
			finally
			{
				if (typeof(IDisposable).IsAssignableFrom(classEnumerator.GetType()))
					((IDisposable)classEnumerator).Dispose();
			}
		}
		/// <summary>
		/// Each table present only in the new mapping is created from the new description. It is
		/// then registered by inserting its SQL name into the table of tables, with single quotes
		/// doubled for the literal.
		/// </summary>
		protected internal void AddNewTables()  
		{
			TBoldSQLTableDescription TableDesc;
			foreach (Object TableName_ in NewTables.Keys)
			{
				string TableName = TableName_ as string;
				if (!OldTables.ContainsKey(TableName))
				{
					TableDesc = NewPSDescription.SQLTablesList.get_ItemsByUnquotedName(TableName);
					Script.AddTable(TableDesc);
					Script.AddSQLStatement(BoldUtils.Format("INSERT INTO %s (%s) VALUES ('%s')", new Object[] {NewPSDescription.TableTableName(), BoldPMDefs.TABLENAMECOLUMN_NAME, EscapeSqlLiteral(TableDesc.SQLName)}));
				}
			}
		}
		/// <summary>
		/// Adds columns that are new but belong to tables the old mapping already had. Columns of
		/// tables absent from the old mapping are not added here; those tables are handled by
		/// AddNewTables.
		/// </summary>
		protected internal void AddNewColumns()  
		{
			TBoldSQLColumnDescription ColumnDesc;
			TBoldSQLTableDescription TableDesc;
			string FullColumnName;
			string TableNamePart;
			string ColumnNamePart;
			foreach (Object FullColumnName_ in NewColumns.Keys)
			{
				FullColumnName = FullColumnName_ as string;
				// Splits the key at its dot using 1-based CopyString. For "Person.Name", Pos gives
				// 7, so the table part is CopyString(s, 1, 6) = "Person" and the column part is
				// CopyString(s, 8, MaxValue) = "Name" once the count is clamped.
				TableNamePart = CopyString(FullColumnName, 1, Sys.Pos(".", FullColumnName) - 1);
				ColumnNamePart = CopyString(FullColumnName, Sys.Pos(".", FullColumnName) + 1, Int32.MaxValue);
				if (!OldColumns.ContainsKey(FullColumnName) && OldTables.ContainsKey(TableNamePart))
				{
					TableDesc = NewPSDescription.SQLTablesList.get_ItemsByUnquotedName(TableNamePart);
					ColumnDesc = TableDesc.ColumnsList.get_ItemsByUnquotedName(ColumnNamePart);
					if (FullColumnName != null)
					{
						// A not-null column with no default is reported as an error, but the
						// column is still added to the script.
						if (!ColumnDesc.AllowNull && (CompareStrings(ColumnDesc.DefaultDBValue, "") == 0))
						{
							Errors.Add(BoldUtils.Format(Sys.LoadResString(typeof(DBEvolutorConst), "Elrevia.Eco.Internal.DBEvolutorConst:sNotNullWithNoDefaultValue"), new Object[] {TableNamePart, ColumnNamePart}));
						}
						Script.AddColumn(ColumnDesc);
					}
				}
			}
		}
		/// <summary>
		/// Handles each new class that has an old counterpart with a main alias. Every table of the
		/// new class that the old class did not use gets the existing instances copied in from the
		/// old main table. For example, a class once stored only in PERSON and now also in
		/// PERSON_EXT has its rows copied from PERSON into PERSON_EXT.
		/// </summary>
		protected internal void AddNewInstances()  
		{
			IEnumerator classEnumerator;
			ClassDefinition oldClass;
			AliasDefinition Alias;
			ClassDefinition newClass;
			classEnumerator = ((IEnumerable)NewMapping.Classes).GetEnumerator();
			try
			{
				while (classEnumerator.MoveNext())
				{
					newClass = classEnumerator.Current as ClassDefinition;
					oldClass = FindCounterpartClass(newClass, NewMapping, OldMapping);
					if (oldClass != null)
					{
						foreach (Object Alias_ in newClass.AllAliases)
						{
							Alias = Alias_ as AliasDefinition;
							if (!HasMatchingAlias(oldClass, Alias) &&  (oldClass.MainAlias != null))
							{
								Script.CopyInstances(newClass.Name, oldClass.MainAlias, Alias, newClass);
							}
						}
					}
				}
			}
			finally
			{
				if (typeof(IDisposable).IsAssignableFrom(classEnumerator.GetType()))
					((IDisposable)classEnumerator).Dispose();
			}
		}
		/// <summary>
		/// Moves data for every matched feature pair whose table or columns changed. In
		/// CalculateScript this runs after tables, columns and instances exist and before anything
		/// is dropped.
		/// </summary>
		protected internal void MoveData()  
		{
			ForEachMappedFeaturePair(new TBoldMemberMappingPairAction(CopyFeatureIfChanged), false, null);
		}
		/// <summary>
		/// For each old class, each of its tables that still exists in the new mapping loses the
		/// class's rows when the class has no counterpart or the counterpart no longer uses that
		/// table. Tables absent from the new mapping are left to DropOldTables.
		/// </summary>
		protected internal void DeleteOldInstances()  
		{
			IEnumerator classEnumerator;
			ClassDefinition DestCls;
			AliasDefinition Alias;
			ClassDefinition oldClass;
			classEnumerator = ((IEnumerable)OldMapping.Classes).GetEnumerator();
			try
			{
				while (classEnumerator.MoveNext())
				{
					oldClass = classEnumerator.Current as ClassDefinition;
					DestCls = FindCounterpartClass(oldClass, OldMapping, NewMapping);
					foreach (Object Alias_ in oldClass.AllAliases)
					{
						Alias = Alias_ as AliasDefinition;
						if (NewTables.ContainsKey(Alias.Table) && ((DestCls == null) || !HasMatchingAlias(DestCls, Alias)))
						{
							Script.DeleteInstances(oldClass, Alias);
						}
					}
				}
			}
			finally
			{
				if (typeof(IDisposable).IsAssignableFrom(classEnumerator.GetType()))
					((IDisposable)classEnumerator).Dispose();
			}
		}
		/// <summary>
		/// Drops columns that left the mapping while their table stayed. Before dropping a column,
		/// it drops each index in the database's index definitions whose column name matches,
		/// comparing upper-cased names.
		/// </summary>
		protected internal void DropOldColumns()  
		{
			DataTable tempidx = default;
			bool firstrun;
			string FullColumnName;
			string TableName;
			string ColumnName;
			string ThisTableName = default;
			firstrun = true;
			foreach (Object FullColumnName_ in OldColumns.Keys)
			{
				FullColumnName = FullColumnName_ as string;
				TableName = CopyString(FullColumnName, 1, Sys.Pos(".", FullColumnName) - 1);
				ColumnName = CopyString(FullColumnName, Sys.Pos(".", FullColumnName) + 1, Int32.MaxValue);
				if (!NewColumns.ContainsKey(FullColumnName) && NewTables.ContainsKey(TableName))
				{
					// Index definitions are fetched only when the table name changes from the
					// previous dropped column's. Hashtable key order is not grouped by table,
					// though, so a table can be fetched more than once. When the name repeats,
					// the definitions fetched for it are used again.
					if (firstrun || (CompareStrings(TableName, ThisTableName) != 0)) 
					{
						ThisTableName = TableName;
						tempidx = database.GetIndexDefsForTable(TableName);
					}
					if (tempidx != null)
					{
						foreach (DataRow indexRow in tempidx.Rows)
						{
							if (CompareStrings(indexRow["ColumnName"].ToString().ToUpper(),ColumnName.ToUpper()) == 0)
							{
								Script.DropIndex(indexRow["IndexName"].ToString(), TableName);
							}
						}
					}
					Script.DropColumn(TableName, ColumnName);
				}
				// Cleared after every key, dropped or not. The first fetch still happens
				// afterwards, because ThisTableName starts as null, which CompareStrings reads as
				// empty, so it differs from any non-empty table name.
				firstrun = false;
			}
		}
		/// <summary>
		/// Drops each table that exists only in the old mapping and deletes its row from the table
		/// of tables, comparing upper-cased names on both sides. The name of the table of tables is
		/// built from the system table prefix and the maximum identifier length.
		/// </summary>
		protected internal void DropOldTables()  
		{
			foreach (Object TableName_ in OldTables.Keys)
			{
				string TableName = TableName_ as string;
				if (!NewTables.ContainsKey(TableName))
				{
					Script.DropTable(TableName);
					Script.AddSQLStatement(BoldUtils.Format("DELETE FROM %s WHERE UPPER(%s)='%s'", new Object[] {BoldNameExpander.BoldExpandPrefix(BoldPMDefs.TABLETABLE_NAME, "", SqlConfig.SystemTablePrefix, NewPSDescription.SQLDatabaseConfig.MaxDbIdentifierLength), BoldPMDefs.TABLENAMECOLUMN_NAME, EscapeSqlLiteral(TableName.ToUpper())}));
				}
			}
		}
		/// <summary>
		/// Runs first after the name maps are built, so rebuilt attribute columns reach the
		/// pre-script before any other step plans statements.
		/// </summary>
		protected internal void DetectTypeClashes()  
		{
			ForEachMappedFeaturePair(new TBoldMemberMappingPairAction(RebuildAttributeColumns), true, null);
		}
		protected internal ORMappingDefinition OldMapping { get {
			return oldMappingDefinition;
		} }
		protected internal ORMappingDefinition NewMapping { get {
			return GetNewMappingDefinition();
		} }
		protected internal StringCollection Errors { get {
			return errorMessages;
		} }
		protected internal Hashtable OldTables { get {
			return oldTableMap;
		} }
		protected internal Hashtable NewTables { get {
			return newTableMap;
		} }
		protected internal Hashtable NewColumns { get {
			return newColumnMap;
		} }
		protected internal Hashtable OldColumns { get {
			return oldColumnMap;
		} }
		protected internal TBoldSQLSystemDescription NewPSDescription { get {
			return GetPSSystemDescription();
		} }
		protected internal SqlDatabaseConfig SqlConfig { get {
			return sqlDatabaseConfig;
		} }
		protected internal TBoldSystemPersistenceMapper PMapper { get {
			return persistenceMapper;
		} }
		protected internal TBoldDataBaseEvolutorScript Script { get {
			return evolutionScript;
		} }
		protected internal TBoldDataBaseEvolutorScript PreScript { get {
			return preEvolutionScript;
		} }
		/// <summary>
		/// Throws at once on a closed connection and resolves both mappings before anything reads
		/// them. It starts with empty maps, message lists and scripts.
		/// </summary>
		public TBoldDataBaseEvolutor(IDatabase Database, SqlDatabaseConfig SqlConfig, TBoldSystemPersistenceMapper PersistenceMapper, IORMappingProvider OldMappingProvider, IORMappingProvider NewMappingProvider, FormerNamesHandler FormerNames)  
		{
			if (!Database.Connected)
			{
				throw new ArgumentException(Sys.LoadResString(typeof(DBEvolutorConst), "Elrevia.Eco.Internal.DBEvolutorConst:sConnectionNotOpen"));
			}
			database = Database;
			sqlDatabaseConfig = SqlConfig;
			persistenceMapper = PersistenceMapper;
			oldMappingDefinition = OldMappingProvider.Mapping;
			newMappingDefinition = NewMappingProvider.Mapping;
			oldMappingProvider = OldMappingProvider;
			newMappingProvider = NewMappingProvider;
			oldMappingDefinition.Resolve();
			newMappingDefinition.Resolve();
			formerNamesHandler = FormerNames;
			oldTableMap = new Hashtable();
			newTableMap = new Hashtable();
			errorMessages = new StringCollection();
			oldColumnMap = new Hashtable();
			newColumnMap = new Hashtable();
			evolutionScript = new TBoldDataBaseEvolutorScript();
			preEvolutionScript = new TBoldDataBaseEvolutorScript();
			warningMessages = new StringCollection();
		}
		/// <summary>
		/// Free and the class-reference members below delegate to TObjectHelper for this instance
		/// or for Self.
		/// </summary>
		public void Free()  
		{
			TObjectHelper.Free(this);
		}
		public class BoldDataBaseEvolutorFactory : ClassReference {}
		[return: TAliasType(typeof(ClassReference))]
		public ClassReference ClassType()  
		{
			return TObjectHelper.ClassType(this);
		}
		[TMethod(4u)]
		public static string ClassName(BoldDataBaseEvolutorFactory Self)  
		{
			return TObjectHelper.ClassName((ClassReference)Self);
		}
		[TMethod(4u)]
		public static bool ClassNameIs(BoldDataBaseEvolutorFactory Self, [In] string Name)  
		{
			return TObjectHelper.ClassNameIs((ClassReference)Self, Name);
		}
		[TMethod(4u)]
		[return: TAliasType(typeof(ClassReference))]
		public static ClassReference ClassParent(BoldDataBaseEvolutorFactory Self)  
		{
			return TObjectHelper.ClassParent((ClassReference)Self);
		}
		[TMethod(4u)]
		public static Type ClassInfo(BoldDataBaseEvolutorFactory Self)  
		{
			return TObjectHelper.ClassInfo((ClassReference)Self);
		}
		[TMethod(4u)]
		public static bool InheritsFrom(BoldDataBaseEvolutorFactory Self, ClassReference AClass)  
		{
			return TObjectHelper.InheritsFrom((ClassReference)Self, AClass);
		}
		[TMethod(4u)]
		public static MemberInfo MethodAddress(BoldDataBaseEvolutorFactory Self, [In] string AName)  
		{
			return TObjectHelper.MethodAddress((ClassReference)Self, AName);
		}
		[TMethod(4u)]
		public static string MethodName(BoldDataBaseEvolutorFactory Self, MemberInfo ACode)  
		{
			return TObjectHelper.MethodName((ClassReference)Self, ACode);
		}
		public object FieldAddress([In] string AName)  
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		public void Dispatch(ref Object Message)  
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		/// <summary>
		/// Forces the class constructor of the BoldDbEvolutor unit type to run before this class is
		/// first used.
		/// </summary>
		static TBoldDataBaseEvolutor()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldDbEvolutor).TypeHandle);
		}
		/// <summary>
		/// Key and value are the same string; a key already present is skipped, so Hashtable.Add is
		/// never called with a duplicate key.
		/// </summary>
		private static void AddUnique(string aTableName, Hashtable aTableList)
		{
			if (!aTableList.ContainsKey(aTableName))
			{
				aTableList.Add(aTableName, aTableName);
			}
		}
		/// <summary>
		/// Performs an ordinal, case-sensitive comparison with null read as empty, so comparing
		/// with "" tests for null or empty. Name checks elsewhere use the case-insensitive
		/// AnsiSameText instead.
		/// </summary>
		private static int CompareStrings(string left, string right)
		{
			return string.CompareOrdinal(left == null ? "" : left, right == null ? "" : right);
		}
		/// <summary>
		/// Returns a 1-based substring. An index below 1 becomes 1, an index past the end or a
		/// non-positive count gives "", and a count running past the end is cut to the rest of the
		/// string.
		/// </summary>
		private static string CopyString(string value, int index, int count)
		{
			if (value == null)
			{
				return "";
			}
			if (index < 1)
			{
				index = 1;
			}
			if (index > value.Length || count <= 0)
			{
				return "";
			}
			if (count > value.Length - index + 1)
			{
				count = value.Length - index + 1;
			}
			return value.Substring(index - 1, count);
		}
		/// <summary>
		/// Doubles each single quote for use inside a quoted SQL literal, so O'Hara becomes
		/// O''Hara; null is returned unchanged.
		/// </summary>
		private static string EscapeSqlLiteral(string value)
		{
			if (value == null)
			{
				return value;
			}
			return value.Replace("'", "''");
		}
	}
}
