using System;
using System.ComponentModel;
using Elrevia.Eco.Collections;
using Elrevia.Eco.Persistence;

namespace Elrevia.Eco.Internal
{
  /// <summary>
  /// One table occurrence in a query, with the keys, discriminators and columns bound to it.
  /// </summary>
  [Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldPMapperElements")]
  public class TAliasDefinition : TNamedElement
  {
  	internal bool extentRequiresDiscriminator;
  	internal TBoldSQLTableDescription table;
  	internal TKeyImplementationCollection keys;
  	internal TTypeDiscriminatorImplementationCollection discriminators;
  	internal TColumnReferenceCollection columns;
  	internal TKeyImplementation idKey;
  	internal TColumnReference startTimeColumn;
  	internal TColumnReference stopTimeColumn;
  	internal bool isMainAlias;
  	public bool fContainsStartTime;
  	public bool fContainsStopTime;
  	[Browsable(false)]
  	public string AliasTable
  	{
  		get
  		{
  			// Yields "table alias", for example "PERSON p" for table PERSON and alias p, as used
  			// in a FROM clause.
  			return string.Format("{0} {1}", (object)Table.SQLName, (object)Name);
  		}
  	}
  	
  	[Browsable(false)]
  	public TKeyImplementation IdKey
  	{
  		// Lazy lookup that caches the first key whose definition is marked as the id. When none is
  		// found the field stays null, so the search runs again on the next read.
  		get
  		{
  			TKeyImplementation c, d;
  			if (idKey == null)
  			{
  				System.Collections.IEnumerator e;
  				e = Keys.GetEnumerator();
  				// Stops as soon as an id key is found, so a later id key is ignored.
  				while (e.MoveNext() && idKey == null)
  				{
  					c = (TKeyImplementation)e.Current;
  					if (c.KeyDefinition.IsId == true)
  					{
  						idKey = c;
  					}
  				}
  			}
  			d = idKey;
  			
  			return d;
  		}
  	}
  	
  	public TAliasDefinition(string Name, TBoldSQLTableDescription Table, bool ExtentRequiresDiscriminator, bool ContainsStartTime, bool ContainsStopTime, bool IsMainAlias) : base(Name)
  	{
  		table = Table;
  		extentRequiresDiscriminator = ExtentRequiresDiscriminator;
  		keys = new TKeyImplementationCollection();
  		discriminators = new TTypeDiscriminatorImplementationCollection();
  		columns = new TColumnReferenceCollection();
  		fContainsStartTime = ContainsStartTime;
  		fContainsStopTime = ContainsStopTime;
  		isMainAlias = IsMainAlias;
  	}
  	
  	/// <summary>
  	/// Returns the key pair to join this alias to Alias on, matching keys by name; null if the two
  	/// share no key name.
  	/// </summary>
  	public TKeyJoinPair FindJoinKey(TAliasDefinition Alias)
  	{
  		TKeyImplementation c;
  		TKeyJoinPair d = null;
  		TKeyImplementation e;
  		foreach (object h in (System.Collections.IEnumerable)Keys)
  		{
  			e = h as TKeyImplementation;
  			c = Alias.Keys[e.Name];
  			if (c != null)
  			{
  				// A pair is replaced by an id key when the current choice is not an id. Among
  				// non-id keys, one whose other side uses no more discriminator, key and constant
  				// columns replaces it; ties go to the later key. Once an id pair is held it is
  				// kept.
  				if (d == null || ((!(d.Key1.KeyDefinition.IsId)) && e.KeyDefinition.IsId == true || 
  					((!(d.Key1.KeyDefinition.IsId)) && c.DiscriminatorColumns.Count <= d.Key2.DiscriminatorColumns.Count && 
  					c.KeyColumns.Count <= d.Key2.KeyColumns.Count && c.ConstantColumns.Count <= d.Key2.ConstantColumns.Count)))
  				{
  					d = new TKeyJoinPair(e, c);
  				}
  			}
  		}
  		
  		return d;
  	}
  	
  	public bool HasIdKey()
  	{
  		return this.IdKey != null;
  	}
  	
  	[Browsable(false)]
  	public TBoldSQLTableDescription Table
  	{
  		get
  		{
  			return table;
  		}
  	}
  
  	[Browsable(false)]
  	public bool ExtentRequiresDiscriminator
  	{
  		get
  		{
  			return extentRequiresDiscriminator;
  		}
  	}
  
  	[Browsable(false)]
  	public TKeyImplementationCollection Keys
  	{
  		get
  		{
  			return keys;
  		}
  	}
  
  	[Browsable(false)]
  	public TTypeDiscriminatorImplementationCollection Discriminators
  	{
  		get
  		{
  			return discriminators;
  		}
  	}
  
  	[Browsable(false)]
  	public TColumnReferenceCollection Columns
  	{
  		get
  		{
  			return columns;
  		}
  	}
  
  	[Browsable(false)]
  	public bool ContainsStartTime
  	{
  		get
  		{
  			return fContainsStartTime;
  		}
  	}
  
  	[Browsable(false)]
  	public TColumnReference StartTimeColumn
  	{
  		get
  		{
  			return startTimeColumn;
  		}
  		set
  		{
  			startTimeColumn = value;
  		}
  	}
  
  	[Browsable(false)]
  	public TColumnReference StopTimeColumn
  	{
  		get
  		{
  			return stopTimeColumn;
  		}
  		set
  		{
  			stopTimeColumn = value;
  		}
  	}
  
  	[Browsable(false)]
  	public bool ContainsStopTime
  	{
  		get
  		{
  			return fContainsStopTime;
  		}
  	}
  
  	[Browsable(false)]
  	public bool IsMainAlias
  	{
  		get
  		{
  			return isMainAlias;
  		}
  	}
  
  	static TAliasDefinition()
  	{
  		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMapperElements).TypeHandle);
  	}
    
    } // TAliasDefinition

} // Elrevia.Eco.Internal
