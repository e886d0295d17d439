/*
 * Internal exception signalling a bad column index. Every constructor forwards to EBoldInternal,
 * including the serialization constructor used when the exception is deserialized.
 */
using System;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
  #region Types

  [Serializable]
  public class EBoldBadColumnIndex : EBoldInternal
  {
    #region Construction

    protected internal EBoldBadColumnIndex(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context){}
    public EBoldBadColumnIndex(System.String msg) : base(msg){}

    /// <summary>
    /// The message and args form a format template with arguments, and options defaults when
    /// omitted.
    /// </summary>
    public EBoldBadColumnIndex(string msg, object[] args, ExceptionOptions options = default(ExceptionOptions)) : base(msg, args, options){}

    public EBoldBadColumnIndex() : base(){}

    public EBoldBadColumnIndex(string message, System.Exception inner) : base(message, inner){}

    #endregion Construction

  }

  #endregion Types

}
