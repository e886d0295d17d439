/*
 * Hash index that keys SQL description elements by their SQLName, so TBoldSQLDescriptionList can
 * look them up by SQL name.
 */
namespace Elrevia.Eco.Internal {
    using Elrevia.Delphi;
    using System.Runtime.CompilerServices;
    
internal class SqlNameIndex : TBoldStringHashIndex {
    
    static SqlNameIndex() {
        RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPSDescriptionsSQL).TypeHandle);
    }
    
    protected internal override string ItemAsKeyString(object Item) {
        // The item is cast with as, so it must be a TBoldSQLDescriptionElement.
        return (Item as TBoldSQLDescriptionElement).SQLName;
    }
}
}
