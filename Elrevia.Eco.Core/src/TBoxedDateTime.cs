using System;
using System.Runtime.CompilerServices;

namespace Elrevia.Eco.Internal
{
  /// <summary>
  /// Boxing helper for DateTime values, matching the other boxed-type helpers.
  /// </summary>
  public class TBoxedDateTime : TBoxed
  {
  	public static object Box(DateTime Value)
  	{
  		object Result = Value;
  		return Result;
  	}

  	public static DateTime UnBox(object Boxed)
  	{
  		// Throws InvalidCastException if the object is not a boxed DateTime, and
  		// NullReferenceException if it is null.
  		DateTime Result = (global::System.DateTime) Boxed;
  		return Result;
  	}
  	
  	public static Type MetaType()
  	{
  		Type Result = typeof(DateTime);
  		return Result;
  	}

    static TBoxedDateTime()
    {
      global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPortTemp).TypeHandle);
    }

  }
}
