/*
 * Static helpers, one class per primitive, that box a typed value to object, unbox it back and
 * report its CLR type. TBoldPredefinedTypes uses the Box and MetaType pairs to register attribute
 * types with their default values. Each UnBox is a plain unbox cast, so it only succeeds on an
 * object boxed as exactly that type.
 */
using System;
namespace Elrevia.Eco.Internal;

public class TBoxedByte : TBoxed
{
    public static System.Object Box(byte Value)
    {
        System.Object Result = null;
        Result = (object)Value;
        return Result;
    }
    /// <summary>
    /// Boxed must hold a byte: a boxed int 0 throws InvalidCastException, and null throws
    /// NullReferenceException.
    /// </summary>
    public static byte UnBox(System.Object Boxed)
    {
        byte Result = 0;
        Result = (byte)Boxed;
        return Result;
    }
    public static Type MetaType()
    {
        Type Result = null;
        Result = typeof(byte);
        return Result;
    }
}
public class TBoxedSByte : TBoxed
{
    /// <summary>
    /// Assigning the sbyte to object boxes it implicitly, which gives the same result as the
    /// explicit casts in the other Box methods.
    /// </summary>
    public static System.Object Box(sbyte Value)
    {
        System.Object Result = null;
        Result = Value;
        return Result;
    }
    public static sbyte UnBox(System.Object Boxed)
    {
        sbyte Result = default(sbyte);
        Result = ((sbyte)(Boxed));
        return Result;
    }
    public static Type MetaType()
    {
        Type Result = null;
        Result = typeof(sbyte);
        return Result;
    }
}
public class TBoxedInt16 : TBoxed
{
    public static System.Object Box(short Value)
    {
        System.Object Result = null;
        Result = (object)Value;
        return Result;
    }
    public static short UnBox(System.Object Boxed)
    {
        short Result = 0;
        Result = (short)Boxed;
        return Result;
    }
    public static Type MetaType()
    {
        Type Result = null;
        Result = typeof(short);
        return Result;
    }
}
public class TBoxedUInt16 : TBoxed
{
    public static System.Object Box(ushort Value)
    {
        System.Object Result = null;
        Result = (object)Value;
        return Result;
    }
    public static ushort UnBox(System.Object Boxed)
    {
        ushort Result = 0;
        Result = (ushort)Boxed;
        return Result;
    }
    public static Type MetaType()
    {
        Type Result = null;
        Result = typeof(ushort);
        return Result;
    }
}
public class TBoxedUInt32 : TBoxed
{
    public static System.Object Box(uint Value)
    {
        System.Object Result = null;
        Result = Value;
        return Result;
    }
    /// <summary>
    /// Requires a boxed uint. A boxed int 7 throws InvalidCastException even though the value fits.
    /// </summary>
    public static uint UnBox(System.Object Boxed)
    {
        uint Result = default(uint);
        Result = ((uint)Boxed);
        return Result;
    }
    public static Type MetaType()
    {
        Type Result = null;
        Result = typeof(uint);
        return Result;
    }
}
public class TBoxedInt64 : TBoxed
{
    public static System.Object Box(long Value)
    {
        System.Object Result = null;
        Result = (object)Value;
        return Result;
    }
    /// <summary>
    /// A boxed int cannot be unboxed as long, even though every int value fits in a long.
    /// </summary>
    public static long UnBox(System.Object Boxed)
    {
        long Result = 0;
        Result = (long)Boxed;
        return Result;
    }
    public static Type MetaType()
    {
        Type Result = null;
        Result = typeof(long);
        return Result;
    }
}
/// <summary>
/// This class has Box and MetaType but no UnBox, unlike the other helpers here.
/// </summary>
public class TBoxedSingle : TBoxed
{
    public static System.Object Box(float Value)
    {
        System.Object Result = null;
        Result = (object)Value;
        return Result;
    }
    public static Type MetaType()
    {
        Type Result = null;
        Result = typeof(float);
        return Result;
    }
}
