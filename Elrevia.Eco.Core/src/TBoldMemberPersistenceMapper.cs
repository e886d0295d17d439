/*
 * Maps one modeled member (an attribute or a role) of a persistent class onto database columns and
 * moves its value between in-memory object contents and SQL rows. The constructor derives the
 * expression name, storage flags, default value and column root name from the model member, and
 * BuildMappingStructs then binds the member to concrete columns through an alias of the owning
 * object mapper. PMFetch reads those columns in blocks and passes each row through ValueFromQuery
 * to ValueFromFields, while ValueToQuery and CompareFieldsForMember pass matching parameters or
 * fields to ValueToParams and CompareFields. The base class supplies the shared plumbing, and
 * several value-handling methods here only throw, so a concrete mapper must override the ones it
 * is used through.
 */
namespace Elrevia.Eco.Internal
{
	using System;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Data;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using Elrevia.Delphi;
	using Elrevia.Eco.DataRepresentation;
	using Elrevia.Eco.Exceptions;
	using EcoException = Elrevia.Eco.EcoException;
	using Elrevia.Eco.Persistence;
	using Elrevia.Eco.Persistence.Connection;
	using Elrevia.Eco.Persistence.ORMapping;
	using Elrevia.Eco.UmlRt;
	using Elrevia.Eco.Internal.Units;

	[TUnitNameAttribute("Elrevia.Eco.Internal.BoldPMappers")]
	public abstract partial class TBoldMemberPersistenceMapper : IDisposable
	{
		internal Type contentType;
		internal bool delayedFetch;
		internal string expressionName;
		internal string initialColumnRootName;
		/// <summary>
		/// Slot of this member inside ObjectContents; GetValue and GetEnsuredValue treat -1 as "no
		/// slot" and return null.
		/// </summary>
		internal Int32 memberIndex;
		internal string modeledDefaultDbValue;
		internal TBoldObjectPersistenceMapper objectPersistenceMapper;
		/// <summary>
		/// Stays null until BuildMappingStructs runs, so every method that walks ColumnReferences
		/// must be called after it.
		/// </summary>
		internal TColumnReferenceCollection columnReferences;
		internal TAliasDefinition alias;
		internal bool hasMappingStruct;
		internal bool columnsCoveredByKey;
		/// <summary>
		/// Set once in the constructor from the structural feature's SaveAction and never cleared
		/// afterwards.
		/// </summary>
		internal bool isDbAssigned;
		internal bool isFrozen;

		protected internal bool fAllowNull;
		protected internal bool fCustomCreateUpDate;
		protected internal bool fCustomFetch;
		protected internal bool fIsStoredInObject;
		protected internal bool Disposed_;

		protected internal abstract bool CompareFields(ObjectContents ObjContents, IField[] Fields, Datablock ValueSpace, IdTranslationList TranslationList);

		internal TBoldSystemPersistenceMapper GetSystemPersistenceMapper()
		{
			return ObjectPersistenceMapper.SystemPersistenceMapper;
		}

		/// <summary>
		/// Collects one field per mapped column, in ColumnReferences order, so index i of the array
		/// passed to CompareFields always matches column i. A column absent from the data set is an
		/// internal error and throws. A mismatch is not thrown but logged with the class expression
		/// name, the member name and the object key, and reported as false, so the caller decides
		/// how to handle the optimistic-locking failure.
		/// </summary>
		protected internal bool CompareFieldsForMember(ObjectContents ObjContents, IDataSet DataSet, Datablock ValueSpace, IdTranslationList TranslationList)
		{
			bool result = true;
			IField[] fields = new IField[ColumnReferences.Count];
			for (Int32 columnIndex = 0; columnIndex < ColumnReferences.Count; columnIndex++) {
				IField field = DataSet.FieldByName(ColumnReferences[columnIndex].Column.UnquotedName);
				if (!(field == null)) {
					fields[columnIndex] = field;
				}
				else {
					string message = "%s.CompareFields: Some columns not found in table (%d:%s)";
					object[] args = new object[3];
					args[0] = GetType().Name;
					args[1] = columnIndex;
					args[2] = ColumnReferences[columnIndex].Column.SQLName;
					throw new EBoldInternal(message, args, 0);
				}
			}
			if (!CompareFields(ObjContents, fields, ValueSpace, TranslationList)) {
				string message = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sOptimisticLockingFailedOnColumn");
				object[] args = new object[3];
				args[0] = ObjectPersistenceMapper.ExpressionName;
				args[1] = ExpressionName;
				args[2] = ObjContents.ObjectId.Key.ToString();
				BoldPMappers.BoldPMLogFmt(message, args);
				result = false;
			}
			return result;
		}

		protected internal virtual string FindDefiningTable(TMoldClass LocalMoldClass, TMoldMember MoldMember)
		{
			// Looks up the class whose table holds this member; when none is found the result is
			// the empty string rather than null.
			TMoldClass storingClass = LocalMoldClass.FindStoringClass(MoldMember.MoldClass, false, MoldMember);
			string result;
			if (!(storingClass == null)) {
				// The table name is expanded with the configured system table prefix and cut to
				// the database identifier limit, so it matches the names used when the schema was
				// built.
				result = BoldNameExpander.BoldExpandPrefix(storingClass.TableName, storingClass.Name, SystemPersistenceMapper.SQLDataBaseConfig.SystemTablePrefix, SystemPersistenceMapper.SQLDataBaseConfig.MaxDbIdentifierLength);
			}
			else {
				result = "";
			}
			return result;
		}

		protected internal virtual Int32 GetColumnSize(Int32 ColumnIndex)
		{
			// The base mapper has no column sizes, so any call that reaches this version throws;
			// mappers whose columns have a size must override it.
			string message = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sIllegalIndex");
			object[] args = new object[2];
			args[0] = GetType().Name;
			args[1] = "GetColumnSize";
			throw new EcoException(message, args, 0);
		}

		/// <summary>
		/// Called by BuildMappingStructs for every column, so a mapper that gets a mapping
		/// definition must override this or the build fails here.
		/// </summary>
		protected internal virtual string GetColumnTypeAsSQL(Int32 ColumnIndex)
		{
			string message = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sCallToAbstractMethodOnCustomMapper");
			object[] args = new object[4];
			args[0] = "TBoldMemberPersistenceMapper";
			args[1] = "GetColumnTypeAsSQL";
			args[2] = GetType().Name;
			args[3] = "GetColumnTypeAsSQL";
			throw new EcoException(message, args, 0);
		}

		protected internal virtual string GetInitialColumnName(Int32 ColumnIndex)
		{
			// Column 0 uses the root name as is and later columns get a numeric suffix: with root
			// "Price", index 0 gives "Price" and index 2 gives "Price_2".
			string result = InitialColumnRootName;
			if (ColumnIndex > 0) {
				string format = "%s_%d";
				object[] args = new object[2];
				args[0] = result;
				args[1] = ColumnIndex;
				result = BoldUtils.Format(format, args);
			}
			return result;
		}

		protected internal virtual bool GetSupportsPolymorphicFetch()
		{
			return false;
		}

		protected internal virtual string InitialExpressionName(TMoldMember MoldMember)
		{
			return MoldMember.Name;
		}

		protected internal virtual string MapDefaultDbValue(string modeledValue)
		{
			return modeledValue;
		}

		/// <summary>
		/// Supplies the column root name when the constructor receives no model member.
		/// </summary>
		protected internal virtual string PesudoMemberRootColumnName()
		{
			return "";
		}

		protected internal virtual bool SupportsComparingWithoutValue()
		{
			return false;
		}

		protected internal virtual void GetChangePoints(IDatabase Database, ObjectIdCollection SourceList, ObjectIdList ResultList, ChangePointCondition Condition, TBoldSQLNameSpace NameSpace)
		{
			string message = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sGetChangePointsNotSupported");
			object[] args = new object[1];
			args[0] = GetType().Name;
			throw new EcoException(message, args, 0);
		}

		/// <summary>
		/// Fills the three out values the constructor stores in contentType, delayedFetch and
		/// fIsStoredInObject; it runs from the base constructor, so an override must not depend on
		/// fields that a subclass constructor sets.
		/// </summary>
		protected internal virtual void Init3fields(TMoldMember MoldMember, TMoldClass MoldClass, out bool DelayedFetch, out bool IsStoredInObject, out Type ContentType)
		{
			ContentType = MoldMember.BoxedType;
			DelayedFetch = MoldMember.EffectiveDelayedFetch;
			// An attribute is stored in the object's row exactly when it is persistent.
			if (MoldMember is TMoldAttribute) {
				IsStoredInObject = MoldMember.EffectivePersistent;
			}
			else {
				TMoldRole role = (TMoldRole)MoldMember;
				bool stored;
				// A role is stored only if it is persistent and either embedded or an inner link:
				// a persistent, non-embedded role of another kind gives false, and a
				// non-persistent role is never stored whatever its kind.
				if (!(role.EffectivePersistent) || (!(role.EffectiveEmbedded) && (role.RoleType != AssociationEndKind.InnerLink))) {
					stored = false;
				}
				else {
					stored = true;
				}
				IsStoredInObject = stored;
			}
		}

		protected internal virtual void BuildMappingStructs(StructuralFeatureDefinition def)
		{
			// A member held outside its object's row must not have its own mapping definition, so
			// such a definition is rejected as an invalid mapping.
			if (!IsStoredInObject && !(def == null)) {
				string message = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_NonStoredMemberHasMapping");
				object[] args = new object[2];
				args[0] = ObjectPersistenceMapper.ExpressionName;
				args[1] = ExpressionName;
				throw new InvalidMappingException(BoldUtils.Format(message, args));
			}
			// The collection is replaced on every call, so with a null definition the member ends
			// up with no columns and hasMappingStruct keeps its earlier value.
			columnReferences = new TColumnReferenceCollection();
			if (!(def == null)) {
				// The alias name in the definition must be one the owning object mapper knows; an
				// unknown name throws rather than leaving the member half-mapped.
				alias = ObjectPersistenceMapper.Aliases[def.AliasName];
				if (Alias == null) {
					string message = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_UnknownAliasForMember");
					object[] args = new object[3];
					args[0] = ObjectPersistenceMapper.ExpressionName;
					args[1] = ExpressionName;
					args[2] = def.AliasName;
					throw new InvalidMappingException(BoldUtils.Format(message, args));
				}
				hasMappingStruct = true;
				Int32 columnCount = def.Columns.Count;
				for (Int32 columnIndex = 0; columnIndex < columnCount; columnIndex++) {
					// Each column is registered with the system mapper using this member's SQL
					// type for that index, its nullability and the mapped default, and then
					// wrapped with the alias so queries can qualify it.
					columnReferences.Add(new TColumnReference(Alias, SystemPersistenceMapper.EnsureColumn(Alias.Table, def.Columns[columnIndex], GetColumnTypeAsSQL(columnIndex), AllowNull, MapDefaultDbValue(ModeledDefaultDbValue))));
				}
			}
		}

		/// <summary>
		/// The attribute gives the indexer the name InitialColumnName in compiled metadata; lookups
		/// go through the virtual GetInitialColumnName so subclass naming rules apply.
		/// </summary>
		[IndexerName("InitialColumnName")]
		protected internal string this[Int32 ColumnIndex]
		{
			get
			{
				return GetInitialColumnName(ColumnIndex);
			}
		}

		protected internal string InitialColumnRootName
		{
			get
			{
				return initialColumnRootName;
			}
		}

		/// <summary>
		/// Runs in a fixed order: the expression name and Init3fields come first, since the
		/// duplicate check against the owner's other member mappers needs the expression name. The
		/// virtual calls made here reach subclass overrides before the subclass constructor body
		/// runs.
		/// </summary>
		public TBoldMemberPersistenceMapper(TMoldMember moldMember, TMoldClass moldClass, TBoldObjectPersistenceMapper Owner, [In] Int32 MemberIndex, IStructuralFeature StructuralFeature)
		{
			objectPersistenceMapper = Owner;
			fCustomFetch = false;
			fCustomCreateUpDate = false;
			memberIndex = MemberIndex;
			expressionName = InitialExpressionName(moldMember);
			hasMappingStruct = false;
			Init3fields(moldMember, moldClass, out delayedFetch, out fIsStoredInObject, out contentType);
			// Two member mappers with the same expression name in one class are rejected, so
			// expression names stay unique per object mapper.
			if (!(Owner.MemberPersistenceMappers.get_MemberMapperByExpressionName(expressionName) == null)) {
				string message = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sDuplicateMemberMappersInClass");
				object[] args = new object[2];
				args[0] = expressionName;
				args[1] = Owner.ExpressionName;
				throw new EcoException(message, args, 0);
			}
			modeledDefaultDbValue = "";
			// A null member means a pseudo member: its root name comes from
			// PesudoMemberRootColumnName and it never allows null.
			if (moldMember == null) {
				initialColumnRootName = PesudoMemberRootColumnName();
				fAllowNull = false;
			}
			else {
				// The column root name comes from the model's column name or member name, cut to
				// the configured identifier length; GetInitialColumnName builds per-column names
				// from it.
				initialColumnRootName = BoldNameExpander.BoldExpandSqlName(moldMember.ColumnName, moldMember.Name, SystemPersistenceMapper.SQLDataBaseConfig.MaxDbIdentifierLength);
				if (moldMember is TMoldAttribute) {
					modeledDefaultDbValue = ((TMoldAttribute)moldMember).DefaultDBValue;
				}
				// Attributes take nullability from the model, while roles always allow null.
				if (moldMember is TMoldAttribute) {
					fAllowNull = ((TMoldAttribute)moldMember).AllowNull;
				}
				else {
					fAllowNull = true;
				}
			}
			// The DbAssign and Freeze checks are separate; a missing structural feature leaves
			// both flags false.
			if (!(StructuralFeature == null) && (StructuralFeature.EcoStructuralFeature.SaveAction == SaveAction.DbAssign)) {
				isDbAssigned = true;
			}
			if (!(StructuralFeature == null) && (StructuralFeature.EcoStructuralFeature.SaveAction == SaveAction.Freeze)) {
				isFrozen = true;
			}
		}

		/// <summary>
		/// Guarded by Disposed_, so repeat calls do nothing; only the column root name is cleared.
		/// </summary>
		public virtual void Dispose()
		{
			if (!(Disposed_)) {
				initialColumnRootName = "";
				Disposed_ = true;
			}
		}

		public Object GetEnsuredValue(ObjectContents ObjContents)
		{
			object result;
			if (!(MemberIndex == -1)) {
				result = ObjContents.GetMember(MemberIndex);
			}
			else {
				result = null;
			}
			return result;
		}

		public Object GetValue(ObjectContents ObjContents)
		{
			object result;
			if (!(MemberIndex == -1)) {
				result = ObjContents.GetMember(MemberIndex);
			}
			else {
				result = null;
			}
			return result;
		}

		public virtual bool IsDirty(ObjectContents ObjContents)
		{
			// Dirtiness is read straight from whether the member's slot is marked assigned in the
			// object contents.
			return ObjContents.IsMemberAssigned(MemberIndex);
		}

		/// <summary>
		/// The base mapper always fetches; ValueFromQuery asks this first, so an override can skip
		/// members per object.
		/// </summary>
		public virtual bool ShouldFetch(ObjectContents ObjContents)
		{
			return true;
		}

		[Browsable(false)]
		public virtual string BooleanTrueString
		{
			get
			{
				return "";
			}
		}

		public virtual void GenerateDatabaseScript(StringCollection Script)
		{
			return;
		}

		public virtual void CreatePersistentStorage(IDatabase Database)
		{
			return;
		}

		public virtual void PMCreate(IDatabase Database, ObjectIdCollection IdList, Datablock ValueSpace, IdTranslationList TranslationList)
		{
			string message = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sCallToAbstractMethodOnCustomMapper");
			object[] args = new object[4];
			args[0] = "TBoldMemberPersistenceMapper";
			args[1] = "PMCreate";
			args[2] = GetType().Name;
			args[3] = "PMCreate";
			throw new EcoException(message, args, 0);
		}

		public virtual void PMDelete(IDatabase Database, ObjectIdCollection IdList, Datablock ValueSpace, IdTranslationList TranslationList)
		{
			string message = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sCallToAbstractMethodOnCustomMapper");
			object[] args = new object[4];
			args[0] = "TBoldMemberPersistenceMapper";
			args[1] = "PMDelete";
			args[2] = GetType().Name;
			args[3] = "PMDelete";
			throw new EcoException(message, args, 0);
		}

		/// <summary>
		/// Fetches this member's columns for every requested id and writes them into ValueSpace.
		/// One query object is reused for all blocks and released in the finally block even when a
		/// block throws.
		/// </summary>
		public virtual void PMFetch(IDatabase Database, ObjectIdCollection IdList, Datablock ValueSpace, Int32 FetchMode, IdTranslationList TranslationList, Datablock FailureList)
		{
			TInexactIdList requiresExactification = new TInexactIdList();
			// Works on a clone so the caller's IdList is left whole; it is needed again below for
			// the timestamp of exactification.
			ObjectIdCollection remaining = IdList.Clone();
			IQuery query = Database.GetQuery();
			try {
				// Repeats until the clone reports empty, so ExtractIds must remove the ids it
				// hands out; each pass handles a block sized by FetchBlockSize.
				while (!(remaining.IsEmpty)) {
					TSelectQuery select = new TSelectQuery(SystemPersistenceMapper.SQLDataBaseConfig);
					ObjectIdCollection block = remaining.ExtractIds(SystemPersistenceMapper.SQLDataBaseConfig.FetchBlockSize);
					Int32 columnCount = ColumnReferences.Count;
					for (Int32 columnIndex = 0; columnIndex < columnCount; columnIndex++) {
						select.Columns.Add(ColumnReferences[columnIndex]);
					}
					// Versioned classes add a condition on the start and stop time aliases using
					// the timestamp of an id from the current block, so the rows come from that
					// point in time.
					if (ObjectPersistenceMapper.Versioned) {
						select.SetTimeStampCondition(block.Any.Timestamp, ObjectPersistenceMapper.StartTimeAlias, ObjectPersistenceMapper.StopTimeAlias);
					}
					string sql = select.GenerateSql(block, null, ObjectPersistenceMapper.IdMapper, true, ObjectPersistenceMapper.idAlias, query);
					query.AssignSqlText(sql);
					query.Open();
					while (!(query.Eof)) {
						// The key columns come first in each row, and there are exactly
						// KeyColumnCount of them; they are turned back into an ObjectId.
						IField[] keyFields = new IField[ObjectPersistenceMapper.IdKey.KeyColumnCount];
						for (Int32 keyIndex = 0; keyIndex < keyFields.Length; keyIndex++) {
							keyFields[keyIndex] = query[keyIndex];
						}
						ObjectId fetchedId = ObjectPersistenceMapper.IdMapper.IdFromFields(keyFields, ObjectPersistenceMapper.IdKey.KeyMappers, ObjectPersistenceMapper.TopSortedIndex, block.Any.Timestamp);
						// The rebuilt id is matched to the requested id instance so values land in
						// the contents the caller asked for; a row that matches nothing in the
						// block is an internal error.
						ObjectId requestedId = block.IdById(fetchedId);
						if (requestedId == null) {
							string message = "%s.PMFetch: Database returned object we didn't ask for (ID: %d)";
							object[] args = new object[2];
							args[0] = GetType().Name;
							args[1] = query[0].AsInt32;
							throw new EBoldInternal(message, args, 0);
						}
						ValueFromQuery(ValueSpace.GetEnsuredObjectContents(requestedId), requiresExactification, query);
						query.Next();
					}
					// Each block's result set is closed before the same query object gets the next
					// block's SQL.
					query.Close();
				}
				IdTranslationList translation = new IdTranslationList();
				// Ids gathered as inexact while reading values are resolved in one call after all
				// blocks, and the resulting translations are applied to the whole value space.
				SystemPersistenceMapper.Exactify(Database, requiresExactification, translation, IdList.Any.Timestamp);
				ValueSpace.ApplyTranslationList(translation);
			}
			finally {
				Database.ReleaseQuery(query);
			}
		}

		public virtual void PMUpdate(IDatabase Database, ObjectIdCollection IdList, Datablock ValueSpace, IdTranslationList TranslationList)
		{
			string message = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sCallToAbstractMethodOnCustomMapper");
			object[] args = new object[4];
			args[0] = "TBoldMemberPersistenceMapper";
			args[1] = "PMUpDate";
			args[2] = GetType().Name;
			args[3] = "PMUpDate";
			throw new EcoException(message, args, 0);
		}

		public virtual void ValueFromFields(ObjectContents ObjContents, TInexactIdList RequiresExactification, params IField[] Fields)
		{
			string message = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldCommonConst), "Elrevia.Eco.Internal.BoldCommonConst:sAbstractError");
			object[] args = new object[2];
			args[0] = GetType().Name;
			args[1] = "ValueFromFields";
			throw new EcoException(message, args, 0);
		}

		/// <summary>
		/// Gathers one field per mapped column in ColumnReferences order and hands them to
		/// ValueFromFields, which the base class leaves throwing; nothing is read when ShouldFetch
		/// says no.
		/// </summary>
		public virtual void ValueFromQuery(ObjectContents ObjContents, TInexactIdList RequiresExactification, IDataSet DataSet)
		{
			if (ShouldFetch(ObjContents)) {
				IField[] fields = new IField[ColumnReferences.Count];
				for (Int32 columnIndex = 0; columnIndex < ColumnReferences.Count; columnIndex++) {
					IField field = DataSet.FieldByName(ColumnReferences[columnIndex].Column.UnquotedName);
					if (!(field == null)) {
						fields[columnIndex] = field;
					}
					else {
						string message = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sSomeColumnsNotFoundInTable");
						object[] args = new object[4];
						args[0] = GetType().Name;
						args[1] = "ValueFromQuery";
						args[2] = columnIndex;
						args[3] = ColumnReferences[columnIndex].Column.SQLName;
						throw new EBoldInternal(message, args, 0);
					}
				}
				ValueFromFields(ObjContents, RequiresExactification, fields);
			}
		}

		public virtual void ValueToParams(ObjectContents ObjContents, IDataParameter[] Params, IdTranslationList TranslationList, Int32 CurrentTimeStamp)
		{
			string message = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldCommonConst), "Elrevia.Eco.Internal.BoldCommonConst:sAbstractError");
			object[] args = new object[2];
			args[0] = GetType().Name;
			args[1] = "ValueToParams";
			throw new EcoException(message, args, 0);
		}

		/// <summary>
		/// Looks up one parameter per mapped column by its unquoted name and passes the array, in
		/// column order, to ValueToParams; whatever ParamByName returns is passed on as is.
		/// </summary>
		public void ValueToQuery(ObjectContents ObjContents, Datablock ValueSpace, IExecQuery Query, IdTranslationList TranslationList, Int32 CurrentTimeStamp)
		{
			IDataParameter[] parameters = new IDataParameter[ColumnReferences.Count];
			for (Int32 columnIndex = 0; columnIndex < ColumnReferences.Count; columnIndex++) {
				IDataParameter parameter = Query.ParamByName(ColumnReferences[columnIndex].Column.UnquotedName);
				parameters[columnIndex] = parameter;
			}
			ValueToParams(ObjContents, parameters, TranslationList, CurrentTimeStamp);
		}

		[Browsable(false)]
		public bool AllowNull
		{
			get
			{
				return fAllowNull;
			}
		}

		/// <summary>
		/// Public entry points that forward to the protected virtual column size and SQL type
		/// getters, so callers get subclass behaviour.
		/// </summary>
		public Int32 get_ColumnSize(Int32 ColumnIndex)
		{
			return GetColumnSize(ColumnIndex);
		}

		public string get_ColumnTypeAsSQL(Int32 ColumnIndex)
		{
			return GetColumnTypeAsSQL(ColumnIndex);
		}

		[Browsable(false)]
		public Type ContentType
		{
			get
			{
				return contentType;
			}
		}

		[Browsable(false)]
		public bool CustomCreateUpDate
		{
			get
			{
				return fCustomCreateUpDate;
			}
		}

		[Browsable(false)]
		public bool CustomFetch
		{
			get
			{
				return fCustomFetch;
			}
		}

		[Browsable(false)]
		public bool DelayedFetch
		{
			get
			{
				return delayedFetch;
			}
		}

		[Browsable(false)]
		public string ExpressionName
		{
			get
			{
				return expressionName;
			}
		}

		[Browsable(false)]
		public bool IsStoredInObject
		{
			get
			{
				return fIsStoredInObject;
			}
		}

		[Browsable(false)]
		public Int32 MemberIndex
		{
			get
			{
				return memberIndex;
			}
		}

		[Browsable(false)]
		public string ModeledDefaultDbValue
		{
			get
			{
				return modeledDefaultDbValue;
			}
		}

		[Browsable(false)]
		public TBoldObjectPersistenceMapper ObjectPersistenceMapper
		{
			get
			{
				return objectPersistenceMapper;
			}
		}

		/// <summary>
		/// Computed through the virtual getter on each read; the base answer is false.
		/// </summary>
		[Browsable(false)]
		public bool SupportsPolymorphicFetch
		{
			get
			{
				return GetSupportsPolymorphicFetch();
			}
		}

		[Browsable(false)]
		public TBoldSystemPersistenceMapper SystemPersistenceMapper
		{
			// Not cached: each read goes through the owning object mapper.
			get
			{
				return GetSystemPersistenceMapper();
			}
		}

		[Browsable(false)]
		public bool HasMappingStruct
		{
			get
			{
				return hasMappingStruct;
			}
		}

		[Browsable(false)]
		public TAliasDefinition Alias
		{
			get
			{
				return alias;
			}
		}

		[Browsable(false)]
		public TColumnReferenceCollection ColumnReferences
		{
			get
			{
				return columnReferences;
			}
		}

		[Browsable(false)]
		public bool ColumnsCoveredByKey
		{
			get
			{
				return columnsCoveredByKey;
			}
		}

		[Browsable(false)]
		public bool IsDbAssigned
		{
			get
			{
				return isDbAssigned;
			}
		}

		[Browsable(false)]
		public bool IsFrozen
		{
			get
			{
				return isFrozen;
			}
		}

		/// <summary>
		/// Frees the instance through the shared object helper, not by calling Dispose directly.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		}

		/// <summary>
		/// Class reference type for this mapper family; the static class-level helpers below take
		/// it as their Self argument.
		/// </summary>
		public class BoldMemberPersistenceMapperFactory : ClassReference {}

		/// <summary>
		/// This and the class-level helpers that follow all forward to TObjectHelper with this
		/// instance or the given class reference.
		/// </summary>
		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethodAttribute(4u)]
		public static string ClassName(BoldMemberPersistenceMapperFactory Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethodAttribute(4u)]
		public static bool ClassNameIs(BoldMemberPersistenceMapperFactory Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethodAttribute(4u)]
		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public static ClassReference ClassParent(BoldMemberPersistenceMapperFactory Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethodAttribute(4u)]
		public static Type ClassInfo(BoldMemberPersistenceMapperFactory Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethodAttribute(4u)]
		public static bool InheritsFrom(BoldMemberPersistenceMapperFactory Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethodAttribute(4u)]
		public static MemberInfo MethodAddress(BoldMemberPersistenceMapperFactory Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethodAttribute(4u)]
		public static string MethodName(BoldMemberPersistenceMapperFactory Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public Object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref Object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
	}
}
