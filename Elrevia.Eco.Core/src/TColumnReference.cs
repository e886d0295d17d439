/*
 * Points to one column of one table alias and yields its qualified "alias.column" form. Creating a
 * reference adds it to the alias's Columns list, so construction alone registers it and the alias
 * must not be null. The remaining members pass class-level and instance-level operations straight
 * through to TObjectHelper, with the nested factory type standing for the class in the static
 * ones.
 */
using System.ComponentModel;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal
{
  [Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldPMapperElements")]
  public partial class TColumnReference
  {
  	internal TAliasDefinition alias;
  	internal TBoldSQLColumnDescription column;
  	/// <summary>
  	/// Alias name, a dot, then the column's SQL name, e.g. alias p and column NAME give "p.NAME".
  	/// </summary>
  	[Browsable(false)]
  	public string AliasColumn
  	{
  		get
  		{
  			string format;
  			System.Object[] args;
  			format = "{0}.{1}";
  			args = new System.Object[2];
  			args[0] = Alias.Name;
  			args[1] = Column.SQLName;
  			return string.Format(format, args);
  		}
  	}
  	
  	/// <summary>
  	/// Adds itself to Alias.Columns before storing the column; a subclass constructor runs after
  	/// this, so its object is already listed.
  	/// </summary>
  	public TColumnReference(TAliasDefinition Alias, TBoldSQLColumnDescription Column)
  	{
  		alias = Alias;
  		alias.Columns.Add(this);
  		column = Column;
  	}
  
  	[Browsable(false)]
  	public TAliasDefinition Alias
  	{
  		get
  		{
  			return alias;
  		}
  	}
  
  	[Browsable(false)]
  	public TBoldSQLColumnDescription Column
  	{
  		get
  		{
  			return column;
  		}
  	}
  	
  	public void Free()
  	{
  		TObjectHelper.Free(this);
  	}
  	
  	/// <summary>
  	/// Empty ClassReference subclass used only as the type of the Self parameter of the static
  	/// helpers below, which stand for the class rather than an instance.
  	/// </summary>
  	public class ColumnReferenceFactory : ClassReference {}

  	[
  		return: Elrevia.Delphi.TAliasType(typeof(ClassReference))
  	]
  	public ClassReference ClassType()
  	{
  		return TObjectHelper.ClassType(this);
  	}
  	
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static string ClassName(TColumnReference.ColumnReferenceFactory Self)
  	{
  		return TObjectHelper.ClassName(Self);
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static bool ClassNameIs(TColumnReference.ColumnReferenceFactory Self, [System.Runtime.InteropServices.In] string Name)
  	{
  		return TObjectHelper.ClassNameIs(Self, Name);
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	[
  		return: Elrevia.Delphi.TAliasType(typeof(ClassReference))
  	]
  	public static ClassReference ClassParent(TColumnReference.ColumnReferenceFactory Self)
  	{
  		return TObjectHelper.ClassParent(Self);
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static System.Type ClassInfo(TColumnReference.ColumnReferenceFactory Self)
  	{
  		return TObjectHelper.ClassInfo(Self);
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static bool InheritsFrom(TColumnReference.ColumnReferenceFactory Self, ClassReference AClass)
  	{
  		return TObjectHelper.InheritsFrom(Self, AClass);
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static System.Reflection.MemberInfo MethodAddress(TColumnReference.ColumnReferenceFactory Self, [System.Runtime.InteropServices.In] string AName)
  	{
  		return TObjectHelper.MethodAddress(Self, AName);
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static string MethodName(TColumnReference.ColumnReferenceFactory Self, System.Reflection.MemberInfo ACode)
  	{
  		return TObjectHelper.MethodName(Self, ACode);
  	}
  	/// <summary>
  	/// Instance-level lookups, also passed through to TObjectHelper with this object.
  	/// </summary>
  	public object FieldAddress([System.Runtime.InteropServices.In] string AName)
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
  	static TColumnReference()
  	{
  		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMapperElements).TypeHandle);
  	}
    
    } // TColumnReference

} // Elrevia.Eco.Internal
