/*
 * A serializable EcoException subclass whose constructors all pass their arguments straight to the
 * matching base constructor, adding no fields or behaviour.
 */
namespace Elrevia.Eco.Internal
{

using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Elrevia.Delphi;

  [TUnitName("Elrevia.Eco.Internal.BoldDefs")]
  [Serializable]
  public class EcoCreateSchemaAborted : EcoException
  {
    protected internal EcoCreateSchemaAborted(SerializationInfo info, StreamingContext context) :
            base(info, context)
    {
    }

    public EcoCreateSchemaAborted(string msg) : base(msg)
    {
    }


    /// <summary>
    /// The message and args go to the base together with options, which defaults to
    /// default(ExceptionOptions).
    /// </summary>
    [TIdentifier("CreateFmt")]
    public EcoCreateSchemaAborted([In] string msg, Object[]args, [In][DefaultParameterValue(default(ExceptionOptions))] ExceptionOptions options) : base(msg, args, options)
    {
    }


    public EcoCreateSchemaAborted()
    {
    }

    public EcoCreateSchemaAborted(String message, Exception inner) : base(message, inner)
    {
    }
  }
}
