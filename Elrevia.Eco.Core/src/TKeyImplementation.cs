/*
 * Realizes a key definition on one table alias: which columns hold the key, which discriminator
 * and constant columns come with it, and whether it is auto-incremented. The constructor links the
 * object both ways, adding it to the alias's Keys and to the definition's KeyImplementations, and
 * marks the definition auto-increment when AutoInc is true; this type never clears that flag
 * again.
 */
using Elrevia.Eco.Persistence;
using System.ComponentModel;
using System.Collections;

namespace Elrevia.Eco.Internal
{
  [Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldPMapperElements")]
  public class TKeyImplementation : TNamedElement
  {
  	internal TColumnReferenceCollection keyColumns;
  	internal TTypeDiscriminatorImplementationCollection discriminatorColumns;
  	internal TKeyDefinition keyDefinition;
  	internal TConstantColumnCollection constantColumns;
  	internal TAliasDefinition alias;
  	internal bool autoInc;
  	internal ArrayList storedAsAttributes;
  	internal bool columnsCoveredByMember;
  	public TKeyImplementation(string Name, TKeyDefinition KeyDefinition, TAliasDefinition Alias, bool AutoInc) : base(Name)
  	{
  		keyDefinition = KeyDefinition;
  		alias = Alias;
  		autoInc = AutoInc;
  		if (autoInc == true)
  		{
  			KeyDefinition.MarkAsAutoInc();
  		}
  		// Added to Alias.Keys, which is looked up by name, before its own column collections are
  		// created, so those are still null at that moment.
  		Alias.Keys.Add(this);
  		keyColumns = new TColumnReferenceCollection();
  		discriminatorColumns = new TTypeDiscriminatorImplementationCollection();
  		constantColumns = new TConstantColumnCollection();
  		storedAsAttributes = new ArrayList();
  		KeyDefinition.KeyImplementations.Add(this);
  	}
  
  	[Browsable(false)]
  	public TKeyDefinition KeyDefinition
  	{
  		get
  		{
  			return keyDefinition;
  		}
  	}
  
  	[Browsable(false)]
  	public TColumnReferenceCollection KeyColumns
  	{
  		get
  		{
  			return keyColumns;
  		}
  	}
  
  	[Browsable(false)]
  	public TTypeDiscriminatorImplementationCollection DiscriminatorColumns
  	{
  		get
  		{
  			return discriminatorColumns;
  		}
  	}
  
  	[Browsable(false)]
  	public TConstantColumnCollection ConstantColumns
  	{
  		get
  		{
  			return constantColumns;
  		}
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
  	public bool AutoInc
  	{
  		get
  		{
  			return autoInc;
  		}
  	}
  
  	[Browsable(false)]
  	public ArrayList StoredAsAttributes
  	{
  		get
  		{
  			return storedAsAttributes;
  		}
  	}
  
  	/// <summary>
  	/// Plain flag; this type never sets it itself.
  	/// </summary>
  	[Browsable(false)]
  	public bool ColumnsCoveredByMember
  	{
  		get
  		{
  			return columnsCoveredByMember;
  		}
  		set
  		{
  			columnsCoveredByMember = value;
  		}
  	}
  
  	static TKeyImplementation()
  	{
  		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMapperElements).TypeHandle);
  	}
    
    } // TKeyImplementation

} // Elrevia.Eco.Internal
