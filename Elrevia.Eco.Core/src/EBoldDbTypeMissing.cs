/*
 * Exception raised under the EBoldDbTypeMissing name; each constructor only forwards its arguments
 * to the matching EcoException constructor, including the serialization constructor.
 */
namespace Elrevia.Eco.Internal
{
  using System;
  using System.Runtime.Serialization;
  using Elrevia.Eco;

  public class EBoldDbTypeMissing : EcoException
  {
    public EBoldDbTypeMissing()
    {
    }

    public EBoldDbTypeMissing(string msg) : base(msg)
    {
    }

    public EBoldDbTypeMissing(string msg, object[] args, ExceptionOptions options = default(ExceptionOptions)) : base(msg, args, options)
    {
    }

    public EBoldDbTypeMissing(string message, Exception inner) : base(message, inner)
    {
    }

    protected EBoldDbTypeMissing(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
