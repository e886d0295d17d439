/*
 * Holds type conditions for lookup by name through the HashBase base class; the indexer casts the
 * GetByName result, and TTypeDiscriminator keeps its by-name discriminator values in one of these.
 */
using Elrevia.Eco.Collections;
using System.ComponentModel;

namespace Elrevia.Eco.Internal
{
  [Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldPMapperElements")]
  public class TTypeConditionCollection : HashBase
  {
  	[
  		System.Runtime.CompilerServices.IndexerName("Items"),
  		Browsable(false)
  	]
  	public TTypeCondition this[string value]
  	{
  		get
  		{
  			return (TTypeCondition)GetByName(value);
  		}
  	}
  
  	public void Add(TTypeCondition value)
  	{
  		InternalAdd(value);
  	}
  
  	static TTypeConditionCollection()
  	{
  		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMapperElements).TypeHandle);
  	}
  	public TTypeConditionCollection()
  	{
  	}
    
    } // TTypeConditionCollection

} // Elrevia.Eco.Internal
