/*
 * Gives a typed view of TBoldSQLDescriptionList for column descriptions. Positional access and
 * lookups by SQL name or unquoted name reuse the base list's two hash indexes. Each result is then
 * cast to TBoldSQLColumnDescription.
 */
namespace Elrevia.Eco.Internal {
    using Elrevia.Delphi;
    using System.Runtime.CompilerServices;
    using System.ComponentModel;
    
[TUnitNameAttribute("Elrevia.Eco.Internal.BoldPSDescriptionsSQL")]
public class TBoldSQLColumnDescriptionList : TBoldSQLDescriptionList {
    
    internal TBoldSQLColumnDescription GetAt(int index) {
        // The as cast gives null for an element that is not a column description.
        return base[index] as TBoldSQLColumnDescription;
    }
    
    internal TBoldSQLColumnDescription FindBySqlName(string sqlName) {
        // Shadows the base lookup to return the column type; the search itself still runs on the
        // base sqlNameIndex slot.
        return base.FindBySqlName(sqlName) as TBoldSQLColumnDescription;
    }
    
    internal TBoldSQLColumnDescription FindByUnquotedName(string name) {
        // Same as FindBySqlName, but searches the unquotedNameIndex slot.
        return base.FindByUnquotedName(name) as TBoldSQLColumnDescription;
    }
    
    [IndexerName("Items")]
    [System.ComponentModel.BrowsableAttribute(false)]
    public TBoldSQLColumnDescription this[int index] {
        get {
            return this.GetAt(index);
        }
    }
    
    [SpecialName()]
    public TBoldSQLColumnDescription get_ItemsBySQLName(string SQLName) {
        return this.FindBySqlName(SQLName);
    }
    
    [SpecialName()]
    public TBoldSQLColumnDescription get_ItemsByUnquotedName(string Name) {
        return this.FindByUnquotedName(Name);
    }
    static TBoldSQLColumnDescriptionList() {
        // Makes sure the BoldPSDescriptionsSQL unit's state exists before the base constructor
        // reads its index variables.
        RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPSDescriptionsSQL).TypeHandle);
    }
    /// <summary>
    /// Adds no members of its own; the base constructor builds both indexes and stores
    /// SystemDescription.
    /// </summary>
    public TBoldSQLColumnDescriptionList(TBoldSQLSystemDescription SystemDescription) : 
            base(SystemDescription) {
    }
}
}
