using System.ComponentModel;
using System.Collections;

namespace Elrevia.Eco.Internal
{
  /// <summary>
  /// Logical key shared by the aliases that implement it.
  /// </summary>
  [Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldPMapperElements")]
  public class TKeyDefinition : TNamedElement
  {
  	internal ArrayList keyMappers;
  	internal bool isId;
  	internal bool isAutoInc;
  	internal ArrayList keyImplementations;
  	internal TKeyImplementation autoIncImpl;
  	[Browsable(false)]
  	public int KeyColumnCount
  	{
  		get
  		{
  			// The column count equals the number of key mappers.
  			int c = KeyMappers.Count;
  			
  			return c;
  		}
  	}
  	
  	public TKeyDefinition(string Name) : base(Name)
  	{
  		keyMappers = new ArrayList();
  		keyImplementations = new ArrayList();
  	}
  	/// <summary>
  	/// The id and auto-increment marks are one-way; nothing here resets them.
  	/// </summary>
  	public void MarkAsId()
  	{
  		isId = true;
  	}
  	
  	public void MarkAsAutoInc()
  	{
  		isAutoInc = true;
  	}
  
  	[Browsable(false)]
  	public ArrayList KeyMappers
  	{
  		get
  		{
  			ArrayList c = keyMappers;
  			
  			return c;
  		}
  	}
  
  	[Browsable(false)]
  	public bool IsId
  	{
  		get
  		{
  			bool c = isId;
  			
  			return c;
  		}
  	}
  
  	[Browsable(false)]
  	public bool IsAutoInc
  	{
  		get
  		{
  			bool c = isAutoInc;
  			
  			return c;
  		}
  	}
  
  	[Browsable(false)]
  	public ArrayList KeyImplementations
  	{
  		get
  		{
  			ArrayList c = keyImplementations;
  			
  			return c;
  		}
  	}
  
  	/// <summary>
  	/// Not set by MarkAsAutoInc; callers assign it separately.
  	/// </summary>
  	[Browsable(false)]
  	public TKeyImplementation AutoIncImpl
  	{
  		get
  		{
  			TKeyImplementation c = autoIncImpl;
  			
  			return c;
  		}
  		set
  		{
  			autoIncImpl = value;
  		}
  	}
  
  	static TKeyDefinition()
  	{
  		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMapperElements).TypeHandle);
  	}
    
    } // TKeyDefinition

} // Elrevia.Eco.Internal
