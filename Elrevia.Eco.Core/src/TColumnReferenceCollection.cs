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
  		int limit, i;
  		StringCollection result = new StringCollection();
  		limit = Count - 1;
  		i = 0;
  		if (limit >= i)
  		{
  			// Makes the bound exclusive: with 3 items it loops i = 0, 1, 2 and stops at 3.
  			limit++;
  			do
  			{
  				if (Mode == AliasMode.UseAlias)
  				{
  					result.Add(this[i].AliasColumn);
  				}
  				else
  				{
  					result.Add(this[i].Column.SQLName);
  				}
  				i++;
  			} while (i != limit);
  		}
  		return result;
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
