/*
 * Converts DateTime values to and from object and reports DateTime as the handled type.
 */
using System;
using System.Runtime.CompilerServices;

namespace Elrevia.Eco.Internal
{
  public class TBoxedDateTime : TBoxed
  {
  	public static object Box(DateTime Value)
  	{
  		return Value;
  	}

  	public static DateTime UnBox(object Boxed)
  	{
  		// Unboxing null or a value that is not a DateTime throws.
  		return (global::System.DateTime) Boxed;
  	}
  	
  	public static Type MetaType()
  	{
  		return typeof(DateTime);
  	}

    static TBoxedDateTime()
    {
      global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPortTemp).TypeHandle);
    }

  }
}
