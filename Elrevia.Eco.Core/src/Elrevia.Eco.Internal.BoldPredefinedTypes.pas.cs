/*
 * Converters here narrow a boxed numeric value to a smaller type, and TBoldPredefinedTypes builds
 * and holds the attribute data types for the built-in .NET primitives of one TBoldSystemTypeInfo.
 * Its constructor asks the system type info to ensure each type by its CLR full name, passing the
 * CLR type from a TBoxed helper and a boxed default value, and stores each result in a field. The
 * get_ methods return those fields, and the explicit interface members forward to them. After
 * construction every lookup is a field read, except the root class, which is read from the system
 * type info on each call. TBoldNilTypeInfo is the class type returned as the null type, and it
 * conforms to any class of the same type system.
 */
using System;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal;

/// <summary>
/// Expects exactly a boxed int: unboxing any other boxed type throws InvalidCastException, and null
/// throws NullReferenceException. The int is cast to short and returned boxed as a short, so a
/// boxed int 5 becomes a boxed short 5.
/// </summary>
internal class Int16TypeConverter : ITypeConverter
{
    public object Convert(object value)
    {
        var swappedObjs = new
                          {
                              SX0001 = (short)(int)value
                          };
        return swappedObjs.SX0001;
    }
}
/// <summary>
/// Follows the same pattern as Int16TypeConverter but casts the unboxed int to ushort, so a boxed
/// int 300 comes back as a boxed ushort 300.
/// </summary>
internal class TypeConverter27 : ITypeConverter
{
    public object Convert(object value)
    {
        var swappedObjs = new
                          {
                              SX0001 = (ushort)(int)value
                          };
        return swappedObjs.SX0001;
    }
}
/// <summary>
/// Narrows a boxed double to float and rejects any result that is not a finite float.
/// </summary>
internal class SingleTypeConverter : ITypeConverter
{
    public object Convert(object value)
    {
        float temp;
        // temp is assigned inside the condition so that the same narrowed value is both tested and
        // returned. For example, 1e300 narrows to float infinity and throws OverflowException, and
        // a NaN or infinite input fails the same checks, while 0.1 passes as the nearest float.
        var swappedObjs = new
                          {
                              SX0001 = !float.IsInfinity(temp = (float)(double)value) && !float.IsNaN(temp) ? temp :
                                           throw new OverflowException()
                          };
        return swappedObjs.SX0001;
    }
}
/// <summary>
/// Takes a boxed long and unboxes it exactly, so a boxed int throws InvalidCastException here. It
/// returns the value cast to int, boxed.
/// </summary>
internal class Int32TypeConverter : ITypeConverter
{
    public object Convert(object value)
    {
        var swappedObjs = new
                          {
                              SX0001 = (int)(long)value
                          };
        return swappedObjs.SX0001;
    }
}
/// <summary>
/// Takes a boxed long and returns it cast to uint, boxed. The unbox follows the same exact-type
/// rule as Int32TypeConverter.
/// </summary>
internal class TypeConverter30 : ITypeConverter
{
    public object Convert(object value)
    {
        var swappedObjs = new
                          {
                              SX0001 = (uint)(long)value
                          };
        return swappedObjs.SX0001;
    }
}
public class TBoldPredefinedTypes : IEcoPredefinedTypes
{
    // Interface members over the get_/set_ methods of this class.
    IDataType IEcoPredefinedTypes.Byte { get => get_Byte(); }
    IDataType IEcoPredefinedTypes.SByte { get => get_SByte(); }
    IDataType IEcoPredefinedTypes.Int16 { get => get_Int16(); }
    IDataType IEcoPredefinedTypes.UInt16 { get => get_UInt16(); }
    IDataType IEcoPredefinedTypes.Int32 { get => get_Int32(); }
    IDataType IEcoPredefinedTypes.Int64 { get => get_Int64(); }
    IDataType IEcoPredefinedTypes.Single { get => get_Single(); }
    IDataType IEcoPredefinedTypes.Double { get => get_Double(); }
    IDataType IEcoPredefinedTypes.Boolean { get => get_Boolean(); }
    IDataType IEcoPredefinedTypes.Char { get => get_Char(); }
    IDataType IEcoPredefinedTypes.Decimal { get => get_Decimal(); }
    IDataType IEcoPredefinedTypes.String_ { get => get_String_(); }
    IDataType IEcoPredefinedTypes.DateTime { get => get_DateTime(); }
    IDataType IEcoPredefinedTypes.TimeSpan { get => get_TimeSpan(); }
    IClass IEcoPredefinedTypes.NullType { get => get_NullType(); }
    IClass IEcoPredefinedTypes.RootClassType { get => get_RootClassType(); }
    ICollectionType IEcoPredefinedTypes.GenericCollectionType { get => get_GenericCollectionType(); }
    /// <summary>
    /// Each of these fields is set once in the constructor and only read afterwards, by the
    /// matching get_ method.
    /// </summary>
    private IDataType byteType;
    private IDataType sByteType;
    private IDataType int16Type;
    private IDataType uInt16Type;
    private IDataType int64Type;
    private IDataType singleType;
    private IDataType charType;
    private IDataType decimalType;
    private IDataType int32Type;
    private IDataType uInt32Type;
    private IDataType doubleType;
    private IDataType booleanType;
    private IDataType stringType;
    private IDataType dateTimeType;
    private TBoldNilTypeInfo nilTypeInfo;
    private IDataType timeSpanType;
    private TBoldSystemTypeInfo systemTypeInfo;
    private TBoldListTypeInfo listTypeInfo;

    public IDataType get_Byte()
    {
        IDataType Result = null;
        Result = byteType;
        return Result;
    }
    public IDataType get_SByte()
    {
        IDataType Result = null;
        Result = sByteType;
        return Result;
    }
    public IDataType get_Int16()
    {
        IDataType Result = null;
        Result = int16Type;
        return Result;
    }
    public IDataType get_UInt16()
    {
        IDataType Result = null;
        Result = uInt16Type;
        return Result;
    }
    public IDataType get_UInt32()
    {
        IDataType Result = null;
        Result = uInt32Type;
        return Result;
    }
    public IDataType get_Int32()
    {
        IDataType Result = null;
        Result = int32Type;
        return Result;
    }
    public IDataType get_Int64()
    {
        IDataType Result = null;
        Result = int64Type;
        return Result;
    }
    public IDataType get_Single()
    {
        IDataType Result = null;
        Result = singleType;
        return Result;
    }
    public IDataType get_Double()
    {
        IDataType Result = null;
        Result = doubleType;
        return Result;
    }
    public IDataType get_Boolean()
    {
        IDataType Result = null;
        Result = booleanType;
        return Result;
    }
    public IDataType get_Char()
    {
        IDataType Result = null;
        Result = charType;
        return Result;
    }
    public IDataType get_Decimal()
    {
        IDataType Result = null;
        Result = decimalType;
        return Result;
    }
    public IDataType get_String_()
    {
        IDataType Result = null;
        Result = stringType;
        return Result;
    }
    public IDataType get_DateTime()
    {
        IDataType Result = null;
        Result = dateTimeType;
        return Result;
    }
    public IDataType get_TimeSpan()
    {
        IDataType Result = null;
        Result = timeSpanType;
        return Result;
    }
    public IClass get_NullType()
    {
        IClass Result = null;
        Result = nilTypeInfo;
        return Result;
    }
    /// <summary>
    /// Not cached: this reads the first entry of TopSortedClasses on every call. The result
    /// therefore follows the current contents of the system type info, which needs at least one
    /// class there.
    /// </summary>
    public IClass get_RootClassType()
    {
        IClass Result = null;
        Result = (systemTypeInfo.TopSortedClasses[0]);
        return Result;
    }
    public ICollectionType get_GenericCollectionType()
    {
        ICollectionType Result = null;
        Result = listTypeInfo;
        return Result;
    }
    /// <summary>
    /// All fields are filled from the given system type info, so the getters return what it handed
    /// back for each name.
    /// </summary>
    public TBoldPredefinedTypes(TBoldSystemTypeInfo SystemTypeInfo)
    {
        listTypeInfo = new TBoldListTypeInfo(null, SystemTypeInfo);
        // Each call names the type by its CLR full name and supplies the CLR type and a boxed
        // default. The literal 0 converts to the byte parameter of Box, so the default is a boxed
        // byte 0 and not a boxed int.
        byteType = SystemTypeInfo.GetEnsuredAttributeType("System.Byte", TBoxedByte.MetaType(), TBoxedByte.Box(0));
        sByteType = SystemTypeInfo.GetEnsuredAttributeType("System.SByte", TBoxedSByte.MetaType(), TBoxedSByte.Box(0));
        int16Type = SystemTypeInfo.GetEnsuredAttributeType("System.Int16", TBoxedInt16.MetaType(), TBoxedInt16.Box(0));
        uInt16Type = SystemTypeInfo.GetEnsuredAttributeType("System.UInt16", TBoxedUInt16.MetaType(), TBoxedUInt16.Box(0));
        int32Type = SystemTypeInfo.GetEnsuredAttributeType("System.Int32", TBoxedInteger.MetaType(), TBoxedInteger.Box(0));
        uInt32Type = SystemTypeInfo.GetEnsuredAttributeType("System.UInt32", TBoxedUInt32.MetaType(), TBoxedUInt32.Box(0));
        int64Type = SystemTypeInfo.GetEnsuredAttributeType("System.Int64", TBoxedInt64.MetaType(), TBoxedInt64.Box(0));
        // The explicit float cast picks the float Box overload input, so the default is a boxed
        // float 0.
        singleType = SystemTypeInfo.GetEnsuredAttributeType("System.Single", TBoxedSingle.MetaType(), TBoxedSingle.Box((float)0));
        doubleType = SystemTypeInfo.GetEnsuredAttributeType("System.Double", TBoxedFloat.MetaType(), TBoxedFloat.Box(0));
        booleanType = SystemTypeInfo.GetEnsuredAttributeType("System.Boolean", TBoxedBoolean.MetaType(), TBoxedBoolean.Box(false));
        // Char defaults to a space and String to an empty string. DateTime and TimeSpan pass
        // typeof directly, with DateTime.MinValue and TimeSpan.Zero as their defaults.
        charType = SystemTypeInfo.GetEnsuredAttributeType("System.Char", TBoxedChar.MetaType(), TBoxedChar.Box(' '));
        decimalType = SystemTypeInfo.GetEnsuredAttributeType("System.Decimal", TBoxedDecimal.MetaType(), TBoxedDecimal.Box(0));
        stringType = SystemTypeInfo.GetEnsuredAttributeType("System.String", TBoxedString.MetaType(), TBoxedString.Box(""));
        dateTimeType = SystemTypeInfo.GetEnsuredAttributeType("System.DateTime", typeof( DateTime), TBoxedDateTime.Box(DateTime.MinValue));
        timeSpanType = SystemTypeInfo.GetEnsuredAttributeType("System.TimeSpan", typeof( TimeSpan), TBoxedTimeSpan.Box(TimeSpan.Zero));
        // systemTypeInfo is stored last, and get_RootClassType is the only getter that reads it.
        nilTypeInfo = new TBoldNilTypeInfo(SystemTypeInfo);
        systemTypeInfo = SystemTypeInfo;
    }
}
public class TBoldNilTypeInfo : TBoldClassTypeInfo
{
    public TBoldNilTypeInfo(TBoldSystemTypeInfo SystemTypeInfo, TMoldClass moldClass, bool SkipMembers) : base(SystemTypeInfo, moldClass, SkipMembers)
    {
    }
    public TBoldNilTypeInfo(TBoldSystemTypeInfo SystemTypeInfo) : base(SystemTypeInfo)
    {
    }
    /// <summary>
    /// Returns true for any classifier of kind Class whose EcoClassifier belongs to this same type
    /// system, so the null type counts as a subtype of every such class.
    /// </summary>
    public override bool IsA(IClassifier C2)
    {
        // The && short-circuits, so EcoClassifier is only read for classifiers of kind Class. The
        // type systems are compared by reference, so an equal but separate instance does not
        // match. A null C2 throws NullReferenceException.
        return ((C2.ClassifierType == Elrevia.Eco.UmlRt.ClassifierType.Class) && object.ReferenceEquals((C2.EcoClassifier.TypeSystem), (get_TypeSystem()))) ? true : false;
    }
}
