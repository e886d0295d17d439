using Elrevia.Eco.Collections;
using System.Collections.Specialized;

namespace Elrevia.Eco.Internal
{
  /// <summary>
  /// Ordered list of column references, indexed by position.
  /// </summary>
  [Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldPMapperElements")]
  public class TColumnReferenceCollection : CollectionBase
  {
  	[
  		System.Runtime.CompilerServices.IndexerName("Items"),
  		System.ComponentModel.Browsable(false)
  	]
  	public TColumnReference this[int index]
  	{
  		get
  		{
  			return (TColumnReference)InternalList[index];
  		}
  	}
  
  	public int Add(TColumnReference value)
  	{
  		return InternalList.Add(value);
  	}
  	/// <summary>
  	/// Builds column names in list order, such as "p.NAME" with UseAlias or plain "NAME"
  	/// otherwise. An empty list gives an empty collection.
  	/// </summary>
  	public StringCollection CreateStringCollection(AliasMode Mode)
  	{
  		int a, b;
  		StringCollection c = new StringCollection();
  		int d = 0;
  		a = Count - 1;
  		b = d;
  		if (a >= b)
  		{
  			// Makes the bound exclusive: with 3 items it loops b = 0, 1, 2 and stops at 3.
  			a++;
  			do
  			{
  				if (Mode == AliasMode.UseAlias)
  				{
  					c.Add(this[b].AliasColumn);
  				}
  				else
  				{
  					c.Add(this[b].Column.SQLName);
  				}
  				b++;
  			} while (b != a);
  		}
  		return c;
  	}
  	
  	public void AddRange(TColumnReferenceCollection range)
  	{
  		// Adds the elements of range, not the collection itself.
  		InternalList.AddRange(range);
  	}
  
  	static TColumnReferenceCollection()
  	{
  		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMapperElements).TypeHandle);
  	}
  	public TColumnReferenceCollection()
  	{
  	}
    
    } // TColumnReferenceCollection

} // Elrevia.Eco.Internal
