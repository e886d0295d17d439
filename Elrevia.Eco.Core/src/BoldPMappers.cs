/*
 * Persistence mappers for the object timestamp column, plus a key type for caching mapping
 * descriptors. TBoldTimeStampMember derives through TBoldRootTableMembers and
 * TBoldSingleColumnMember, which add only a column size of zero. It maps the timestamp as one
 * Int32 column in a table named from the system table prefix: it writes the current timestamp on
 * save, reads the column back into ObjectContents and compares the stored value with the object's.
 * MapperMembersKey pairs an object mapper with an ordered member list and overrides GetHashCode
 * and Equals, so that keys with the same mapper and equal members in the same order match in a
 * dictionary.
 */
using System;
using System.Collections;
using System.Data;
using System.Reflection;
using Elrevia.Delphi;
using Elrevia.Delphi.Classes;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{
	public class TBoldTimeStampMember : TBoldRootTableMembers
	{
		/// <summary>
		/// The SQL type is the persistence mapper's Int32 column type, whatever column index is
		/// asked for.
		/// </summary>
		protected internal override string GetColumnTypeAsSQL(int ColumnIndex)
		{
			return SystemPersistenceMapper.ColumnTypeForInt32();
		}

		/// <summary>
		/// Equal when the first field's Int32 value matches the timestamp held in the contents; no
		/// further fields are read.
		/// </summary>
		protected internal override bool CompareFields(ObjectContents ObjContents, IField[] Fields, Datablock ValueSpace, IdTranslationList TranslationList)
		{
			return Fields[0].AsInt32 == ObjContents.Timestamp;
		}

		/// <summary>
		/// Both arguments are ignored. The template "&lt;Prefix&gt;_XFILES" is expanded with the
		/// configured system table prefix and the database's maximum identifier length.
		/// </summary>
		protected internal override string FindDefiningTable(TMoldClass LocalMoldClass, TMoldMember MoldMember)
		{
			return Elrevia.Eco.Internal.Units.BoldNameExpander.
				BoldExpandPrefix("<Prefix>_XFILES", "", SystemPersistenceMapper.SQLDataBaseConfig.SystemTablePrefix,
				SystemPersistenceMapper.SQLDataBaseConfig.MaxDbIdentifierLength);
		}

		protected internal override bool SupportsComparingWithoutValue()
		{
			return true;
		}
		protected internal override string InitialExpressionName(TMoldMember MoldMember)
		{
			return "_ECOTIMESTAMP";
		}

		/// <summary>
		/// The timestamp is loaded with the object only under timestamp optimistic locking and is
		/// fetched on demand otherwise. A database default of "0" gives existing rows a start
		/// value.
		/// </summary>
		protected internal override void Init3fields(TMoldMember MoldMember, TMoldClass MoldClass, out bool DelayedFetch, out bool IsStoredInObject, out Type ContentType)
		{
			DelayedFetch = MoldClass.EffectiveOptimisticLocking != OptimisticLockingMode.TimeStamp;
			ContentType = null;
			IsStoredInObject = true;
			modeledDefaultDbValue = "0";
		}
		protected internal override string PesudoMemberRootColumnName()
		{
			return Elrevia.Eco.Internal.Units.BoldPMDefs.TIMESTAMPCOLUMN_NAME;
		}

		/// <summary>
		/// Reports dirty for any contents, so the timestamp never counts as clean.
		/// </summary>
		public override bool IsDirty(ObjectContents ObjContents)
		{
			return true;
		}

		/// <summary>
		/// Init3fields checks the class's EffectiveOptimisticLocking, but this checks the owning
		/// object mapper's optimisticLockingMode.
		/// </summary>
		public override bool ShouldFetch(ObjectContents ObjContents)
		{
			return ObjectPersistenceMapper.optimisticLockingMode == OptimisticLockingMode.TimeStamp;
		}

		/// <summary>
		/// Writes the CurrentTimeStamp argument, not ObjContents.Timestamp, into the member's
		/// single parameter, so the saved row carries the new timestamp.
		/// </summary>
		public override void ValueToParams(ObjectContents ObjContents, IDataParameter[] Params, IdTranslationList TranslationList, int CurrentTimeStamp)
		{
			SystemPersistenceMapper.Int32Mapper.ValueToParameter(TBoxedInteger.Box(CurrentTimeStamp), Params[0]);
		}

		/// <summary>
		/// Reads the single column through the Int32 mapper and casts the result to int.
		/// RequiresExactification is not used.
		/// </summary>
		public override void ValueFromFields(ObjectContents ObjContents, TInexactIdList RequiresExactification, params IField[] Fields)
		{
			ObjContents.Timestamp = (int) SystemPersistenceMapper.Int32Mapper.ColumnToValue(Fields[0].Value);
		}
     /// <summary>
     /// Runs the unit class's static constructor before this type is first used.
     /// </summary>
     static TBoldTimeStampMember()
     {
       System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMappers).TypeHandle);
     }


    public TBoldTimeStampMember(TMoldMember moldMember, TMoldClass moldClass, TBoldObjectPersistenceMapper Owner, int MemberIndex, IStructuralFeature StructuralFeature) : base(moldMember, moldClass, Owner, MemberIndex, StructuralFeature)
		{
		}
	}
	public abstract class TBoldRootTableMembers : TBoldSingleColumnMember
	{
     static TBoldRootTableMembers()
     {
       System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMappers).TypeHandle);
     }

    public TBoldRootTableMembers(TMoldMember moldMember, TMoldClass moldClass, TBoldObjectPersistenceMapper Owner, int MemberIndex, IStructuralFeature StructuralFeature) : base(moldMember, moldClass, Owner, MemberIndex, StructuralFeature)
		{
		}
	}
	public abstract class TBoldSingleColumnMember : TBoldMemberPersistenceMapper
	{
		/// <summary>
		/// Returns 0 for every column index; a subclass can override it to give a size.
		/// </summary>
		protected internal override int GetColumnSize(int ColumnIndex)
		{
			return 0;
		}
     static TBoldSingleColumnMember()
     {
       System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMappers).TypeHandle);
     }

    public TBoldSingleColumnMember(TMoldMember moldMember, TMoldClass moldClass, TBoldObjectPersistenceMapper Owner, int MemberIndex, IStructuralFeature StructuralFeature) : base(moldMember, moldClass, Owner, MemberIndex, StructuralFeature)
		{
		}
	}

	internal partial class MapperMembersKey
  {
    // This is a class to hold a list of objectpersitencemappers and implement the equalsfunction 
    // and the hashcodefunction to allow it to be used in a dictionary when caching allmapping descriptors.

    internal TBoldObjectPersistenceMapper ObjectMapper;
    /// <summary>
    /// Order matters: hashing and equality both walk this list index by index.
    /// </summary>
    internal System.Collections.ArrayList MemberItems;

    /// <summary>
    /// The list is stored by reference, not copied, so changing it after the key enters a
    /// dictionary changes the key's hash and equality.
    /// </summary>
    public MapperMembersKey(TBoldObjectPersistenceMapper ObjectMapper, ArrayList MemberList)
    {
			this.ObjectMapper = ObjectMapper;
      MemberItems = MemberList;
    }

    /// <summary>
    /// Shifts left one bit and XORs in each member's hash (the shift binds tighter than ^).
    /// Example: mapper hash 5 with member hashes 3 then 1 gives 5&lt;&lt;1=10, 10^3=9, then
    /// 9&lt;&lt;1=18, 18^1=19. Bits shifted past bit 31 are dropped without error.
    /// </summary>
    public override int GetHashCode()
    {
      int T;
      int Result = Mapper.GetHashCode();
      for (T = 0; T < MemberList.Count; T++)
      {
        Result = Result << 1 ^ MemberList[T].GetHashCode();
      }
      return Result;
    }

    /// <summary>
    /// Keys match when the mappers are equal by object.Equals, the lists have the same count and
    /// the members at each index are equal. The loop stops at the first mismatch. Any argument that
    /// is not a MapperMembersKey, null included, gives false.
    /// </summary>
    public override bool Equals(object obj)
    {
      int t;
      bool Result;
      if (obj is MapperMembersKey)
      {
        {
          MapperMembersKey arg = (MapperMembersKey) obj;
          Result = object.Equals(arg.Mapper, Mapper) && arg.MemberList.Count == MemberList.Count;
          for (t = 0; Result && t < MemberList.Count; t++)
          {
            Result = arg.MemberList[t].Equals(MemberList[t]);
          }
        }
      }
      else
        Result = false;
      return Result;
    }

    [ System.ComponentModel.Browsable(false) ]
    public System.Collections.ArrayList MemberList
    {
      get
      {
        return this.MemberItems;
      }
    }

    [ System.ComponentModel.Browsable(false) ]
    public Elrevia.Eco.Internal.TBoldObjectPersistenceMapper Mapper
    {
      get
      {
        return this.ObjectMapper;
      }
    }

    /// <summary>
    /// Free and the class helpers below forward to TObjectHelper, with MemberListMapperFactory
    /// typing the static helpers' Self argument.
    /// </summary>
    public void Free()
    {
      TObjectHelper.Free(this);
    }

    public class MemberListMapperFactory : ClassReference {}

    public ClassReference ClassType()
    {
      return TObjectHelper.ClassType(this);
    }

    public static string ClassName(MapperMembersKey.MemberListMapperFactory Self)
    {
      return TObjectHelper.ClassName(Self);
    }

    public static bool ClassNameIs(MapperMembersKey.MemberListMapperFactory Self, string Name)
    {
      return TObjectHelper.ClassNameIs(Self, Name);
    }

    public static ClassReference ClassParent(MapperMembersKey.MemberListMapperFactory Self)
    {
      return TObjectHelper.ClassParent(Self);
    }

    public static System.Type ClassInfo(MapperMembersKey.MemberListMapperFactory Self)
    {
      return TObjectHelper.ClassInfo(Self);
    }

    public static bool InheritsFrom(MapperMembersKey.MemberListMapperFactory Self, ClassReference AClass)
    {
      return TObjectHelper.InheritsFrom(Self,AClass);
    }

    public static System.Reflection.MemberInfo MethodAddress(MapperMembersKey.MemberListMapperFactory Self, string AName)
    {
      return TObjectHelper.MethodAddress(Self,AName);
    }

    public static string MethodName(MapperMembersKey.MemberListMapperFactory Self, System.Reflection.MemberInfo ACode)
    {
      return TObjectHelper.MethodName(Self,ACode);
    }

    public object FieldAddress(string AName)
    {
      return TObjectHelper.FieldAddress(this,AName);
    }

    public void Dispatch(ref object Message)
    {
      TObjectHelper.Dispatch(this,ref Message);
    }

    static MapperMembersKey()
    {
      global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMappers).TypeHandle);
    }

  }
}
