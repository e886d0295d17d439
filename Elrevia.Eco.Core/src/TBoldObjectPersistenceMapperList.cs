/*
 * Holds object persistence mappers in an indexable list with one hash index for finding a mapper
 * by expression name. The constructor registers that index and records its slot in the unit-level
 * variable cachedIndexOther. FindMapperByExpressionName reads the index back from that same slot,
 * so lookups depend on the constructor having stored it.
 */
namespace Elrevia.Eco.Internal {
    using Elrevia.Delphi;
    using System.Runtime.CompilerServices;
    using System.ComponentModel;
    
[TUnitNameAttribute("Elrevia.Eco.Internal.BoldPMappers")]
public class TBoldObjectPersistenceMapperList : TBoldIndexableList {
    
    private TBoldObjectPersistenceMapper GetMapperAt(int index) {
        // The as cast gives null for an element that is not a TBoldObjectPersistenceMapper.
        return base[index] as TBoldObjectPersistenceMapper;
    }
    
    private TBoldObjectPersistenceMapper FindMapperByExpressionName(string expressionName) {
        // The index in the slot is cast directly, so the slot must hold a TBoldObjectMapperIndex.
        return (TBoldObjectPersistenceMapper)((TBoldObjectMapperIndex)base.get_Indexes(Elrevia.Eco.Internal.Units.BoldPMappers.cachedIndexOther)).FindByString(expressionName);
    }
    
    /// <summary>
    /// Capacity is set to 1 before adding the single mapper index; the returned slot is stored in
    /// the shared cachedIndexOther variable.
    /// </summary>
    public TBoldObjectPersistenceMapperList() {
        this.SetIndexCapacity(1);
        Elrevia.Eco.Internal.Units.BoldIndexableList.SetIndexVariable(ref Elrevia.Eco.Internal.Units.BoldPMappers.cachedIndexOther, this.AddIndex(new TBoldObjectMapperIndex()));
    }
    
    [IndexerName("Items")]
    [System.ComponentModel.BrowsableAttribute(false)]
    public TBoldObjectPersistenceMapper this[int index] {
        get {
            return this.GetMapperAt(index);
        }
    }
    
    [SpecialName()]
    public TBoldObjectPersistenceMapper get_MapperByExpressionName(string ExpressionName) {
        return this.FindMapperByExpressionName(ExpressionName);
    }
    static TBoldObjectPersistenceMapperList() {
        // Runs the BoldPMappers unit's class constructor before this class is used, so
        // cachedIndexOther and the rest of that unit's state exist first.
        RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMappers).TypeHandle);
    }
}
}
