    /*
     * Bundles a database connection and a clean-persistence configurator into one parameter
     * object. The constructor stores both values, and the Database and ConfigureCleanPS properties
     * read them back. The remaining members forward object and class-reference operations to
     * TObjectHelper. The static ones take a PSParamsClassType as their Self argument.
     */
    namespace Elrevia.Eco.Internal {
    using System;
    using Elrevia.Delphi;
    using System.Runtime.CompilerServices;
    using System.Reflection;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    
[TUnitNameAttribute("Elrevia.Eco.Internal.BoldPSParams")]
public partial class TBoldPSParams {
    
    /// <summary>
    /// Backing field for Database; it is internal, so code in the assembly can read or set it
    /// directly.
    /// </summary>
    internal Elrevia.Eco.Persistence.Connection.IDatabase DatabaseConnection;
    
    internal Elrevia.Eco.Persistence.IConfigureCleanPS CleanPSConfigurator;
    static TBoldPSParams() {
        // Makes sure the BoldPSParams unit's class constructor has run before this class is used.
        RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPSParams).TypeHandle);
    }
    
    public TBoldPSParams(Elrevia.Eco.Persistence.Connection.IDatabase Database, Elrevia.Eco.Persistence.IConfigureCleanPS ConfigureCleanPS) {
        // Neither argument is checked here, so null is stored as given.
        this.DatabaseConnection = Database;
        this.CleanPSConfigurator = ConfigureCleanPS;
    }
    
    /// <summary>
    /// BrowsableAttribute(false) keeps this property out of designer property grids.
    /// </summary>
    [System.ComponentModel.BrowsableAttribute(false)]
    public Elrevia.Eco.Persistence.Connection.IDatabase Database {
        get {
            return this.DatabaseConnection;
        }
    }
    
    [System.ComponentModel.BrowsableAttribute(false)]
    public Elrevia.Eco.Persistence.IConfigureCleanPS ConfigureCleanPS {
        get {
            return this.CleanPSConfigurator;
        }
    }
    
    public void Free() {
        // Cleanup is whatever TObjectHelper.Free does for this instance.
        TObjectHelper.Free(this);
    }
    
    /// <summary>
    /// Class-reference type used as the Self parameter of the static class methods below.
    /// </summary>
    public class PSParamsClassType : ClassReference {}

    [return: TAliasType(typeof(ClassReference))]
    public ClassReference ClassType() {
        return TObjectHelper.ClassType(this);
    }
    
    [TMethod(4)]
    public static string ClassName(PSParamsClassType Self) {
        // Self is cast back to ClassReference because the TObjectHelper class methods take the
        // base reference type.
        return TObjectHelper.ClassName(((ClassReference)(Self)));
    }
    
    [TMethod(4)]
    public static bool ClassNameIs(PSParamsClassType Self, [In()] string Name) {
        return TObjectHelper.ClassNameIs(((ClassReference)(Self)), Name);
    }
    
    [TMethod(4)]
    [return: TAliasType(typeof(ClassReference))]
    public static ClassReference ClassParent(PSParamsClassType Self) {
        return TObjectHelper.ClassParent(((ClassReference)(Self)));
    }
    
    [TMethod(4)]
    public static System.Type ClassInfo(PSParamsClassType Self) {
        return TObjectHelper.ClassInfo(((ClassReference)(Self)));
    }
    
    [TMethod(4)]
    public static bool InheritsFrom(PSParamsClassType Self, ClassReference AClass) {
        return TObjectHelper.InheritsFrom(((ClassReference)(Self)), AClass);
    }
    
    [TMethod(4)]
    public static MemberInfo MethodAddress(PSParamsClassType Self, [In()] string AName) {
        // Looks up a method by name on the class that Self refers to.
        return TObjectHelper.MethodAddress(((ClassReference)(Self)), AName);
    }
    
    [TMethod(4)]
    public static string MethodName(PSParamsClassType Self, MemberInfo ACode) {
        return TObjectHelper.MethodName(((ClassReference)(Self)), ACode);
    }
    
    public object FieldAddress([In()] string AName) {
        // Unlike the static members, this instance method passes this, not a class reference.
        return TObjectHelper.FieldAddress(this, AName);
    }
    
    public void Dispatch(ref object Message) {
        // Message is passed by ref, so whatever TObjectHelper.Dispatch writes to it reaches the
        // caller.
        TObjectHelper.Dispatch(this, ref Message);
    }
}
}
