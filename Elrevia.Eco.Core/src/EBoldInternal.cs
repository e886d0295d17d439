/*
 * Defines an exception type for this layer that adds no members of its own; each constructor
 * passes its arguments unchanged to the matching base constructor, and the static constructor
 * first runs the class constructor of the unit type it names.
 */
using Elrevia.Eco;
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal
{
  [Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldDefs"), Serializable()]
  public class EBoldInternal : EcoException
  {
  	static EBoldInternal()
  	{
  		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldDefs).TypeHandle);
  	}
  	protected internal EBoldInternal(SerializationInfo info, StreamingContext context) : base(info, context)
  	{
  	}
  	public EBoldInternal(string msg) : base(msg)
  	{
  	}
  	
  	/// <summary>
  	/// Format-string overload: args go to the base constructor along with options, which defaults
  	/// to the enum's zero value.
  	/// </summary>
  	[Elrevia.Delphi.TIdentifierAttribute("CreateFmt")]
  	public EBoldInternal([In] string msg, object[] args, [In, Optional, DefaultParameterValue(default(ExceptionOptions))] ExceptionOptions options) : base(msg, args, options)
  	{
  	}
  	
  	public EBoldInternal()
  	{
  	}
  	public EBoldInternal(string message, Exception inner) : base(message, inner)
  	{
  	}
  
  } // EBoldInternal

} // Elrevia.Eco.Internal
