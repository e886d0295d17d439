/*
 * Maps a single-valued association end whose link is stored as key columns, plus an optional order
 * column, in the owning object's table. It writes the referenced id and order number to
 * parameters, reads them back from fields, compares stored fields with in-memory values, and
 * declares the link's columns and their SQL types. BuildMappingStructs must run before the column
 * and value methods, since it sets the key definition and order column they read.
 * FetchLinkedObjects either forwards to the matching mapper in each direct subclass, or builds two
 * SELECT queries with NOT EXISTS subqueries through the private static helpers and passes their
 * rows to ExecuteQueryAndCollectIds.
 */
namespace Elrevia.Eco.Internal
{
  using System;
  using System.Collections.Specialized;
  using System.ComponentModel;
  using System.Data;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using Elrevia.Eco.DataRepresentation;
  using Elrevia.Eco.Exceptions;
  using Elrevia.Eco.Persistence;
  using Elrevia.Eco.Persistence.Connection;
  using Elrevia.Eco.Persistence.ORMapping;
  using Elrevia.Eco.UmlRt;
  using Elrevia.Eco.Internal.Units;

  using BOOLEAN = System.Boolean;
  using TINTEGER = System.Int32;
  using TSTRING = System.String;
  using TOBJECTID = Elrevia.Eco.DataRepresentation.ObjectId;
  #pragma warning disable 108					// Disable "CS0108 '{derived}.Equals(object)' hides inherited member '{base}.Equals(object)'. Use the new keyword if hiding was intended."

[Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldPMappersLinkDefault")]
  public   class TBoldEmbeddedSingleLinkDefaultMapper : TBoldLinkDefaultMapper
  {
    /// <summary>
    /// Cached by the constructor: true when the other end's class has no subclasses; OtherEndExact
    /// reads it to decide whether fetched ids need exactification.
    /// </summary>
    internal BOOLEAN HasNoSubClasses;
    internal TINTEGER OtherEndTopSortedIndex;
    /// <summary>
    /// Position of the other end role among the other class's AllBoldMembers;
    /// GetOtherEndMemberIndex translates it through the other end's object mapper.
    /// </summary>
    internal TINTEGER OtherEndMemberIndex;
    /// <summary>
    /// Count of the key signature, plus one when the other end is ordered.
    /// </summary>
    internal TINTEGER SignatureSize;
    internal BOOLEAN InheritedFromSuperClass;
    /// <summary>
    /// Stays null unless the mapping names an order column and the mapper has an alias;
    /// ContainsOrderingInfo tests it.
    /// </summary>
    internal  TColumnReference orderColumn;
    /// <summary>
    /// Null until BuildMappingStructs runs; Key, ValueToParams and ValueFromFields all read it.
    /// </summary>
    internal  TKeyDefinition KeyDefinition;
    internal BOOLEAN IsLinkConstrained;
    /// <summary>
    /// Collects into resultList ids built from link column values that match an id in sourceList,
    /// each stamped with a timestamp at which a row with that link value starts or stops; the
    /// static helpers below share the MappingContext filled here.
    /// </summary>
    internal  void FetchLinkedObjects( Elrevia.Eco.Persistence.Connection.IDatabase database, Elrevia.Eco.DataRepresentation.ObjectIdCollection sourceList, Elrevia.Eco.DataRepresentation.ObjectIdList resultList, Elrevia.Eco.Persistence.ChangePointCondition condition, TBoldSQLNameSpace nameSpace )
    {
      MappingContext context;
      TINTEGER subClassIndex;
      TINTEGER subClassCount;
      TINTEGER subMemberIndex;
      TBoldSQLQuery sourceQuery;
      TBoldSQLQuery subQuery;
      TBoldSQLAliasReference mainAlias, sourceAlias, subAlias;
      context.NameSpace = nameSpace;
      context.ResultList = resultList;
      context.SourceList = sourceList;
      context.Database = database;
      sourceAlias = default( TBoldSQLAliasReference ) ;
      subAlias = default( TBoldSQLAliasReference ) ;
      if (!HasMappingStruct)
      {
        // With no mapping structure of its own, the work goes to the same member's mapper in each
        // direct subclass, which recurses again if it too lacks one; the cast requires those
        // mappers to be of this type.
        subClassCount = ObjectPersistenceMapper.DirectSubClasses.Count;
        for (subClassIndex = 0; subClassIndex < subClassCount; subClassIndex++)
        {
          // The member index is looked up through the subclass mapper, as the subclass member index
          // can differ from this one's.
          subMemberIndex = ObjectPersistenceMapper.DirectSubClasses[subClassIndex][MemberIndex];
          ((TBoldEmbeddedSingleLinkDefaultMapper)ObjectPersistenceMapper.DirectSubClasses[subClassIndex].MemberPersistenceMappers[subMemberIndex]).FetchLinkedObjects(context.Database, context.SourceList, context.ResultList, condition, context.NameSpace);
        }
      }
      else
      {
        // First pass finds link values that end: the source row joins the root class main table on
        // keys and start timestamp to get the version's stop timestamp, and the NOT EXISTS
        // subquery drops rows where the same object keeps the same link value in a version
        // starting at stop + 1.
        sourceQuery = CreateSourceQuery(ref context, this, ref sourceAlias);
        subQuery = CreateNotExistsSubQuery(ref context, this, sourceQuery, sourceAlias, ref subAlias);
        mainAlias = AddMainAliasJoin(this, sourceQuery, sourceAlias);
        // Must follow CreateNotExistsSubQuery, which assigns subAlias; the condition goes into the
        // subquery so it correlates with the outer main alias.
        AddTimestampCondition(subQuery, mainAlias, subAlias);
        sourceQuery.AddColumnToRetrieve(mainAlias.GetColumnReference(BoldPMDefs.TIMESTAMPSTOPCOLUMNNAME));
        // Offset 1 stamps each id one tick after the stop, so a version stopping at 41 yields an
        // id at 42.
        ExecuteQueryAndCollectIds(this, ref context, sourceQuery, 1);
        // Second pass finds link values that begin: the main alias now joins the subquery's alias,
        // so the subquery looks for a version of the same object with the same link value stopping
        // at start - 1; rows without one are returned with their own start timestamp and offset 0.
        sourceQuery = CreateSourceQuery(ref context, this, ref sourceAlias);
        subQuery = CreateNotExistsSubQuery(ref context, this, sourceQuery, sourceAlias, ref subAlias);
        mainAlias = AddMainAliasJoin(this, subQuery, subAlias);
        AddTimestampCondition(subQuery, mainAlias, sourceAlias);
        sourceQuery.AddColumnToRetrieve(sourceAlias.GetColumnReference(BoldPMDefs.TIMESTAMPSTARTCOLUMNNAME));
        ExecuteQueryAndCollectIds(this, ref context, sourceQuery, 0);
      }
    }
    
    internal  TSTRING GetSystemPersistenceMapper(  )
    {
      TSTRING result = default( TSTRING ) ;
      // Returns the SQL name of the first column reference, which MainColumnName exposes;
      // ColumnReferences must already be filled.
      result = ColumnReferences[0].Column.SQLName;
      return result;
    }
    
    internal  TINTEGER GetOtherEndMemberIndex(  )
    {
      TINTEGER result = default( TINTEGER ) ;
      // Translates the raw member position into the index the other end's object mapper uses.
      result = OtherEndObjectMapper[OtherEndMemberIndex];
      return result;
    }
    
    protected   internal override  TSTRING GetColumnTypeAsSQL( TINTEGER ColumnIndex )
    {
      TSTRING Result = default( TSTRING ) ;
      TINTEGER FallbackSize;
      FallbackSize = (TINTEGER)255;
      // Key columns come first, then the order column: with a two-column key, indices 0 and 1 take
      // the key mappers' types (255 as fallback size), index 2 takes the order column's type if
      // one exists, and any other index throws EBoldBadColumnIndex.
      if (ColumnIndex < Key.KeyMappers.Count)
      {
        Result = ((ISingleColumnAttributemapping)(Key.KeyMappers[ColumnIndex])).ColumnType(FallbackSize);
      }
      else if (ColumnIndex == Key.KeyMappers.Count && OrderColumn != null)
      {
        Result = OrderColumn.Column.SQLType;
      }
      else
        throw new EBoldBadColumnIndex(Elrevia.Delphi.Units.System.LoadResString(typeof(BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sUnknownColumn"), new System.Object[] {this.GetType().Name, "GetColumnTypeAsSQL", ColumnIndex}, ExceptionOptions.Default);
      return Result;
    }
    
    protected   internal override  TINTEGER GetColumnSize( TINTEGER ColumnIndex )
    {
      TINTEGER result = default( TINTEGER ) ;
      // Every column index, valid or not, reports size 0.
      result = 0;
      return result;
    }
    
    protected   internal override  TSTRING GetInitialColumnName( TINTEGER ColumnIndex )
    {
      TSTRING result = default( TSTRING ) ;
      // Only two initial names exist: index 0 is the root name and index 1 appends "_O", so a root
      // of Owner gives Owner_O; any other index throws.
      switch (ColumnIndex)
      {
        case (TINTEGER)(0):
          result = InitialColumnRootName;
          break;
        case (TINTEGER)(1):
          result = InitialColumnRootName + "_O";
          break;
        default:
          throw new EBoldBadColumnIndex(Elrevia.Delphi.Units.System.LoadResString(typeof(BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sUnknownColumn"), new System.Object[] {this.GetType().Name, "GetInitialColumnName", ColumnIndex}, ExceptionOptions.Default);
      }
      return result;
    }
    
    protected   internal override  BOOLEAN CompareFields( Elrevia.Eco.DataRepresentation.ObjectContents ObjectContent, Elrevia.Eco.Persistence.Connection.IField[] Fields, Elrevia.Eco.DataRepresentation.Datablock ValueSpace, Elrevia.Eco.DataRepresentation.IdTranslationList TranslationList )
    {
      BOOLEAN result = default( BOOLEAN ) ;
      TOBJECTID Head;
      SingleAssociationEnd LValue;
      LValue = (SingleAssociationEnd)this.GetValue(ObjectContent);
      // Reads the stored reference with the other end's id key, using Int32.MaxValue as the
      // timestamp of the built id.
      Head = OtherEndObjectMapper.IdMapper.IdFromFields(Fields, OtherEndObjectMapper.IdKey.KeyMappers, OtherEndObjectMapper.TopSortedIndex, System.Int32.MaxValue);
      if ((object)Head == null)
      {
        // A null stored reference matches only an empty member, and a non-null one only an equal
        // id.
        result = !((object)LValue.Id != null);
      }
      else if ((object)LValue.Id == null)
      {
        result = false;
      }
      else
      {
        result = Head.Equals(LValue.Id);
      }
      // The order number is checked only once the ids agree; with both ids null there is no order
      // to compare, so the fields match. The order field sits right after the key columns.
      if (result && ContainsOrderingInfo)
      {
        if ((object)LValue.Id == null)
        {
          result = true;
        }
        else
        {
          result = Fields[Key.KeyColumnCount].AsInt32 == LValue.OrderNo;
        }
      }
      return result;
    }
    
    protected   internal override  TBoldObjectPersistenceMapper GetOtherEndObjectMapper(  )
    {
      TBoldObjectPersistenceMapper result = default( TBoldObjectPersistenceMapper ) ;
      result = this[OtherEndObjectPMIndex];
      return result;
    }

    protected   internal override  TSTRING MapDefaultDbValue( TSTRING modeledValue )
    {
      TSTRING result = default( TSTRING ) ;
      result = modeledValue;
      return result;
    }
    
    protected   internal override void BuildMappingStructs( Elrevia.Eco.Persistence.ORMapping.StructuralFeatureDefinition def )
    {
      SingleLinkDefinition SLDef;
      SLDef = (SingleLinkDefinition)def;
      // The key named by the link definition must exist on the other end's mapper; it may be the
      // id key or a secondary key.
      KeyDefinition = OtherEndObjectMapper.KeyDefinitions[SLDef.KeyName];
      if (KeyDefinition == null)
        throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(Elrevia.Delphi.Units.System.LoadResString(typeof(BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_InvalidSingleLinkKeyDef"), new System.Object[] {ObjectPersistenceMapper.ExpressionName, ExpressionName, SLDef.KeyName, OtherEndObjectMapper.ExpressionName}));
      // A link through a secondary key marks both the system mapper and the owning object mapper
      // as having such links.
      if (!KeyDefinition.IsId)
      {
        SystemPersistenceMapper.HasSecondaryKeyLinks = true;
        ObjectPersistenceMapper.HasSecondaryKeyLinks = true;
      }
      // KeyDefinition is set before the base call, and the order column is added after it.
      base.BuildMappingStructs(def);
      IsLinkConstrained = SLDef.IsConstrained;
      if (Alias != null)
      {
        if (!String.IsNullOrEmpty(SLDef.OrderColumn))
        {
          // The order column is appended to the column references already present, so it follows
          // the key columns, and it becomes visible through OrderColumn and ContainsOrderingInfo.
          orderColumn = new TColumnReference(this.Alias, SystemPersistenceMapper.EnsureColumn(Alias.Table, SLDef.OrderColumn, SystemPersistenceMapper.ColumnTypeForInt32(), AllowNull, ""));
          ColumnReferences.Add(OrderColumn);
        };
        // Requests an index on the link's table over the definition's comma-separated column list.
        SystemPersistenceMapper.EnsureIndex(Alias.Table.UnquotedName, BoldUtils.BoldSeparateStringCollection(def.Columns, ",", "", ""), false, false);
      }
    }
    [Browsable(false)]
    public  BOOLEAN ContainsOrderingInfo
    {
      get
      {
        BOOLEAN result = default( BOOLEAN ) ;
        result = OrderColumn != null;
        return result;
      }
    }
    public override  void ValueToParams( Elrevia.Eco.DataRepresentation.ObjectContents ObjectContent, IDataParameter[] Params, Elrevia.Eco.DataRepresentation.IdTranslationList TranslationList, TINTEGER CurrentTimeStamp )
    {
      SingleAssociationEnd Member;
      Elrevia.Eco.DataRepresentation.ObjectId ObjectId;
      Elrevia.Eco.Persistence.IKeyMapper KeyMapper;
      Member = (SingleAssociationEnd)GetEnsuredValue(ObjectContent);
      // A referenced id is written as the id TranslationList maps it to; a null reference passes
      // null to the key mapper.
      if ((object)Member.Id != null)
      {
        ObjectId = TranslationList.TranslateToNewId(Member.Id);
      }
      else
      {
        ObjectId = null;
      }
      // The link key decides how the id becomes parameters: the other end's id mapper for an id
      // key, otherwise the key mapper for that secondary key.
      if (!Key.IsId)
      {
        KeyMapper = OtherEndObjectMapper.GetKeyMapperForKeyDefinition(Key);
      }
      else
      {
        KeyMapper = OtherEndObjectMapper.IdMapper;
      }
      KeyMapper.IdToParameters(ObjectId, Params);
      if (ContainsOrderingInfo)
      {
        // The order number fills the parameter right after the key parameters, at index
        // Key.KeyColumnCount.
        SystemPersistenceMapper.Int32Mapper.ValueToParameter(TBoxedInteger.Box(Member.OrderNo), Params[Key.KeyColumnCount]);
      }
    }
    
    public override  void ValueFromFields( Elrevia.Eco.DataRepresentation.ObjectContents ObjectContent, TInexactIdList RequiresExactification, params IField[] Fields )
    {
      SingleAssociationEnd Member;
      Elrevia.Eco.DataRepresentation.ObjectId RefId;
      TINTEGER RefOrderNo;
      Elrevia.Eco.Persistence.IKeyMapper KeyMapper;
      if (ContainsOrderingInfo)
      {
        RefOrderNo = Fields[KeyDefinition.KeyColumnCount].AsInt32;
      }
      else
      {
        // Without an order column the order number is -1.
        RefOrderNo = -1;
      }
      if (!Key.IsId)
      {
        KeyMapper = OtherEndObjectMapper.GetKeyMapperForKeyDefinition(Key);
      }
      else
      {
        KeyMapper = OtherEndObjectMapper.IdMapper;
      }
      // The referenced id takes the loading object's timestamp.
      RefId = KeyMapper.IdFromFields(Fields, Key.KeyMappers, OtherEndObjectMapper.TopSortedIndex, ObjectContent.ObjectId.Timestamp);
      if ((object)RefId != null)
      {
        // An id read through a secondary key, or one whose other end has subclasses, does not yet
        // name an exact object or class, so it is queued for exactification.
        if (OtherEndObjectMapper.HasSubClasses || (!Key.IsId))
        {
          RequiresExactification.Add(new TInexactId(RefId, Key, SystemPersistenceMapper));
        }
      }
      // The member is set even when RefId is null, which records an empty link.
      Member = new SingleAssociationEnd(RefId, RefOrderNo);
      ObjectContent.SetMember(MemberIndex, Member);
    }

    public   TBoldEmbeddedSingleLinkDefaultMapper( TMoldMember moldMember, SingleLinkDefinition SingleLinkDef, TMoldClass moldClass, TBoldObjectPersistenceMapper Owner, [In] TINTEGER MemberIndex, IStructuralFeature StructuralFeature ) : base(moldMember, moldClass, Owner, MemberIndex, StructuralFeature)
    {
      TMoldRole Link;
      TMoldClass OtherEndOfRoleClass;
      Link = (TMoldRole)moldMember;
      OtherEndOfRoleClass = Link.OtherEnd.MoldClass;
      if (SingleLinkDef != null)
      {
        // A definition without a resolved key is a mapping error; the message differs depending on
        // whether the named class exists in the model at all.
        if (SingleLinkDef.Key == null)
        {
          if (moldClass.Model.Classes.get_ItemsByName(SingleLinkDef.ClassName) == null)
          {
            throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(Elrevia.Delphi.Units.System.LoadResString(typeof(BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_InvalidSingleLinkKeyDefClass"), new System.Object[] {ObjectPersistenceMapper.ExpressionName, ExpressionName, SingleLinkDef.ClassName, SingleLinkDef.KeyName, SingleLinkDef.ClassName}));
          }
          else
          {
            throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(Elrevia.Delphi.Units.System.LoadResString(typeof(BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sInvalidMapping_InvalidSingleLinkKeyDef"), new System.Object[] {ObjectPersistenceMapper.ExpressionName, ExpressionName, SingleLinkDef.KeyName, SingleLinkDef.ClassName}));
          }
        }
        else
        {
          // A two-column key signature with an ordered other end gives a SignatureSize of 3.
          if (Link.OtherEnd.EffectiveOrdered)
          {
            SignatureSize = SingleLinkDef.Key.Signature.Count + 1;
          }
          else
          {
            SignatureSize = SingleLinkDef.Key.Signature.Count;
          }
        }
      }
      // Storage in the object is kept only for Normal and InnerLink roles.
      fIsStoredInObject = (IsStoredInObject && (Link.RoleType == Elrevia.Eco.UmlRt.AssociationEndKind.Normal || Link.RoleType == Elrevia.Eco.UmlRt.AssociationEndKind.InnerLink));
      OtherEndTopSortedIndex = OtherEndOfRoleClass.TopSortedIndex;
      HasNoSubClasses = OtherEndOfRoleClass.SubClasses.Count == 0;
      OtherEndMemberIndex = OtherEndOfRoleClass.AllBoldMembers.IndexOf(Link.OtherEnd);
      // True when the role is declared on a class other than the one being mapped.
      InheritedFromSuperClass = !object.Equals(Link.MoldClass, moldClass);
    }
    [Browsable(false)]
    public  TINTEGER OtherEndObjectPMIndex
    {
      get
      {
        TINTEGER result = default( TINTEGER ) ;
        result = OtherEndTopSortedIndex;
        return result;
      }
    }
    
    [Browsable(false)]
    public  TINTEGER OtherEndMemberPMIndex
    {
      get
      {
        TINTEGER result = default( TINTEGER ) ;
        result = GetOtherEndMemberIndex();
        return result;
      }
    }
    [Browsable(false)]
    public  BOOLEAN OtherEndExact
    {
      get
      {
        BOOLEAN result = default( BOOLEAN ) ;
        result = HasNoSubClasses;
        return result;
      }
    }
    [Browsable(false)]
    public  BOOLEAN IsInherited
    {
      get
      {
        BOOLEAN result = default( BOOLEAN ) ;
        result = InheritedFromSuperClass;
        return result;
      }
    }
    [Browsable(false)]
    public  TSTRING MainColumnName
    {
      get
      {
        TSTRING result = default( TSTRING ) ;
        result = this.GetSystemPersistenceMapper();
        return result;
      }
    }
    [Browsable(false)]
    public  TColumnReference OrderColumn
    {
      get
      {
        TColumnReference result = default( TColumnReference ) ;
        result = orderColumn;
        return result;
      }
    }
    [Browsable(false)]
    public  TKeyDefinition Key
    {
      get
      {
        TKeyDefinition result = default( TKeyDefinition ) ;
        result = KeyDefinition;
        return result;
      }
    }
    [Browsable(false)]
    public  BOOLEAN IsConstrained
    {
      get
      {
        BOOLEAN result = default( BOOLEAN ) ;
        result = IsLinkConstrained;
        return result;
      }
    }
    static  TBoldEmbeddedSingleLinkDefaultMapper()
    {
      // Forces the class constructor of BoldPMappersLinkDefault to run before this type is used.
      RuntimeHelpers.RunClassConstructor(typeof(BoldPMappersLinkDefault).TypeHandle);
    }
    
    /// <summary>
    /// Each row must hold the link's key columns first, with the timestamp column directly after
    /// them.
    /// </summary>
    private static  void ExecuteQueryAndCollectIds([In] TBoldEmbeddedSingleLinkDefaultMapper mapper, [In] ref MappingContext context, TBoldSQLQuery query, TINTEGER timeStampOffset )
    {
      TINTEGER columnIndex;
      TINTEGER keyColumnCount;
      TINTEGER timeStamp;
      TOBJECTID id;
      Elrevia.Eco.Persistence.Connection.IQuery dbQuery;
      StringCollection sql;
      Elrevia.Eco.Persistence.Connection.IField[] fields;
      dbQuery = context.Database.GetQuery();
      sql = new StringCollection();
      try
      {
        query.GenerateSQL(sql);
        dbQuery.AssignSqlText(BoldUtils.StringCollectionToString(sql));
        query.Params.TransferParams(dbQuery);
        dbQuery.Open();
        while (!(dbQuery.Eof))
        {
          timeStamp = dbQuery[mapper.ObjectPersistenceMapper.IdKey.KeyColumnCount].AsInt32;
          // Int32.MaxValue marks a version that never stopped; such rows yield no id.
          if (timeStamp != System.Int32.MaxValue)
          {
            keyColumnCount = mapper.ObjectPersistenceMapper.IdKey.KeyColumnCount;
            fields = new Elrevia.Eco.Persistence.Connection.IField[System.Math.Max(keyColumnCount, 0)];
            for (columnIndex = 0; columnIndex < keyColumnCount; columnIndex++)
            {
              fields[columnIndex] = dbQuery[columnIndex];
            }
            // The id is built from the link columns with the other end's key mappers and class
            // index, stamped with the row's timestamp plus the offset.
            id = mapper.ObjectPersistenceMapper.IdMapper.IdFromFields(fields, mapper.OtherEndObjectMapper.IdKey.KeyMappers, mapper.OtherEndObjectMapper.TopSortedIndex, timeStamp + timeStampOffset);
            context.ResultList.Add(id);
            // When the other end has subclasses, each id is exactified on its own at its own
            // timestamp, and the translation is applied to the whole result list.
            if (!(mapper.OtherEndExact))
            {
              TInexactIdList inexactIds = new TInexactIdList();
              inexactIds.Add(new TInexactId(id, mapper.OtherEndObjectMapper.IdKey, mapper.SystemPersistenceMapper));
              IdTranslationList translationList = new IdTranslationList();
              mapper.SystemPersistenceMapper.Exactify(context.Database, inexactIds, translationList, timeStamp + timeStampOffset);
              context.ResultList.ApplyTranslationList(translationList);
            }
          }
          dbQuery.Next();
        }
        dbQuery.Close();
      }
      finally
      {
        // The query goes back to the database in every case, but is closed only when the loop
        // completes.
        context.Database.ReleaseQuery(dbQuery);
      }
    }
    
    private static  TBoldSQLQuery CreateSourceQuery( [In] ref MappingContext context, [In] TBoldEmbeddedSingleLinkDefaultMapper mapper, ref TBoldSQLAliasReference sourceAlias )
    {
      TBoldSQLQuery result = default( TBoldSQLQuery ) ;
      TBoldSQLColumnReference Ref;
      result = new TBoldSQLQuery(TBoldSQLQueryMode.qmSelect, mapper.SystemPersistenceMapper.PSSystemDescription, mapper.SystemPersistenceMapper.SQLDataBaseConfig, context.NameSpace);
      // Historic rows are included so that earlier versions of each link can be matched.
      result.IgnoreHistoricObjects = false;
      sourceAlias = result.AddAliasReference(mapper.Alias);
      Ref = sourceAlias.GetColumnReference(mapper.ColumnReferences[0].Column.SQLName);
      result.AddColumnToRetrieve(Ref);
      // Restricts rows to those whose link column holds an id from the source list.
      result.AddWCF(TBoldSQLWCFBinaryInfix.CreateWCFForIdCollection(Ref, context.SourceList));
      return result;
    }
    
    private static  void AddJoinOnKeys( TBoldSQLAliasReference firstAlias, TBoldSQLAliasReference secondAlias, TBoldSQLQuery query )
    {
      TKeyJoinPair Pair;
      TINTEGER columnIndex;
      TINTEGER columnCount;
      // The key pair gives matching columns on both aliases; they are joined column by column in
      // order, and a missing pair throws NotImplementedException.
      Pair = firstAlias.AliasDefinition.FindJoinKey(secondAlias.AliasDefinition);
      if ((Pair != null))
      {
        columnCount = Pair.Key1.KeyColumns.Count;
        for (columnIndex = 0; columnIndex < columnCount; columnIndex++)
        {
          query.AddJoin(firstAlias.GetColumnReference(Pair.Key1.KeyColumns[columnIndex].Column.SQLName), secondAlias.GetColumnReference(Pair.Key2.KeyColumns[columnIndex].Column.SQLName));
        }
      }
      else
        throw new NotImplementedException(BoldUtils.Format(Elrevia.Delphi.Units.System.LoadResString(typeof(BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sUnableToFindAJoinBetweenAliases"), new System.Object[] {firstAlias.AliasName, secondAlias.AliasName}));
    }
    
    private static  TBoldSQLQuery CreateNotExistsSubQuery( [In] ref MappingContext context, [In] TBoldEmbeddedSingleLinkDefaultMapper mapper, TBoldSQLQuery outerQuery, TBoldSQLAliasReference outerAlias, ref TBoldSQLAliasReference subAlias )
    {
      TBoldSQLQuery result = default( TBoldSQLQuery ) ;
      result = new TBoldSQLQuery(TBoldSQLQueryMode.qmSelect, mapper.SystemPersistenceMapper.PSSystemDescription, mapper.SystemPersistenceMapper.SQLDataBaseConfig, context.NameSpace);
      result.IgnoreHistoricObjects = false;
      subAlias = result.AddAliasReference(mapper.Alias);
      // The subquery row must hold the same link value as the outer row and join it on the key
      // pair found between the two aliases.
      result.AddJoin(subAlias.GetColumnReference(mapper.ColumnReferences[0].Column.SQLName), outerAlias.GetColumnReference(mapper.ColumnReferences[0].Column.SQLName));
      AddJoinOnKeys(subAlias, outerAlias, result);
      // The subquery is attached to the outer query as NOT EXISTS; callers add the timestamp
      // condition afterwards.
      outerQuery.AddWCF(new TBoldSQLWCFUnaryPrefix(new TBoldSQLWCFExists(result, subAlias), "not"));
      return result;
    }
    
    private static  TBoldSQLAliasReference AddMainAliasJoin( [In] TBoldEmbeddedSingleLinkDefaultMapper mapper, TBoldSQLQuery query, TBoldSQLAliasReference alias )
    {
      TBoldSQLAliasReference result = default( TBoldSQLAliasReference ) ;
      // The root class main table supplies the version's timestamps; it is joined on keys and
      // equal start timestamps so it matches the same version as alias.
      result = query.AddAliasReference(mapper.SystemPersistenceMapper.RootClassObjectPersistenceMapper.MainAlias);
      AddJoinOnKeys(result, alias, query);
      query.AddJoin(result.GetColumnReference(BoldPMDefs.TIMESTAMPSTARTCOLUMNNAME), alias.GetColumnReference(BoldPMDefs.TIMESTAMPSTARTCOLUMNNAME));
      return result;
    }
    
    private static  void AddTimestampCondition( TBoldSQLQuery query, TBoldSQLAliasReference stopAlias, TBoldSQLAliasReference startAlias )
    {
      TBoldSQLColumnReference _RightRef;
      TBoldSQLColumnReference _LeftRef;
      _RightRef = startAlias.GetColumnReference(BoldPMDefs.TIMESTAMPSTARTCOLUMNNAME);
      _LeftRef = stopAlias.GetColumnReference(BoldPMDefs.TIMESTAMPSTOPCOLUMNNAME);
      // Adds startAlias.start = stopAlias.stop + 1, which pairs a version with the one directly
      // after it, so a stop of 41 matches a start of 42.
      query.AddWCF(new TBoldSQLWCFBinaryInfix(new TBoldSQLWCFColumnRef(_RightRef), new TBoldSQLWCFBinaryInfix(new TBoldSQLWCFColumnRef(_LeftRef), new TBoldSQLWCFInteger(1), "+"), "="));
    }
  }
  
  #pragma warning restore 108					// Restore CS0108 warning
}
