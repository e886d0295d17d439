namespace Elrevia.Eco.Internal
{
  using System;
  using System.Runtime.InteropServices;
  using System.Runtime.Serialization;
  using System.Runtime.CompilerServices;
  using Elrevia.Delphi;
  using Elrevia.Eco.Exceptions;
  using Elrevia.Eco.Internal.Units;

  /// <summary>
  /// The core's OCL error: a fault found in an expression while it is parsed, checked or
  /// evaluated. The message is formatted from its arguments, whose first one is the position in
  /// the expression where that is known. OCL is the expression, set by the caller that catches
  /// the error; FixError then settles the position once.
  /// </summary>
  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclError")]
  public class EBoldOCLError : EcoOclErrorException
  {
    private string ocl;
    private bool errorFixed;
    private int argPosition = -1;
    public int fPosition = -1;

    static EBoldOCLError()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Units.BoldOclError).TypeHandle);
    }

    protected internal EBoldOCLError(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    public EBoldOCLError(string msg)
      : base(msg)
    {
    }

    /// <summary>constructor CreateFmt</summary>
    [TIdentifier("CreateFmt")]
    public EBoldOCLError([In] string msg, object[] args, [In] [DefaultParameterValue(default(BoldOclExceptionKind))] BoldOclExceptionKind kind)
      : base(BoldUtils.Format(msg, args))
    {
      if (args != null && args.Length > 0 && args[0] != null && IsWholeNumber(args[0]))
        argPosition = Convert.ToInt32(args[0]);
    }

    public EBoldOCLError()
      : base()
    {
    }

    public EBoldOCLError(string message, Exception inner)
      : base(message, inner)
    {
    }

    private static bool IsWholeNumber(object value)
    {
      TypeCode code = Type.GetTypeCode(value.GetType());
      return code >= TypeCode.SByte && code <= TypeCode.UInt64;
    }

    /// <summary>The expression the error belongs to.</summary>
    public string OCL
    {
      get { return ocl; }
      set { ocl = value; }
    }

    public bool ErrorFixed
    {
      get { return errorFixed; }
      set { errorFixed = value; }
    }

    /// <summary>
    /// Takes the position from the error's first argument, once; an error whose position was
    /// already set (the evaluator stamps the node's position and marks it fixed) is left alone.
    /// </summary>
    public void FixError()
    {
      if (errorFixed)
        return;
      fPosition = argPosition;
      errorFixed = true;
    }

    public override int Position
    {
      get { return errorFixed ? fPosition : argPosition; }
    }

    public override string Expression
    {
      get { return ocl; }
    }

    public override bool InternalError
    {
      get { return this is EBoldOCLInternalError; }
    }
  }

  /// <summary>
  /// An inconsistency inside the OCL machinery rather than a fault of the expression.
  /// </summary>
  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclError")]
  public class EBoldOCLInternalError : EBoldOCLError
  {
    protected internal EBoldOCLInternalError(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    public EBoldOCLInternalError(string msg)
      : base(msg)
    {
    }

    /// <summary>constructor CreateFmt</summary>
    [TIdentifier("CreateFmt")]
    public EBoldOCLInternalError([In] string msg, object[] args, [In] [DefaultParameterValue(default(BoldOclExceptionKind))] BoldOclExceptionKind kind)
      : base(msg, args, kind)
    {
    }
  }
}
