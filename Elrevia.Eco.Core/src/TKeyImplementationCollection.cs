/*
 * Holds key implementations for lookup by name through the HashBase base class; the indexer casts
 * whatever GetByName returns, and FindJoinKey treats a null result as no key of that name.
 */
using Elrevia.Eco.Collections;
using System.ComponentModel;

namespace Elrevia.Eco.Internal
{
  [Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldPMapperElements")]
  public class TKeyImplementationCollection : HashBase
  {
  	[
  		System.Runtime.CompilerServices.IndexerName("Items"),
  		Browsable(false)
  	]
  	public TKeyImplementation this[string Name]
  	{
  		get
  		{
  			return (TKeyImplementation)GetByName(Name);
  		}
  	}
  
  	public void Add(TKeyImplementation value)
  	{
  		InternalAdd(value);
  	}
  
  	static TKeyImplementationCollection()
  	{
  		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMapperElements).TypeHandle);
  	}
  	public TKeyImplementationCollection()
  	{
  	}
    
    } // TKeyImplementationCollection

} // Elrevia.Eco.Internal
