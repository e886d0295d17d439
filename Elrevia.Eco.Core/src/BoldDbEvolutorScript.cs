/*
 * Builds and runs SQL statements that reshape stored data during a database schema evolution, with
 * one operation object per statement. Each operation keeps the aliases, columns and class
 * definition it was constructed with. When Execute is called, it assembles the SQL text from
 * quoted table and column names, logs a message through the owning script and passes the text to
 * Script.ExecuteDatabaseCommand. Type discriminators and the class's type conditions supply the
 * WHERE clauses that limit copies, updates and deletes to the rows of one class. TBoldMoveData
 * objects form a singly linked chain through AlsoMoveData, and both TBoldMoveData.Execute and
 * TBoldCopyInstances.Execute walk that chain to add columns to a single statement.
 */
namespace Elrevia.Eco.Internal
{
  using System;
  using System.ComponentModel;
  using System.Collections;
  using System.Collections.Specialized;
  using System.Runtime.InteropServices;
  using Elrevia.Delphi;
  using Elrevia.Eco.Internal.Units;
  using Elrevia.Eco.Persistence.ORMapping;
  
  /// <summary>
  /// Copies the rows of one class from the source alias table into the target alias table with a
  /// single INSERT ... SELECT. The statement carries the key columns, the type discriminators both
  /// aliases share, and any columns from the attached MoveData chain.
  /// </summary>
  [TUnitNameAttribute("Elrevia.Eco.Internal.BoldDbEvolutorScript")]
  public class TBoldCopyInstances : TBoldTwoTableOperation
  {
    
    /// <summary>
    /// Used only in the log message that Execute writes.
    /// </summary>
    private string expressionName;
    
    /// <summary>
    /// Head of an optional AlsoMoveData chain whose columns are added to the same INSERT; it may be
    /// left null, and then only keys and discriminators are copied.
    /// </summary>
    private TBoldMoveData moveData;
    
    /// <summary>
    /// Its type conditions decide which source rows the WHERE clause admits, both for the main
    /// source table and for any joined move-data tables.
    /// </summary>
    private ClassDefinition targetClassDef;
    
    public TBoldCopyInstances(TBoldDataBaseEvolutorScript Script, [In()] string ExpressionName, AliasDefinition SourceAlias, 
            AliasDefinition TargetAlias, ClassDefinition TargetClassDef) : 
            base(Script, SourceAlias, TargetAlias)
    {
      this.expressionName = ExpressionName;
      this.targetClassDef = TargetClassDef;
    }
    
    public void Execute()
    {
      
      Script.Log(((String)(DBEvolutorConst.sLogAddInstances)), new object[] {
              this.ExpressionName, this.TargetAlias.Table});
      // The source and target field lists must end with equal length and matching order, because
      // INSERT ... SELECT pairs columns by position; each step below adds to both lists together.
      StringCollection wVar_SourceFieldNameList = new StringCollection();
      StringCollection wVar_TargetFieldNameList = new StringCollection();
      // Tables listed here form a comma-separated FROM clause, so the joins between them come only
      // from the key equalities placed in the WHERE list.
      StringCollection wVar_SourceTableNameList = new StringCollection();
      StringCollection wVar_WherePartList = new StringCollection();
      wVar_SourceTableNameList.Add(SourceAlias.Table);
      // The common key pairs source key columns with target key columns by index, so both
      // KeyColumns lists must have the same count and order.
      KeyDefinition wVar_CommonKeyDef = SourceAlias.FindCommonKey(this.TargetAlias);
      StringCollection wVar_SourceKeyColumns = SourceAlias.Keys[wVar_CommonKeyDef.Name].KeyColumns;
      StringCollection wVar_TargetKeyColumns = this.TargetAlias.Keys[wVar_CommonKeyDef.Name].KeyColumns;
      for (int wVar_i = 0; (wVar_i <= (wVar_SourceKeyColumns.Count - 1)); wVar_i++)
      {
        // Source columns are table-qualified so that they stay unambiguous once move-data tables
        // join the FROM clause below.
        wVar_SourceFieldNameList.Add((QuoteName(SourceAlias.Table) + ("."
                        + QuoteName(wVar_SourceKeyColumns[wVar_i]))));
      }
      for (int wVar_i = 0; (wVar_i <= (wVar_TargetKeyColumns.Count - 1)); wVar_i++)
      {
        wVar_TargetFieldNameList.Add(QuoteName(wVar_TargetKeyColumns[wVar_i]));
      }
      // Only discriminators present in both aliases, matched by Name, are copied; a target
      // discriminator with no source counterpart is left out of both column lists.
      IEnumerator wVar_TargetTypeDiscriminatorEnum = this.TargetAlias.TypeDiscriminators.GetEnumerator();
      TypeDiscriminatorImplementation wVar_SourceTypeDiscriminator;
      while (wVar_TargetTypeDiscriminatorEnum.MoveNext())
      {
        TypeDiscriminatorImplementation wVar_TargetTypeDiscriminator = ((TypeDiscriminatorImplementation)(wVar_TargetTypeDiscriminatorEnum.Current));
        wVar_SourceTypeDiscriminator = ((TypeDiscriminatorImplementation)(SourceAlias.TypeDiscriminators[wVar_TargetTypeDiscriminator.Name]));
        if ((wVar_SourceTypeDiscriminator != null))
        {
          wVar_TargetFieldNameList.Add(QuoteName(wVar_TargetTypeDiscriminator.ColumnName));
          string wVar_FieldName = (QuoteName(this.SourceAlias.Table) + ("."
                      + QuoteName(wVar_SourceTypeDiscriminator.ColumnName)));
          // An AS alias is added only when the column names differ under an ordinal,
          // case-sensitive comparison. For example, S.TYPE copied into BOLD_TYPE becomes S.TYPE AS
          // BOLD_TYPE (quoting aside).
          if ((String.CompareOrdinal(wVar_SourceTypeDiscriminator.ColumnName, wVar_TargetTypeDiscriminator.ColumnName) != 0))
          {
            wVar_FieldName = (wVar_FieldName + (" AS "
                        + QuoteName(wVar_TargetTypeDiscriminator.ColumnName)));
          }
          wVar_SourceFieldNameList.Add(wVar_FieldName);
        }
      }
      // Restricts the main source rows to those whose discriminator values match the target
      // class's type conditions.
      AddTypeConditionClauses(this, SourceAlias, wVar_WherePartList);
      TBoldMoveData wVar_MoveData = this.MoveData;
      if ((wVar_MoveData != null))
      {
        // Each link in the chain adds one source column and one target column.
        do
        {
          Script.Log(((String)(DBEvolutorConst.sLogMoveData)), new object[] {
                  wVar_MoveData.SourceAlias.Table, wVar_MoveData.SourceColumn, wVar_MoveData.TargetAlias.Table, wVar_MoveData.TargetColumn, wVar_MoveData.TargetClassDef.Name});
          // Each extra source table is joined only once. Its type conditions and its key join to
          // the main source table are added the first time the table appears, and later links from
          // the same table add only columns.
          if ((wVar_SourceTableNameList.IndexOf(wVar_MoveData.SourceAlias.Table) == -1))
          {
            AddTypeConditionClauses(this, wVar_MoveData.SourceAlias, wVar_WherePartList);
            wVar_SourceTableNameList.Add(wVar_MoveData.SourceAlias.Table);
            // The join uses the key shared by the main source alias and this link's source alias,
            // with columns paired by index. For example, with key column ID in S and M, the clause
            // is S.ID = M.ID.
            wVar_CommonKeyDef = SourceAlias.FindCommonKey(wVar_MoveData.SourceAlias);
            wVar_SourceKeyColumns = SourceAlias.Keys[wVar_CommonKeyDef.Name].KeyColumns;
            wVar_TargetKeyColumns = wVar_MoveData.SourceAlias.Keys[wVar_CommonKeyDef.Name].KeyColumns;
            for (int wVar_i = 0; (wVar_i <= (wVar_SourceKeyColumns.Count - 1)); wVar_i++)
            {
              wVar_WherePartList.Add(BoldUtils.Format("%s.%s = %s.%s", new object[] {
                          QuoteName(this.SourceAlias.Table), 
                          QuoteName(wVar_SourceKeyColumns[wVar_i]), 
                          QuoteName(wVar_MoveData.SourceAlias.Table), 
                          QuoteName(wVar_TargetKeyColumns[wVar_i])}));
            }
          }
          string wVar_FieldName = (QuoteName(wVar_MoveData.SourceAlias.Table) + ("."
                      + QuoteName(wVar_MoveData.SourceColumn)));
          // Here the names are compared case-insensitively, unlike the ordinal check used for
          // discriminator columns, so a difference in case alone gets no AS alias.
          if ((!BoldUtils.AnsiSameText(wVar_MoveData.SourceColumn, wVar_MoveData.TargetColumn)))
          {
            wVar_FieldName = (wVar_FieldName + (" AS " + QuoteName(wVar_MoveData.TargetColumn)));
          }
          wVar_SourceFieldNameList.Add(wVar_FieldName);
          wVar_TargetFieldNameList.Add(QuoteName(wVar_MoveData.TargetColumn));
          wVar_MoveData = wVar_MoveData.AlsoMoveData;
        }
        while ((wVar_MoveData != null));
      }
      // The placeholders are, in order: the target table, the target column list, the source
      // column list and the FROM table list. For source S with key ID and discriminator BOLD_TYPE
      // copied into T, the result is roughly INSERT INTO T (ID, BOLD_TYPE) SELECT S.ID,
      // S.BOLD_TYPE FROM S.
      string wVar_Statement = "INSERT INTO %s (%s) SELECT %s FROM %s";
      wVar_Statement = Elrevia.Eco.Internal.Units.BoldUtils.Format(wVar_Statement, new object[] {
              this.TargetAlias.Table, 
              Elrevia.Eco.Internal.Units.BoldUtils.BoldSeparateStringCollection(wVar_TargetFieldNameList, ", ", "", ""), 
              Elrevia.Eco.Internal.Units.BoldUtils.BoldSeparateStringCollection(wVar_SourceFieldNameList, ", ", "", ""), 
              Elrevia.Eco.Internal.Units.BoldUtils.BoldSeparateStringCollection(wVar_SourceTableNameList, ", ", "", "")});
      // A WHERE clause is added only when some type condition or join exists; without one, every
      // row of every listed table takes part in the SELECT.
      if ((wVar_WherePartList.Count > 0))
      {
        wVar_Statement = (wVar_Statement 
                    + Elrevia.Eco.Internal.Units.BoldUtils.BoldSeparateStringCollection(wVar_WherePartList, " AND ", " WHERE ", ""));
      }
      Script.ExecuteDatabaseCommand(wVar_Statement);
    }
    
    [BrowsableAttribute(false)]
    public string ExpressionName
    {
      get
      {
        return this.expressionName;
      }
    }
    
    [BrowsableAttribute(false)]
    public ClassDefinition TargetClassDef
    {
      get
      {
        return this.targetClassDef;
      }
    }
    
    [BrowsableAttribute(false)]
    public TBoldMoveData MoveData
    {
      get
      {
        return this.moveData;
      }
      set
      {
        this.moveData = value;
      }
    }
    
    /// <summary>
    /// Forces the static constructor of the BoldDbEvolutorScript unit type to run before this class
    /// is first used; each class below does the same.
    /// </summary>
    static TBoldCopyInstances()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldDbEvolutorScript).TypeHandle);
    }
    
    /// <summary>
    /// Adds one Table.Column=Value clause for each discriminator of the alias for which the target
    /// class has a type condition; discriminators without one add nothing. The condition value is
    /// inserted exactly as the TypeCondition holds it.
    /// </summary>
    private static void AddTypeConditionClauses(TBoldCopyInstances self, AliasDefinition Alias, System.Collections.Specialized.StringCollection WherePartList)
    {
      string wVar_WherePart = "";
      //  add where part for discriminators.
      IEnumerator wVar_Enumerator = Alias.TypeDiscriminators.GetEnumerator();
      while (wVar_Enumerator.MoveNext())
      {
        TypeDiscriminatorImplementation wVar_TypeDiscriminator = ((TypeDiscriminatorImplementation)(wVar_Enumerator.Current));
        TypeCondition wVar_TypeCondition = self.TargetClassDef.GetTypeConditionForDiscriminator(wVar_TypeDiscriminator.Discriminator);
        if ((wVar_TypeCondition != null))
        {
          wVar_WherePart = (self.QuoteName(Alias.Table) + ("."
                        + (self.QuoteName(wVar_TypeDiscriminator.ColumnName) + ("="
                        + wVar_TypeCondition.Value))));
          WherePartList.Add(wVar_WherePart);
        }
      }
    }
  }
  
  /// <summary>
  /// Base for operations that involve a source alias and a target alias; it only stores the two
  /// aliases given at construction.
  /// </summary>
  [TUnitNameAttribute("Elrevia.Eco.Internal.BoldDbEvolutorScript")]
  public class TBoldTwoTableOperation : TBoldScriptOperation
  {
    
    private AliasDefinition sourceAlias;
    
    private AliasDefinition targetAlias;
    
    public TBoldTwoTableOperation(TBoldDataBaseEvolutorScript Script, AliasDefinition SourceAlias, AliasDefinition TargetAlias) : 
            base(Script)
    {
      this.sourceAlias = SourceAlias;
      this.targetAlias = TargetAlias;
    }
    
    [BrowsableAttribute(false)]
    public AliasDefinition SourceAlias
    {
      get
      {
        return this.sourceAlias;
      }
    }
    
    [BrowsableAttribute(false)]
    public AliasDefinition TargetAlias
    {
      get
      {
        return this.targetAlias;
      }
    }
    
    static TBoldTwoTableOperation()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldDbEvolutorScript).TypeHandle);
    }
  }
  
  /// <summary>
  /// Describes copying one column from a source alias to a target alias for the rows of a target
  /// class. Links through AlsoMoveData let one UPDATE set several columns, and the signature makes
  /// whole chains comparable.
  /// </summary>
  [TUnitNameAttribute("Elrevia.Eco.Internal.BoldDbEvolutorScript")]
  public class TBoldMoveData : TBoldTwoColumnOperation, System.IComparable
  {
    
    private ClassDefinition targetClassDef;
    
    /// <summary>
    /// Next link in the chain, or null at its end.
    /// </summary>
    private TBoldMoveData alsoMoveData;
    
    /// <summary>
    /// Builds a text key made of SourceTable-&gt;TargetTable: followed by the chain's
    /// SourceColumn-&gt;TargetColumn pairs, sorted and joined by StringCollectionToCommatext.
    /// Because the pairs are sorted, link order does not change the result: A-&gt;X then B-&gt;Y
    /// gives the same signature as B-&gt;Y then A-&gt;X. Only this object's tables appear, not
    /// those of later links.
    /// </summary>
    private string BuildSignature()
    {
      TBoldMoveData wVar_MD;
      ArrayList wVar_ColumnsCSL = new ArrayList();
      StringCollection wVar_WhereCSL;
      string wVar_Result = "";
      wVar_MD = this;
      if ((wVar_MD != null))
      {
        do
        {
          wVar_ColumnsCSL.Add((wVar_MD.SourceColumn + ("->" + wVar_MD.TargetColumn)));
          wVar_MD = wVar_MD.AlsoMoveData;
        }
        while ((wVar_MD != null));
      }
      // ArrayList.Sort uses the default comparer, so the order follows culture-sensitive string
      // comparison.
      wVar_ColumnsCSL.Sort();
      wVar_WhereCSL = new StringCollection();
      IEnumerator wVar_Enumerator = wVar_ColumnsCSL.GetEnumerator();
      while (wVar_Enumerator.MoveNext())
      {
        wVar_WhereCSL.Add(wVar_Enumerator.Current.ToString());
      }
      wVar_Result = (SourceAlias.Table + ("->" + (TargetAlias.Table + (":"
                      + Elrevia.Eco.Internal.Units.BoldUtils.StringCollectionToCommatext(wVar_WhereCSL)))));
      return wVar_Result;
    }
    
    public TBoldMoveData(TBoldDataBaseEvolutorScript Script, AliasDefinition SourceAlias, AliasDefinition TargetAlias, 
            [In()] string SourceColumn, [In()] string TargetColumn, ClassDefinition TargetClassDef) : 
            base(Script, SourceAlias, TargetAlias, SourceColumn, TargetColumn)
    {
      this.targetClassDef = TargetClassDef;
    }
    
    //  moves the data from SourceColumn to TargetColumn for all
    //  instances of TargetClassDef that are in the table(s)
    //  specified by TargetAlias, assures only rows with SourceColumn IS NOT NULL
    //  from the table(s) associated with SourceAlias are used
    public void Execute()
    {
      // Every column in the chain is read from this object's SourceAlias table and written to its
      // TargetAlias table. The linked objects contribute only their column names, and each link's
      // own aliases appear only in its log line.
      string wVar_Statement;
      TBoldMoveData wVar_MoveData;
      StringCollection wVar_SourceFieldNameList = new StringCollection();
      StringCollection wVar_TargetFieldNameList = new StringCollection();
      StringCollection wVar_AssignmentCSL = new StringCollection();
      StringCollection wVar_InnerWhereCSL = new StringCollection();
      StringCollection wVar_SourceKeyColumns;
      StringCollection wVar_TargetKeyColumns;
      StringCollection wVar_WhereCSL = new StringCollection();
      KeyDefinition wVar_CommonKeyDef;
      TypeDiscriminatorImplementation wVar_Discriminator;
      wVar_MoveData = this;
      if ((wVar_MoveData != null))
      {
        do
        {
          Script.Log(((String)(DBEvolutorConst.sLogMoveData)), new object[] {
                  wVar_MoveData.SourceAlias.Table, wVar_MoveData.SourceColumn, wVar_MoveData.TargetAlias.Table, wVar_MoveData.TargetColumn, wVar_MoveData.TargetClassDef.Name});
          // Names are stored unquoted here and quoted when the assignments are built.
          wVar_SourceFieldNameList.Add(wVar_MoveData.SourceColumn);
          wVar_TargetFieldNameList.Add(wVar_MoveData.TargetColumn);
          wVar_MoveData = wVar_MoveData.AlsoMoveData;
        }
        while ((wVar_MoveData != null));
      }
      //  to avoid being overly destructive we need to restrict the rows in the target table to
      //  only be those that are supposed to be updated.
      IEnumerator wVar_Enumerator = TargetAlias.TypeDiscriminators.GetEnumerator();
      while (wVar_Enumerator.MoveNext())
      {
        wVar_Discriminator = ((TypeDiscriminatorImplementation)(wVar_Enumerator.Current));
        // Every target discriminator needs a type condition in TargetClassDef under the same Name.
        // The column is left unqualified, so it refers to the table being updated.
        wVar_WhereCSL.Add((QuoteName(wVar_Discriminator.ColumnName) + ("=" + TargetClassDef.TypeConditions[wVar_Discriminator.Name].Value)));
      }
      //  we can do update with a simple update target
      if (BoldUtils.AnsiSameText(SourceAlias.Table, TargetAlias.Table))
      {
        // When both aliases use the same table, each target column is set from a source column of
        // the same row, for example UPDATE T SET NEWCOL = OLDCOL.
        for (int wVar_i = 0; (wVar_i <= (wVar_SourceFieldNameList.Count - 1)); wVar_i++)
        {
          wVar_AssignmentCSL.Add(BoldUtils.Format("%s = %s", new object[] {
                          QuoteName(wVar_TargetFieldNameList[wVar_i]), 
                          QuoteName(wVar_SourceFieldNameList[wVar_i])}));
        }
        wVar_Statement = Elrevia.Eco.Internal.Units.BoldUtils.Format("UPDATE %s SET %s", new object[] {
                        QuoteName(TargetAlias.Table), 
                        BoldUtils.BoldSeparateStringCollection(wVar_AssignmentCSL, ", ", "", "")});
      }
      else
      {
        //  do the complicated subselect based on the commmon key.
        wVar_CommonKeyDef = SourceAlias.FindCommonKey(TargetAlias);
        wVar_SourceKeyColumns = SourceAlias.Keys[wVar_CommonKeyDef.Name].KeyColumns;
        wVar_TargetKeyColumns = TargetAlias.Keys[wVar_CommonKeyDef.Name].KeyColumns;
        //  build where part
        for (int wVar_i = 0; (wVar_i <= (wVar_SourceKeyColumns.Count - 1)); wVar_i++)
        {
          // Source and target key columns are paired by index inside a correlated subquery, where
          // the aliases Source and Target name the two tables.
          wVar_InnerWhereCSL.Add(BoldUtils.Format("Source.%s = Target.%s", new object[] {
                          QuoteName(wVar_SourceKeyColumns[wVar_i]), 
                          QuoteName(wVar_TargetKeyColumns[wVar_i])}));
        }
        //  build assignment part
        for (int wVar_i = 0; (wVar_i <= (wVar_SourceFieldNameList.Count - 1)); wVar_i++)
        {
          // Each assigned column gets its own subquery, for example X = (SELECT A FROM S Source
          // WHERE Source.ID = Target.ID). In SQL, a target row with no matching source row
          // receives NULL, and a key that matches several source rows makes the scalar subquery
          // fail.
          wVar_AssignmentCSL.Add(BoldUtils.Format("%s = (SELECT %s FROM %s Source WHERE %s)", new object[] {
                          QuoteName(wVar_TargetFieldNameList[wVar_i]), 
                          QuoteName(wVar_SourceFieldNameList[wVar_i]), 
                          QuoteName(SourceAlias.Table), 
                          Elrevia.Eco.Internal.Units.BoldUtils.BoldSeparateStringCollection(wVar_InnerWhereCSL, " AND ", "", "")}));
        }
        wVar_Statement = Elrevia.Eco.Internal.Units.BoldUtils.Format("UPDATE %s Target SET %s", new object[] {
                        TargetAlias.Table, 
                        BoldUtils.BoldSeparateStringCollection(wVar_AssignmentCSL, ", ", "", "")});
      }
      // The discriminator filters are appended in both branches, so only rows of the target class
      // are updated.
      if ((wVar_WhereCSL.Count > 0))
      {
        wVar_Statement = (wVar_Statement 
                    + (" WHERE " + BoldUtils.BoldSeparateStringCollection(wVar_WhereCSL, " AND ", "", "")));
      }
      Script.ExecuteDatabaseCommand(wVar_Statement);
    }
    
    /// <summary>
    /// Orders move operations by their signature strings, so chains over the same tables and the
    /// same column pairs compare as equal. Passing anything that is not a TBoldMoveData, including
    /// null, throws ArgumentException.
    /// </summary>
    public int CompareTo(object o)
    {
      int result;
      if ((o is TBoldMoveData))
      {
        // Both signatures are rebuilt on every call, because Signature computes its value each
        // time rather than storing it.
        result = this.Signature.CompareTo(((TBoldMoveData)(o)).Signature);
      }
      else
      {
        throw new System.ArgumentException(((String)(DBEvolutorConst.sCannotCompareTypes)));
      }
      return result;
    }
    
    [BrowsableAttribute(false)]
    public ClassDefinition TargetClassDef
    {
      get
      {
        return this.targetClassDef;
      }
    }
    
    [BrowsableAttribute(false)]
    public string Signature
    {
      get
      {
        return this.BuildSignature();
      }
    }
    
    [BrowsableAttribute(false)]
    public TBoldMoveData AlsoMoveData
    {
      get
      {
        return this.alsoMoveData;
      }
      set
      {
        this.alsoMoveData = value;
      }
    }
    
    static TBoldMoveData()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldDbEvolutorScript).TypeHandle);
    }
  }
  
  /// <summary>
  /// Adds a source column name and a target column name to the two-alias base; both are stored as
  /// given.
  /// </summary>
  [TUnitNameAttribute("Elrevia.Eco.Internal.BoldDbEvolutorScript")]
  public class TBoldTwoColumnOperation : TBoldTwoTableOperation
  {
    
    private string sourceColumn;
    
    private string targetColumn;
    public TBoldTwoColumnOperation(TBoldDataBaseEvolutorScript Script, AliasDefinition SourceAlias, AliasDefinition TargetAlias, 
            [In()] string SourceColumn, [In()] string TargetColumn) : 
            base(Script, SourceAlias, TargetAlias)
    {
      this.sourceColumn = SourceColumn;
      this.targetColumn = TargetColumn;
    }
    
    [BrowsableAttribute(false)]
    public string SourceColumn
    {
      get
      {
        return this.sourceColumn;
      }
    }
    
    [BrowsableAttribute(false)]
    public string TargetColumn
    {
      get
      {
        return this.targetColumn;
      }
    }
    
    static TBoldTwoColumnOperation()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldDbEvolutorScript).TypeHandle);
    }
  }
  
  /// <summary>
  /// Deletes the rows of one class from an alias table, filtered by that alias's type
  /// discriminators.
  /// </summary>
  [TUnitNameAttribute("Elrevia.Eco.Internal.BoldDbEvolutorScript")]
  public class TBoldDeleteInstances : TBoldTableOperation
  {
    
    private ClassDefinition classDef;
    
    public TBoldDeleteInstances(TBoldDataBaseEvolutorScript Script, ClassDefinition ClassDef, AliasDefinition Alias) : 
            base(Script, Alias)
    {
      this.classDef = ClassDef;
    }
    
    public void Execute()
    {
      Script.Log(((String)(DBEvolutorConst.sLogDeleteInstances)), new object[] {
              ClassDef.Name, Alias.Table});
      string wVar_Statement = Elrevia.Eco.Internal.Units.BoldUtils.Format("DELETE FROM %s", new object[] {
                      QuoteName(Alias.Table)});
      // The first discriminator clause is prefixed with WHERE, and each later one with AND.
      string wVar_WherePart = " WHERE ";
      bool wVar_HasFinal = false;
      // With no discriminators the statement stays DELETE FROM table with no filter, HasFinal
      // stays false, and the warning below is logged before the command runs.
      if ((Alias.TypeDiscriminators.Count > 0))
      {
        IEnumerator wVar_Enumerator = Alias.TypeDiscriminators.GetEnumerator();
        while (wVar_Enumerator.MoveNext())
        {
          wVar_Statement = (wVar_Statement + wVar_WherePart);
          TypeDiscriminatorImplementation wVar_TypeDiscriminator = ((TypeDiscriminatorImplementation)(wVar_Enumerator.Current));
          TypeCondition wVar_TypeCondition = ClassDef.GetTypeConditionForDiscriminator(wVar_TypeDiscriminator.Discriminator);
          // HasFinal becomes true as soon as any discriminator's condition is final; with one
          // non-final and one final condition, the result is true.
          wVar_HasFinal = (wVar_HasFinal | wVar_TypeCondition.IsFinal);
          wVar_Statement = (wVar_Statement + (QuoteName(wVar_TypeDiscriminator.ColumnName) + ("="
                          + wVar_TypeCondition.Value)));
          wVar_WherePart = " AND ";
        }
      }
      // The warning is only logged; the delete is executed either way.
      if (!wVar_HasFinal)
      {
        Script.Log(((String)(DBEvolutorConst.sLogWarning_UnsafeDelete)), new object[] {
                ClassDef.Name, Alias.Table});
      }
      Script.ExecuteDatabaseCommand(wVar_Statement);
    }
    
    [BrowsableAttribute(false)]
    public ClassDefinition ClassDef
    {
      get
      {
        return this.classDef;
      }
    }
    
    static TBoldDeleteInstances()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldDbEvolutorScript).TypeHandle);
    }
  }
  
  /// <summary>
  /// Base for operations on a single alias; it stores that alias for derived classes.
  /// </summary>
  [TUnitNameAttribute("Elrevia.Eco.Internal.BoldDbEvolutorScript")]
  public class TBoldTableOperation : TBoldScriptOperation
  {
    
    private AliasDefinition alias;
    
    public TBoldTableOperation(TBoldDataBaseEvolutorScript Script, AliasDefinition Alias) : 
            base(Script)
    {
      this.alias = Alias;
    }
    
    [BrowsableAttribute(false)]
    public AliasDefinition Alias
    {
      get
      {
        return this.alias;
      }
    }
    
    static TBoldTableOperation()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldDbEvolutorScript).TypeHandle);
    }
  }
  
  /// <summary>
  /// Drops a named index on a given table.
  /// </summary>
  [TUnitNameAttribute("Elrevia.Eco.Internal.BoldDbEvolutorScript")]
  public class TBoldDropIndex : TBoldScriptOperation
  {
    
    private string indexName;
    
    private string tableName;
    public TBoldDropIndex(TBoldDataBaseEvolutorScript Script, [In()] string IndexName, string TableName) : 
            base(Script)
    {
      this.indexName = IndexName;
      this.tableName = TableName;
    }
    
    public void Execute()
    {
      Script.Log(((String)(DBEvolutorConst.sLogDropIndex)), new object[] {
              IndexName});
      // The SQL comes from Script.db.GetDropIndexQuery, which receives the table and index names
      // already quoted, so that object decides the form of the statement.
      Script.ExecuteDatabaseCommand(Script.db.GetDropIndexQuery(QuoteName(TableName), QuoteName(IndexName)));
    }
    
    [BrowsableAttribute(false)]
    public string IndexName
    {
      get
      {
        return this.indexName;
      }
    }
    
    [BrowsableAttribute(false)]
    public string TableName
    {
      get
      {
        return this.tableName;
      }
    }
    
    static TBoldDropIndex()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldDbEvolutorScript).TypeHandle);
    }
  }
}
