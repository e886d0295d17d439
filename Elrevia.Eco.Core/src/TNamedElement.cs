using Elrevia.Eco.Collections;
using Elrevia.Delphi;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Elrevia.Eco.Internal
{
  [Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldPMapperElements")]
  public partial class TNamedElement : IHashBaseElement
  {
  	/// <summary>
  	/// Serves as the hash key, so renaming after the element joins a hash collection would break
  	/// lookup by name.
  	/// </summary>
  	public string fName;
  	/// <summary>
  	/// HashBase collections look elements up by name through this key.
  	/// </summary>
  	public object GetHashKey()
  	{
  		return Name;
  	}
  	
  	public TNamedElement(string Name)
  	{
  		fName = Name;
  	}
  
  	[Browsable(false)]
  	public string Name
  	{
  		get
  		{
  			return fName;
  		}
  	}
  	
  	/// <summary>
  	/// These members forward to the Delphi runtime helper, exposing TObject-style methods on this
  	/// class.
  	/// </summary>
  	public void Free()
  	{
  		TObjectHelper.Free(this);
  	}
  	
  	public class NamedElementFactory : ClassReference {}

  	[
  		return: Elrevia.Delphi.TAliasType(typeof(ClassReference))
  	]
  	public ClassReference ClassType()
  	{
  		ClassReference method_result;
  		
  		method_result = TObjectHelper.ClassType(this);
  		return method_result;
  	}
  	
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static string ClassName(TNamedElement.NamedElementFactory Self)
  	{
  		string method_result;
  		
  		method_result = TObjectHelper.ClassName(Self);
  		return method_result;
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static bool ClassNameIs(TNamedElement.NamedElementFactory Self, [In] string Name)
  	{
  		bool method_result;
  		
  		method_result = TObjectHelper.ClassNameIs(Self, Name);
  		return method_result;
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	[
  		return: Elrevia.Delphi.TAliasType(typeof(ClassReference))
  	]
  	public static ClassReference ClassParent(TNamedElement.NamedElementFactory Self)
  	{
  		ClassReference method_result;
  		
  		method_result = TObjectHelper.ClassParent(Self);
  		return method_result;
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static System.Type ClassInfo(TNamedElement.NamedElementFactory Self)
  	{
  		System.Type method_result;
  		
  		method_result = TObjectHelper.ClassInfo(Self);
  		return method_result;
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static bool InheritsFrom(TNamedElement.NamedElementFactory Self, ClassReference AClass)
  	{
  		bool method_result;
  		
  		method_result = TObjectHelper.InheritsFrom(Self, AClass);
  		return method_result;
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static System.Reflection.MemberInfo MethodAddress(TNamedElement.NamedElementFactory Self, [In] string AName)
  	{
  		System.Reflection.MemberInfo method_result;
  		
  		method_result = TObjectHelper.MethodAddress(Self, AName);
  		return method_result;
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static string MethodName(TNamedElement.NamedElementFactory Self, System.Reflection.MemberInfo ACode)
  	{
  		string method_result;
  		
  		method_result = TObjectHelper.MethodName(Self, ACode);
  		return method_result;
  	}
  	/// <summary>
  	/// Resolves a field by name through the runtime helper; the result depends on that helper.
  	/// </summary>
  	public object FieldAddress([In] string AName)
  	{
  		object method_result;
  		
  		method_result = TObjectHelper.FieldAddress(this, AName);
  		return method_result;
  	}
  	/// <summary>
  	/// Message is passed by reference, so a handler may replace it.
  	/// </summary>
  	public void Dispatch(ref object Message)
  	{
  		TObjectHelper.Dispatch(this, ref Message);
  	}
  
  	static TNamedElement()
  	{
  		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMapperElements).TypeHandle);
  	}
    
    } // TNamedElement

} // Elrevia.Eco.Internal
