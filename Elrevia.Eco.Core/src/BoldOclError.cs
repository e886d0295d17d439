/*
 * Declares two exception types derived from EBoldOCLError, one for OCL run-time errors and one for
 * aborts. Each passes every constructor form straight to the base class: message only, message
 * with format arguments and an exception kind, message with an inner exception, no arguments, and
 * serialization data.
 */
namespace Elrevia.Eco.Internal
{
  using System;
  using System.Reflection.Emit;
  using System.Resources;
  using System.Runtime.InteropServices;
  using System.Runtime.Serialization;
  using System.Runtime.Serialization.Formatters;
  using System.Runtime.CompilerServices;
  using System.Security.Cryptography;
  using System.Security.Principal;
  using Elrevia.Delphi;

  /// <summary>
  /// Marked Serializable and given the protected serialization constructor, so instances can cross
  /// serialization boundaries.
  /// </summary>
  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclError")]
  public class EBoldOclRunTimeError : EBoldOCLError
  {
    /// <summary>
    /// Runs the Units.BoldOclError static initializer before this type is first used.
    /// </summary>
    static EBoldOclRunTimeError()
    {
      RuntimeHelpers.RunClassConstructor(typeof (Units.BoldOclError).TypeHandle);
    }

    /// <summary>
    /// Used by serialization to rebuild the exception from stored data.
    /// </summary>
    protected internal EBoldOclRunTimeError(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    public EBoldOclRunTimeError(string msg)
      : base(msg)
    {
    }
    
    /// <summary>constructor CreateFmt</summary>
    [TIdentifier("CreateFmt")]
    public EBoldOclRunTimeError([In] string msg, object[] args, [In] [DefaultParameterValue(default(BoldOclExceptionKind))] BoldOclExceptionKind kind)
      : base(msg, args, kind)
    {
    }
    
    public EBoldOclRunTimeError()
      : base()
    {
    }
    
    public EBoldOclRunTimeError(string message, Exception inner)
      : base(message, inner)
    {
    }
  }

  /// <summary>
  /// Same constructor set as EBoldOclRunTimeError.
  /// </summary>
  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclError")]
  public class EBoldOCLAbort : EBoldOCLError
  {
    static EBoldOCLAbort()
    {
      RuntimeHelpers.RunClassConstructor(typeof (Units.BoldOclError).TypeHandle);
    }

    protected internal EBoldOCLAbort(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    public EBoldOCLAbort(string msg)
      : base(msg)
    {
    }
    
    /// <summary>constructor CreateFmt</summary>
    [TIdentifier("CreateFmt")]
    public EBoldOCLAbort([In] string msg, object[] args, [In] [DefaultParameterValue(default(BoldOclExceptionKind))] BoldOclExceptionKind kind)
      : base(msg, args, kind)
    {
    }
    
    public EBoldOCLAbort()
      : base()
    {
    }
    
    public EBoldOCLAbort(string message, Exception inner)
      : base(message, inner)
    {
    }
  }
}
