using System.ComponentModel;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal
{
  [Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldPMapperElements")]
  public partial class TColumnReference
  {
  	internal TAliasDefinition alias;
  	internal TBoldSQLColumnDescription column;
  	[Browsable(false)]
  	public string AliasColumn
  	{
  		get
  		{
  			string d;
  			string b;
  			System.Object[] c;
  			// Yields "alias.column", for example "p.NAME", the qualified form used in SQL.
  			d = "{0}.{1}";
  			c = new System.Object[2];
  			c[0] = Alias.Name;
  			c[1] = Column.SQLName;
  			b = string.Format(d, c);
  			
  			return b;
  		}
  	}
  	
  	/// <summary>
  	/// Registers itself in the alias's Columns, so Alias must be non-null and the reference belongs
  	/// to that alias from creation.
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
  	
  	/// <summary>
  	/// These members forward to the Delphi runtime helper, as in TNamedElement.
  	/// </summary>
  	public void Free()
  	{
  		TObjectHelper.Free(this);
  	}
  	
  	public class ColumnReferenceFactory : ClassReference {}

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
  	public static string ClassName(TColumnReference.ColumnReferenceFactory Self)
  	{
  		string method_result;
  		
  		method_result = TObjectHelper.ClassName(Self);
  		return method_result;
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static bool ClassNameIs(TColumnReference.ColumnReferenceFactory Self, [System.Runtime.InteropServices.In] string Name)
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
  	public static ClassReference ClassParent(TColumnReference.ColumnReferenceFactory Self)
  	{
  		ClassReference method_result;
  		
  		method_result = TObjectHelper.ClassParent(Self);
  		return method_result;
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static System.Type ClassInfo(TColumnReference.ColumnReferenceFactory Self)
  	{
  		System.Type method_result;
  		
  		method_result = TObjectHelper.ClassInfo(Self);
  		return method_result;
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static bool InheritsFrom(TColumnReference.ColumnReferenceFactory Self, ClassReference AClass)
  	{
  		bool method_result;
  		
  		method_result = TObjectHelper.InheritsFrom(Self, AClass);
  		return method_result;
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static System.Reflection.MemberInfo MethodAddress(TColumnReference.ColumnReferenceFactory Self, [System.Runtime.InteropServices.In] string AName)
  	{
  		System.Reflection.MemberInfo method_result;
  		
  		method_result = TObjectHelper.MethodAddress(Self, AName);
  		return method_result;
  	}
  	[
  		Elrevia.Delphi.TMethod(4)
  	]
  	public static string MethodName(TColumnReference.ColumnReferenceFactory Self, System.Reflection.MemberInfo ACode)
  	{
  		string method_result;
  		
  		method_result = TObjectHelper.MethodName(Self, ACode);
  		return method_result;
  	}
  	public object FieldAddress([System.Runtime.InteropServices.In] string AName)
  	{
  		object method_result;
  		
  		method_result = TObjectHelper.FieldAddress(this, AName);
  		return method_result;
  	}
  	public void Dispatch(ref object Message)
  	{
  		TObjectHelper.Dispatch(this, ref Message);
  	}
  
  	static TColumnReference()
  	{
  		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMapperElements).TypeHandle);
  	}
    
    } // TColumnReference

} // Elrevia.Eco.Internal
