/*
 * Sets up static start-up order and declares shared field bundles. ModelValidator and
 * AbstractPersistenceHandleDB each use a static constructor to force a fixed list of other types'
 * static constructors to run in order through RuntimeHelpers.RunClassConstructor, then call an
 * empty initialization hook. ModelValidator also holds the reserved-word list and the identifier
 * checks. The remaining structs only group fields and have no behaviour, and each of the byte
 * enums declares just a Default member.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using Elrevia.Eco.Cache;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Framework;
using Elrevia.Eco.Internal;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.ObjectRepresentation;

namespace Elrevia.Eco.Units
{
    /// <summary>
    /// Touching any static member of this class first runs its static constructor, so Keywords and
    /// the dependency types are ready before IsValidIdentifier or IsKeyword executes.
    /// </summary>
    public sealed class ModelValidator
    {
        /// <summary>
        /// Has an empty body and is called as the last step of the static constructor, after every
        /// listed dependency has been initialized.
        /// </summary>
        public static void InitializeUnits()
        {
        }
        /// <summary>
        /// Holds the seven reserved words that IsKeyword scans; it is assigned only in the static
        /// constructor.
        /// </summary>
        internal static readonly string[] Keywords;
        /// <summary>
        /// Keywords is assigned before any dependency constructor runs. The runtime runs each type
        /// constructor at most once, so a type that has already been initialized elsewhere is
        /// skipped here.
        /// </summary>
        static ModelValidator()
        {
            Keywords = new string[] { "and", "div", "implies", "mod", "not", "or", "xor" };
            // These calls run in the listed order, so the System unit comes first and
            // BoldMoldConsts comes last.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldMeta).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(AbstractModelValidator).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldNameExpander).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldTaggedValueSupport).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldUtils).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldPMDefs).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldDefaultTaggedValues).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldMoldConsts).TypeHandle);
            InitializeUnits();
        }
        /// <summary>
        /// Accepts only the ASCII letters A–Z and a–z, plus '$' and '_'. A non-ASCII letter such as
        /// 'é' returns false.
        /// </summary>
        private static bool IsIdentifierStart(char ch)
        {
            return ch == '$' || ch == '_' || (ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z');
        }
        /// <summary>
        /// Returns false for null or an empty string. The first character must pass
        /// IsIdentifierStart, and each later character may also be a digit 0–9. For example, "_a1"
        /// gives true, "1a" fails at index 0, and "a-b" fails at index 1. Reserved words are not
        /// checked here, so "and" passes; IsKeyword is a separate check.
        /// </summary>
        internal static bool IsValidIdentifier(string name)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            if (!IsIdentifierStart(name[0]))
                return false;
            for (int i = 1; i < name.Length; i++)
            {
                char ch = name[i];
                if (!IsIdentifierStart(ch) && !(ch >= '0' && ch <= '9'))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Scans Keywords in order and returns true on the first entry for which
        /// BoldUtils.AnsiSameText matches. If none match after all seven, it returns false.
        /// </summary>
        internal static bool IsKeyword(string name)
        {
            foreach (string keyword in Keywords)
            {
                if (BoldUtils.AnsiSameText(name, keyword))
                    return true;
            }
            return false;
        }
    }
}
namespace Elrevia.Eco.Persistence.Internal.Units
{
    /// <summary>
    /// Follows the same start-up pattern as ModelValidator, applied to the persistence-side types.
    /// </summary>
    public sealed class AbstractPersistenceHandleDB
    {
        public static void InitializePersistence()
        {
        }
        /// <summary>
        /// Forces the persistence dependencies to initialize in the listed order, from the System
        /// unit through PersistenceConst, before running the empty InitializePersistence hook.
        /// </summary>
        static AbstractPersistenceHandleDB()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldPersistenceControllerDefault).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldDefaultTaggedValues).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldTaggedValueSupport).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldPSParams).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldUtils).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldPSDescriptionsSQL).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldPMappers).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldDbEvolutor).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(PersistenceConst).TypeHandle);
            InitializePersistence();
        }
    }
}
namespace Elrevia.Eco
{
    /// <summary>
    /// Each name list is paired with a list whose name ends in "Objects". Because this is a plain
    /// struct, nothing here keeps a pair the same length.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct NameRegistry
    {
        public ArrayList Names;
        public ArrayList NamesObjects;
        public ArrayList ExpressionNames;
        public ArrayList ExpressionNamesObjects;
        public ArrayList DatabaseNames;
        public ArrayList DatabaseNamesObjects;
    }
    /// <summary>
    /// With LayoutKind.Auto the runtime may reorder these fields, so this struct and its siblings
    /// must not be relied on for a fixed memory layout.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct ClassScope
    {
        public bool reported;
        public TMoldClass aClass;
    }
    [StructLayout(LayoutKind.Auto)]
    internal struct NameEntry
    {
        public string Name;
    }
    [StructLayout(LayoutKind.Auto)]
    internal struct UmlClassHolder
    {
        public TMoldClass UMLClass;
    }
}
namespace Elrevia.Eco.Internal
{
    /// <summary>
    /// Stored as a byte with Default as its only named value, so default(ExceptionOptions) equals
    /// Default.
    /// </summary>
    public enum ExceptionOptions : byte
    {
        Default = 0,
    }
    public enum ReadMode : byte
    {
        Default = 0,
    }
    public enum BoldOclExceptionKind : byte
    {
        Default = 0,
    }
    public enum CacheMode : byte
    {
        Default = 0,
    }
    public enum LoadMode : byte
    {
        Default = 0,
    }
    /// <summary>
    /// Copying this struct copies only the two references, so every copy shares the same cache and
    /// provider objects.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct CacheContext
    {
        public ICache cache;
        public IObjectRepresentationProvider objRepProv;
    }
    [StructLayout(LayoutKind.Auto)]
    internal struct OclConditionHolder
    {
        public TBoldOclCondition OclCondition;
    }
    /// <summary>
    /// Assigning this struct to another variable shares the four lists; a change through one copy
    /// is seen through the others.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct ObjectIdLists
    {
        public IdTranslationList TranslationList;
        public ObjectIdCollection DeletedObjectIDList;
        public ObjectIdCollection ModifiedObjectIDList;
        public ObjectIdCollection NewObjectIDList;
    }
    [StructLayout(LayoutKind.Auto)]
    internal struct LinkTableInfo
    {
        public string LinkTable;
        public StringCollection IdList;
        public TBoldObjectPersistenceMapper ObjectSQLMapper;
    }
    [StructLayout(LayoutKind.Auto)]
    internal struct SystemTypeHolder
    {
        public TBoldSystemTypeInfo SystemTypeInfo;
    }
    [StructLayout(LayoutKind.Auto)]
    internal struct MemberEvaluationState
    {
        public TBoldOclMember OclMember;
        public IObjectList OldObjectList;
        public IObject LoopObject;
    }
    [StructLayout(LayoutKind.Auto)]
    internal struct OclOperationHolder
    {
        public TBoldOclOperation OclOperation;
    }
    /// <summary>
    /// Whether column names are built with their table alias ("p.NAME") or plain ("NAME").
    /// </summary>
    public enum AliasMode
    {
        /// <summary>
        /// As the first member, it has the value 0 and is what default(AliasMode) yields.
        /// </summary>
        UseAlias,
        SkipAlias,
    }
    [StructLayout(LayoutKind.Auto)]
    internal struct ExtendingMapperSearch
    {
        public TBoldObjectPersistenceMapperList ExtendingMappers;
    }
    [StructLayout(LayoutKind.Auto)]
    internal struct FetchListBuilder
    {
        public int[] MemberIdList;
        public TBoldMemberPersistenceMapperList DefaultFetchMemberList;
        public TBoldMemberPersistenceMapperList CustomFetchMemberList;
    }
    /// <summary>
    /// CurrentTimeStamp is the only value field here; the other four fields are references shared
    /// by every copy.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct PersistenceContext
    {
        public int CurrentTimeStamp;
        public IdTranslationList TranslationList;
        public Datablock ValueSpace;
        public ObjectIdCollection IdList;
        public Elrevia.Eco.Persistence.Connection.IDatabase Database;
    }
    [StructLayout(LayoutKind.Auto)]
    internal struct MappingContext
    {
        public TBoldSQLNameSpace NameSpace;
        public ObjectIdList ResultList;
        public ObjectIdCollection SourceList;
        public Elrevia.Eco.Persistence.Connection.IDatabase Database;
    }
    /// <summary>
    /// ValidateOnly and ListIsEnclosure default to false, and LocatorList defaults to null until it
    /// is assigned.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct EnclosureBuildState
    {
        public bool ValidateOnly;
        public ArrayList LocatorList;
        public bool ListIsEnclosure;
    }
    [StructLayout(LayoutKind.Auto)]
    internal struct FetchBuildState
    {
        public ArrayList FetchList;
    }
    /// <summary>
    /// State shared by the link records of one fetch while they are applied owner by owner.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct LinkFetchBlock
    {
        public Datablock FailureList;
        /// <summary>
        /// An int rather than one of the enums declared above.
        /// </summary>
        public int FetchMode;
        public IdTranslationList TranslationList;
        public Datablock ValueSpace;
        public ObjectIdCollection UnprocessedObjects;
        public ObjectIdList ListOfClosestEnd;
        public ObjectIdList ListOfRemoteEnd;
        /// <summary>
        /// A plain int and not a reference, so each copy of the block carries its own value.
        /// </summary>
        public int MemberID;
    }
}
