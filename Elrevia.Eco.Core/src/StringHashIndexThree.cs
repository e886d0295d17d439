/*
 * Hash index that keys SQL description elements by their UnquotedName, so TBoldSQLDescriptionList
 * can look them up by unquoted name.
 */
namespace Elrevia.Eco.Internal {
    using Elrevia.Delphi;
    using System.Runtime.CompilerServices;
    
internal class StringHashIndexThree : TBoldStringHashIndex {
    
    static StringHashIndexThree() {
        RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPSDescriptionsSQL).TypeHandle);
    }
    
    protected internal override string ItemAsKeyString(object Item) {
        // Same cast rule as SqlNameIndex; only the key property differs.
        return (Item as TBoldSQLDescriptionElement).UnquotedName;
    }
}
}
