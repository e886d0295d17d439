/*
 * Base for mapping elements that carry a name; the name is also the hash key, so HashBase
 * collections of these elements file and find them by name. The rest of the type passes
 * class-level and instance-level operations through to TObjectHelper.
 */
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
  	/// Public and writable even though Name has no setter.
  	/// </summary>
  	public string fName;
  	/// <summary>
  	/// Returns Name, so two elements with the same name give the same key.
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
  	
  	public void Free()
  	{
  		TObjectHelper.Free(this);
  	}
  	
  	/// <summary>
  	/// Empty ClassReference subclass serving as the Self type of the static helpers below.
  	/// </summary>
  	public class NamedElementFactory : ClassReference {}

  	[
  		return: Elrevia.Delphi.TAliasType(typeof(ClassReference))
  	]
  	public ClassReference ClassType()
  	{
  		return TObjectHelper.ClassType(this);
  	}
  	
  	/// <summary>
  	/// Class-level queries take the factory as Self and return whatever TObjectHelper gives for it.
  	/// </summary>
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static string ClassName(TNamedElement.NamedElementFactory Self)
  	{
  		return TObjectHelper.ClassName(Self);
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static bool ClassNameIs(TNamedElement.NamedElementFactory Self, [In] string Name)
  	{
  		return TObjectHelper.ClassNameIs(Self, Name);
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	[
  		return: Elrevia.Delphi.TAliasType(typeof(ClassReference))
  	]
  	public static ClassReference ClassParent(TNamedElement.NamedElementFactory Self)
  	{
  		return TObjectHelper.ClassParent(Self);
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static System.Type ClassInfo(TNamedElement.NamedElementFactory Self)
  	{
  		return TObjectHelper.ClassInfo(Self);
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static bool InheritsFrom(TNamedElement.NamedElementFactory Self, ClassReference AClass)
  	{
  		return TObjectHelper.InheritsFrom(Self, AClass);
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static System.Reflection.MemberInfo MethodAddress(TNamedElement.NamedElementFactory Self, [In] string AName)
  	{
  		return TObjectHelper.MethodAddress(Self, AName);
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static string MethodName(TNamedElement.NamedElementFactory Self, System.Reflection.MemberInfo ACode)
  	{
  		return TObjectHelper.MethodName(Self, ACode);
  	}
  	/// <summary>
  	/// FieldAddress and Dispatch work on this instance through TObjectHelper.
  	/// </summary>
  	public object FieldAddress([In] string AName)
  	{
  		return TObjectHelper.FieldAddress(this, AName);
  	}
  	public void Dispatch(ref object Message)
  	{
  		TObjectHelper.Dispatch(this, ref Message);
  	}
  
  	/// <summary>
  	/// Runs the class constructor of the unit type it names before this type is first used.
  	/// </summary>
  	static TNamedElement()
  	{
  		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMapperElements).TypeHandle);
  	}
    
    } // TNamedElement

} // Elrevia.Eco.Internal
