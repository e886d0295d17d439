/*
 * Abstract base for link member mappers: subclasses supply the other end's object mapper through
 * GetOtherEndObjectMapper, which OtherEndObjectMapper exposes, and the indexer resolves any object
 * mapper by its position in the system persistence mapper's list.
 */
namespace Elrevia.Eco.Internal
{
  using System;
  using System.ComponentModel;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using Elrevia.Eco.UmlRt;
  using Elrevia.Eco.Internal.Units;

  using TINTEGER = System.Int32;
  #pragma warning disable 108					// Disable "CS0108 '{derived}.Equals(object)' hides inherited member '{base}.Equals(object)'. Use the new keyword if hiding was intended."
[Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldPMappersLinkDefault")]
  public   abstract class TBoldLinkDefaultMapper : TBoldMemberPersistenceMapper
  {
    protected   internal abstract  TBoldObjectPersistenceMapper GetOtherEndObjectMapper(  ) ;
    /// <summary>
    /// Index is a position in the system mapper's ObjectPersistenceMappers list; the embedded
    /// single link mapper passes the other end's top sorted index here.
    /// </summary>
    internal  TBoldObjectPersistenceMapper GetObjectPersistenceMapper( TINTEGER index )
    {
      TBoldObjectPersistenceMapper result = default( TBoldObjectPersistenceMapper ) ;
      result = SystemPersistenceMapper.ObjectPersistenceMappers[index];
      return result;
    }
    [Browsable(false)]
    public  TBoldObjectPersistenceMapper OtherEndObjectMapper
    {
      get
      {
        TBoldObjectPersistenceMapper result = default( TBoldObjectPersistenceMapper ) ;
        result = GetOtherEndObjectMapper();
        return result;
      }
    }
    [IndexerName("ObjectPersistenceMappers")]
    [Browsable(false)]
    public  TBoldObjectPersistenceMapper this[TINTEGER Index]
    {
      get
      {
        TBoldObjectPersistenceMapper result = default( TBoldObjectPersistenceMapper ) ;
        result = GetObjectPersistenceMapper(Index);
        return result;
      }
    }
    static  TBoldLinkDefaultMapper()
    {
      // Runs BoldPMappersLinkDefault's class constructor first, as the subclass's static
      // constructor also does.
      RuntimeHelpers.RunClassConstructor(typeof(BoldPMappersLinkDefault).TypeHandle);
    }

    public   TBoldLinkDefaultMapper( TMoldMember moldMember, TMoldClass moldClass, TBoldObjectPersistenceMapper Owner, [In] TINTEGER MemberIndex, IStructuralFeature StructuralFeature ) : base(moldMember, moldClass, Owner, MemberIndex, StructuralFeature)
    {
    }
  }
  #pragma warning restore 108					// Restore CS0108 warning
}
