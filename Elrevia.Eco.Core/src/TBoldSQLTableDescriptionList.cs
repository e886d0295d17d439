namespace Elrevia.Eco.Internal {
    using Elrevia.Delphi;
    using System.Runtime.CompilerServices;
    using System.Collections.Specialized;
    using System.ComponentModel;
    
/// <summary>
/// Typed list of SQL table descriptions built on the shared two-index description list.
/// </summary>
[TUnitNameAttribute("Elrevia.Eco.Internal.BoldPSDescriptionsSQL")]
public class TBoldSQLTableDescriptionList : TBoldSQLDescriptionList {
    
    internal TBoldSQLTableDescription GetAt(int index) {
        return base[index] as TBoldSQLTableDescription;
    }
    
    internal TBoldSQLTableDescription FindBySqlName(string sqlName) {
        return base.FindBySqlName(sqlName) as TBoldSQLTableDescription;
    }
    
    internal TBoldSQLTableDescription FindByUnquotedName(string name) {
        return base.FindByUnquotedName(name) as TBoldSQLTableDescription;
    }
    
    /// <summary>
    /// Collects each table's UnquotedName in list order. An empty list skips the loop and returns
    /// an empty collection. Example: Count 3 gives upper bound limit = 2, raised to 3, so i visits 0,
    /// 1, 2.
    /// </summary>
    public StringCollection AsStringCollection() {
        StringCollection result;
        int limit;
        int i;
        result = new StringCollection();
        limit = this.Count - 1;
        i = 0;
        if (limit >= i) {
            // limit becomes one past the last index, so the do-while stops after the final element.
            limit++;
            do {
                result.Add(this[i].UnquotedName);
                i++;
            }
            while (i != limit);
        }
        return result;
    }
    
    [IndexerName("Items")]
    [System.ComponentModel.BrowsableAttribute(false)]
    public TBoldSQLTableDescription this[int index] {
        get {
            return this.GetAt(index);
        }
    }
    
    [SpecialName()]
    public TBoldSQLTableDescription get_ItemsBySQLName(string SQLName) {
        return this.FindBySqlName(SQLName);
    }
    
    [SpecialName()]
    public TBoldSQLTableDescription get_ItemsByUnquotedName(string Name) {
        return this.FindByUnquotedName(Name);
    }
    /// <summary>
    /// Forces unit initialisation before any instance touches the shared index slots.
    /// </summary>
    static TBoldSQLTableDescriptionList() {
        RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPSDescriptionsSQL).TypeHandle);
    }
    public TBoldSQLTableDescriptionList(TBoldSQLSystemDescription SystemDescription) : 
            base(SystemDescription) {
    }
}
}
