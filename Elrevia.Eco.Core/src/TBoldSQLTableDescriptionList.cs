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
    
    internal TBoldSQLTableDescription GetAt(int d) {
        TBoldSQLTableDescription e;
        e = (TBoldSQLTableDescription) ((TBoldSQLTableDescription)( (object)(base[d] as TBoldSQLTableDescription)));
        return e;
    }
    
    internal TBoldSQLTableDescription FindBySqlName(string d) {
        TBoldSQLTableDescription e;
        e = (TBoldSQLTableDescription) ((TBoldSQLTableDescription)( (object)(base.FindBySqlName(d) as TBoldSQLTableDescription)));
        return e;
    }
    
    internal TBoldSQLTableDescription FindByUnquotedName(string d) {
        TBoldSQLTableDescription e;
        e = (TBoldSQLTableDescription) ((TBoldSQLTableDescription)( (object)(base.FindByUnquotedName(d) as TBoldSQLTableDescription)));
        return e;
    }
    
    /// <summary>
    /// Collects each table's UnquotedName in list order. An empty list skips the loop and returns
    /// an empty collection. Example: Count 3 gives upper bound e = 2, raised to 3, so f visits 0,
    /// 1, 2.
    /// </summary>
    public StringCollection AsStringCollection() {
        StringCollection d;
        int e;
        int f;
        d = new StringCollection();
        int g = 0;
        e = this.Count - 1;
        f = g;
        if (e >= f) {
            // e becomes one past the last index, so the do-while stops after the final element.
            e++;
            do {
                d.Add(this[f].UnquotedName);
                f++;
            }
            while (f != e);
        }
        return d;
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
