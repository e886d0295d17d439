/*
 * Three sealed classes each use a static constructor to force a fixed list of other types' class
 * constructors to run in a set order, then call their own empty Initialize method. BoldSQLQuery
 * and BoldPSDescriptionsSQL do nothing beyond that initialization ordering and hold private static
 * fields of their element types in private nested classes. BoldPMapperElements also maps the
 * column references of a mapping onto the matching fields of an executed query.
 * BoldPSDescriptionsSQL also holds integer description ids and index slots, and gates SQL metadata
 * trace output behind a logging switch.
 */
using Name = System.String;
using Attributes = System.String;
using Text = System.String;
using Elements = System.Collections.IList;
using Comment = System.String;
using Source = System.String;
using Type = System.String;
using QualifiedName = System.String;
using UnquotedName = System.String;
using QuotedName = System.String;
using SchemaName = System.String;
using TemporalName = System.String;
using Token = System.String;
using TableReference = System.String;
using TableName = System.String;
using System;

using Elrevia.Delphi;
using Elrevia.Delphi.Units;
using Elrevia.Delphi.Classes;
using Elrevia.Eco.Internal.Units;
using System.Diagnostics;


using Elrevia.Eco.Logging;

namespace Elrevia.Eco.Internal.Units
{
public sealed class BoldSQLQuery
{
    /// <summary>
    /// RunClassConstructor runs a type's static initializer if it has not already run, so these
    /// calls make the listed types initialize before InitializeQuery, in this order, regardless of
    /// which member first touches BoldSQLQuery.
    /// </summary>
    static BoldSQLQuery()
    {
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldPMDefs).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldPMapperElements).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldPSDescriptionsSQL).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldPortTemp).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldUtils).TypeHandle);
        InitializeQuery();
    }
    /// <summary>
    /// Empty body, so calling it only guarantees that the static constructor above has run.
    /// </summary>
    public static void InitializeQuery() {}

    /// <summary>
    /// One private static field per SQL query element type; being private to a private nested
    /// class, they are reachable only from code inside SqlQueryParts, and each holds its type's
    /// default value unless assigned there.
    /// </summary>
    private static class SqlQueryParts
    {
        private static TBoldSQLQueryMode queryMode;
        private static TBoldSqlQueryParameter queryParameter;
        private static TBoldSqlQueryParameterList queryParameterList;
        private static TBoldSQLJoin join;
        private static TBoldSQLAliasReference aliasReference;
        private static TBoldSQLColumnReference columnReference;
        private static TBoldSqlWCF wcf;
        private static TBoldSQLWCFBinary wcfBinary;
        private static TBoldSQLWCFBinaryInfix wcfBinaryInfix;
        private static TBoldSQLWCFBinaryPrefix wcfBinaryPrefix;
        private static TBoldSQLWCFUnary wcfUnary;
        private static TBoldSQLWCFUnaryPrefix wcfUnaryPrefix;
        private static TBoldSQLWCFUnaryPostfix wcfUnaryPostfix;
        private static TBoldSQLWCFString wcfString;
        private static TBoldSQLWCFLiteralString wcfLiteralString;
        private static TBoldSQLWCFInteger wcfInteger;
        private static TBoldSQLWCFFloat wcfFloat;
        private static TBoldSQLWCFDate wcfDate;
        private static TBoldSQLWCFTime wcfTime;
        private static TBoldSQLWCFColumnRef wcfColumnRef;
        private static TBoldSQLWCFJoin wcfJoin;
        private static TBoldSQLWCFWithQuery wcfWithQuery;
        private static TBoldSQLWCFExists wcfExists;
        private static TBoldSQLWCFInQuery wcfInQuery;
        private static TBoldSQLWCFGroupFunction wcfGroupFunction;
        private static TBoldSQLWCFSize wcfSize;
        private static TBoldSQLWCFGroupFunctionWithColumn wcfGroupFunctionWithColumn;
        private static TBoldSQLWCFGenericExpression wcfGenericExpression;
        private static TBoldSQLNameSpace nameSpace;
        private static TBoldSQLQuery query;
        private static TBoldSqlAliasReferenceList aliasReferenceList;
    }
}
public sealed class BoldPMapperElements
{
    /// <summary>
    /// Forces these types to initialize in order before InitializeMappers, the same pattern
    /// BoldSQLQuery uses.
    /// </summary>
    static BoldPMapperElements()
    {
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldPMDefs).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldPSDescriptionsSQL).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldUtils).TypeHandle);
        InitializeMappers();
    }
	/// <summary>
	/// Returns one field per column reference, in the same order: three references yield a
	/// three-slot array where slot i is the query field named by reference i's unquoted column
	/// name. Query must also implement IDataSet, or the cast inside the loop throws
	/// InvalidCastException on the first reference.
	/// </summary>
	public static Elrevia.Eco.Persistence.Connection.IField[] ExtractFields(Elrevia.Eco.Persistence.Connection.IQuery Query, TColumnReferenceCollection ColumnReferences)
    {
        int i;
        int upper_bound;
        Elrevia.Eco.Persistence.Connection.IField[] Result = default;
        Elrevia.Eco.Persistence.Connection.IField[] oldArray, newArray;
        int oldLength, newLength;

        // Result starts null, so this block always produces a fresh array of exactly Count slots
        // with nothing copied into it; a negative count would give length zero.
        newLength = ColumnReferences.Count;
        oldArray = Result;
        oldLength = (newLength < 0) ? 0 : newLength;
        newArray = new Elrevia.Eco.Persistence.Connection.IField[oldLength];
        if (newLength > 0 && oldArray != null)
        {
            int copyLength;
            copyLength = oldArray.Length;
            if (copyLength > newLength)
                copyLength = newLength;
            if (copyLength > 0)
                System.Array.Copy(oldArray, newArray, copyLength);
        }
        Result = newArray;

        // With an empty collection the upper bound is -1, the loop body never runs, and an empty
        // array is returned.
        upper_bound = ColumnReferences.Count - 1;
        for (i = 0; i <= upper_bound; ++i)
        {
            // The column's UnquotedName is the lookup key, so the dataset's field names must match
            // the unquoted form of the mapped column names.
            Result[i] = ((Elrevia.Eco.Persistence.Connection.IDataSet)Query).FieldByName(ColumnReferences[i].Column.UnquotedName);
        }
        return Result;
    }
    public static void InitializeMappers() {}

    /// <summary>
    /// One private static field per mapping element type, visible only inside this private nested
    /// class.
    /// </summary>
    private static class MappingElements
    {
        private static AliasMode aliasMode;
        private static TNamedElement namedElement;
        private static TAliasDefinition aliasDefinition;
        private static TKeyDefinition keyDefinition;
        private static TKeyImplementation keyImplementation;
        private static TColumnReference columnReference;
        private static TConstantColumn constantColumn;
        private static TTypeDiscriminator typeDiscriminator;
        private static TTypeDiscriminatorImplementation typeDiscriminatorImplementation;
        private static TTypeCondition typeCondition;
        private static TKeyJoinPair keyJoinPair;
        private static TAliasCollection aliasCollection;
        private static TTypeDiscriminatorImplementationCollection typeDiscriminatorImplementationCollection;
        private static TConstantColumnCollection constantColumnCollection;
        private static TTypeConditionCollection typeConditionCollection;
        private static TTypeConditionList typeConditionList;
        private static TTypeDiscriminatorCollection typeDiscriminatorCollection;
        private static TSingleColumnAttributeMappingCollection singleColumnAttributeMappingCollection;
        private static TColumnReferenceCollection columnReferenceCollection;
        private static TKeyDefinitionCollection keyDefinitionCollection;
        private static TKeyImplementationCollection keyImplementationCollection;
    }
}

public sealed class BoldPSDescriptionsSQL
{
    /// <summary>
    /// Set to -1 by the static constructor before any dependency initializes, unlike the two index
    /// slots below, which keep the int default of 0.
    /// </summary>
    internal static int systemDescriptionId;
    internal static int tableDescriptionId;
    internal static int columnDescriptionId;
    // Index slots of TBoldSQLDescriptionList: the SqlNameIndex and the UnquotedName index.
    internal static int sqlNameIndex;
    internal static int unquotedNameIndex;
    /// <summary>
    /// The three ids get -1 before the forced initializations run, so any of those initializers
    /// that reads them while this constructor is still in progress sees -1 rather than 0.
    /// </summary>
    static BoldPSDescriptionsSQL()
    {
        {systemDescriptionId = -1;}
        {tableDescriptionId = -1;}
        {columnDescriptionId = -1;}
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldIndexableList).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldPMDefs).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldPSParams).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldTaggedValueSupport).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldHashIndexes).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldNameExpander).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldPMConsts).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldPortTemp).TypeHandle);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldUtils).TypeHandle);
        InitializeDescriptions();
    }
    /// <summary>
    /// Writes the message under the SqlMeta trace category only when the LogSqlMeta switch is on;
    /// otherwise the call returns without output.
    /// </summary>
    public static void SqlMetaLog(Text message)
    {
        if (EcoLogSwitches.LogSqlMeta)
            Trace.WriteLine(message, EcoTraceCategories.SqlMeta);
    }
	/// <summary>
	/// Empty body; calling it only guarantees that this class's static constructor has completed.
	/// </summary>
	public static void InitializeDescriptions() {}

    /// <summary>
    /// One private static field per SQL description type, reachable only from code inside
    /// DescriptionElements.
    /// </summary>
    private static class DescriptionElements
    {
        private static TBoldSQLSystemDescription systemDescription;
        private static TBoldSQLDescriptionElement descriptionElement;
        private static TBoldSQLTableDescription tableDescription;
        private static TBoldSQLColumnDescription columnDescription;
        private static TBoldSQLIndexDescription indexDescription;
        private static TBoldSQLDescriptionList descriptionList;
        private static TBoldSQLTableDescriptionList tableDescriptionList;
        private static TBoldSQLColumnDescriptionList columnDescriptionList;
        private static TBoldSQLIndexDescriptionList indexDescriptionList;
    }
}
}
