/*
 * Describes one table alias used in generated SQL: the table it reads, its alias name, and the
 * keys, discriminators and column references that belong to it. Keys and column references add
 * themselves to these collections when they are constructed, so the alias must exist first.
 */
using System;
using System.ComponentModel;
using Elrevia.Eco.Collections;
using Elrevia.Eco.Persistence;

namespace Elrevia.Eco.Internal
{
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
  	/// <summary>
  	/// Table SQL name and alias name separated by a space, e.g. table PERSON with alias p gives
  	/// "PERSON p".
  	/// </summary>
  	[Browsable(false)]
  	public string AliasTable
  	{
  		get
  		{
  			return string.Format("{0} {1}", Table.SQLName, Name);
  		}
  	}
  	
  	[Browsable(false)]
  	public TKeyImplementation IdKey
  	{
  		get
  		{
  			TKeyImplementation key;
  			// Found once and cached in idKey; the loop stops at the first key whose definition
  			// IsId. With no such key the field stays null, so each later read scans the keys
  			// again.
  			if (idKey == null)
  			{
  				System.Collections.IEnumerator enumerator;
  				enumerator = Keys.GetEnumerator();
  				while (enumerator.MoveNext() && idKey == null)
  				{
  					key = (TKeyImplementation)enumerator.Current;
  					if (key.KeyDefinition.IsId == true)
  					{
  						idKey = key;
  					}
  				}
  			}
  			return idKey;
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
  	/// Returns the pair of this alias's key and the other alias's key of the same name, or null
  	/// when no name is shared. The first match is taken; a later one replaces it only if the
  	/// current pick is not an id key and either the new key is an id key or the other side's
  	/// discriminator, key and constant column counts are each no larger than the current pick's.
  	/// Once an id key is picked it stays. Example: non-id keys A then B, B's partner with 1 key
  	/// column against A's 2 and other counts equal, gives B.
  	/// </summary>
  	public TKeyJoinPair FindJoinKey(TAliasDefinition Alias)
  	{
  		TKeyImplementation otherKey;
  		TKeyJoinPair result = null;
  		TKeyImplementation key;
  		foreach (object item in (System.Collections.IEnumerable)Keys)
  		{
  			key = item as TKeyImplementation;
  			otherKey = Alias.Keys[key.Name];
  			if (otherKey != null)
  			{
  				if (result == null || ((!(result.Key1.KeyDefinition.IsId)) && key.KeyDefinition.IsId == true || 
  					((!(result.Key1.KeyDefinition.IsId)) && otherKey.DiscriminatorColumns.Count <= result.Key2.DiscriminatorColumns.Count && 
  					otherKey.KeyColumns.Count <= result.Key2.KeyColumns.Count && otherKey.ConstantColumns.Count <= result.Key2.ConstantColumns.Count)))
  				{
  					result = new TKeyJoinPair(key, otherKey);
  				}
  			}
  		}
  		
  		return result;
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
  
  	/// <summary>
  	/// Not set by the constructor; stays null until assigned, independently of ContainsStartTime.
  	/// </summary>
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
