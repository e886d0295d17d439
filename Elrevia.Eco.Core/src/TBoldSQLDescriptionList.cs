/*
 * Indexable list of SQL description elements with two hash indexes, one on SQLName and one on
 * UnquotedName. The constructor adds both indexes and records their slots in the unit-level
 * variables sqlNameIndex and unquotedNameIndex. FindBySqlName and FindByUnquotedName read each
 * index back from those slots. Subclasses for tables and columns narrow the results by casting.
 */
namespace Elrevia.Eco.Internal {
    using Elrevia.Delphi;
    using System.Runtime.CompilerServices;
    using System.ComponentModel;
    
[TUnitNameAttribute("Elrevia.Eco.Internal.BoldPSDescriptionsSQL")]
public class TBoldSQLDescriptionList : TBoldIndexableList {
    
    /// <summary>
    /// Owning system description, set last in the constructor; nothing else in this class reads it.
    /// </summary>
    internal TBoldSQLSystemDescription SystemDescription;
    
    /// <summary>
    /// Makes sure the unit's static state, including the index slots sqlNameIndex and unquotedNameIndex, is initialised before
    /// use.
    /// </summary>
    static TBoldSQLDescriptionList() {
        RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPSDescriptionsSQL).TypeHandle);
    }
    
    internal TBoldSQLDescriptionElement GetAt(int index) {
        // The as cast gives null for an element that is not a TBoldSQLDescriptionElement.
        return base[index] as TBoldSQLDescriptionElement;
    }
    
    internal TBoldSQLDescriptionElement FindBySqlName(string sqlName) {
        // The index is fetched from the sqlNameIndex slot and cast to SqlNameIndex before the
        // search.
        return (base.get_Indexes(Elrevia.Eco.Internal.Units.BoldPSDescriptionsSQL.sqlNameIndex) as SqlNameIndex).FindByString(sqlName) as TBoldSQLDescriptionElement;
    }
    
    internal TBoldSQLDescriptionElement FindByUnquotedName(string name) {
        // Works like FindBySqlName, but uses the unquotedNameIndex slot and StringHashIndexThree.
        return (base.get_Indexes(Elrevia.Eco.Internal.Units.BoldPSDescriptionsSQL.unquotedNameIndex) as StringHashIndexThree).FindByString(name) as TBoldSQLDescriptionElement;
    }
    
    public TBoldSQLDescriptionList(TBoldSQLSystemDescription SystemDescription) {
        // Capacity 2 matches the two AddIndex calls that follow.
        this.SetIndexCapacity(2);
        // AddIndex returns the slot of the new index, and SetIndexVariable records it where
        // FindBySqlName will look.
        Elrevia.Eco.Internal.Units.BoldIndexableList.SetIndexVariable(ref Elrevia.Eco.Internal.Units.BoldPSDescriptionsSQL.sqlNameIndex, this.AddIndex(new SqlNameIndex()));
        // The unquoted-name index is added second and its slot is stored for FindByUnquotedName.
        Elrevia.Eco.Internal.Units.BoldIndexableList.SetIndexVariable(ref Elrevia.Eco.Internal.Units.BoldPSDescriptionsSQL.unquotedNameIndex, this.AddIndex(new StringHashIndexThree()));
        this.SystemDescription = SystemDescription;
    }
    
    [IndexerName("Items")]
    [System.ComponentModel.BrowsableAttribute(false)]
    public TBoldSQLDescriptionElement this[int index] {
        get {
            return this.GetAt(index);
        }
    }
    
    [SpecialName()]
    public TBoldSQLDescriptionElement get_ItemsBySQLName(string SQLName) {
        return this.FindBySqlName(SQLName);
    }
    
    [SpecialName()]
    public TBoldSQLDescriptionElement get_ItemsByUnquotedName(string Name) {
        return this.FindByUnquotedName(Name);
    }
}
}
