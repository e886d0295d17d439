/*
 * Describes a key apart from any table: its key mappers, whose count is the number of key columns,
 * whether it is the id or auto-increment key, and the list of its implementations in aliases, to
 * which each TKeyImplementation adds itself on construction.
 */
using System.ComponentModel;
using System.Collections;

namespace Elrevia.Eco.Internal
{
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
  			return KeyMappers.Count;
  		}
  	}
  	
  	public TKeyDefinition(string Name) : base(Name)
  	{
  		keyMappers = new ArrayList();
  		keyImplementations = new ArrayList();
  	}
  	/// <summary>
  	/// Both Mark methods only set their flag; nothing here clears it again.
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
  			return keyMappers;
  		}
  	}
  
  	[Browsable(false)]
  	public bool IsId
  	{
  		get
  		{
  			return isId;
  		}
  	}
  
  	[Browsable(false)]
  	public bool IsAutoInc
  	{
  		get
  		{
  			return isAutoInc;
  		}
  	}
  
  	[Browsable(false)]
  	public ArrayList KeyImplementations
  	{
  		get
  		{
  			return keyImplementations;
  		}
  	}
  
  	/// <summary>
  	/// Stored as given; nothing here links it to KeyImplementations or IsAutoInc.
  	/// </summary>
  	[Browsable(false)]
  	public TKeyImplementation AutoIncImpl
  	{
  		get
  		{
  			return autoIncImpl;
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
