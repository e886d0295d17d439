/*
 * Holds discriminator implementations for lookup through the HashBase base class; since each
 * element's hash key is its discriminator's name, the indexer's Name argument is a discriminator
 * name, not a column name, and the result is cast from GetByName.
 */
using Elrevia.Eco.Collections;
using System.ComponentModel;

namespace Elrevia.Eco.Internal
{
  [Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldPMapperElements")]
  public class TTypeDiscriminatorImplementationCollection : HashBase
  {
  	[
  		System.Runtime.CompilerServices.IndexerName("Items"),
  		Browsable(false)
  	]
  	public TTypeDiscriminatorImplementation this[string Name]
  	{
  		get
  		{
  			return (TTypeDiscriminatorImplementation)GetByName(Name);
  		}
  	}
  
  	public void Add(TTypeDiscriminatorImplementation value)
  	{
  		InternalAdd(value);
  	}
  
  	static TTypeDiscriminatorImplementationCollection()
  	{
  		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMapperElements).TypeHandle);
  	}
  	public TTypeDiscriminatorImplementationCollection()
  	{
  	}
    
    } // TTypeDiscriminatorImplementationCollection

} // Elrevia.Eco.Internal
