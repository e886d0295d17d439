/*
 * Models one attribute of a model class, reading most of its settings from the member's tagged
 * values on every access instead of storing them. The persistence tag, the derived tag and the
 * owning class's effective persistence together decide whether the attribute is stored. The
 * constructor fixes the boxed value type and attaches the attribute to its parent class.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Elrevia.Eco;

namespace Elrevia.Eco.Internal
{
  [Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldMeta")]
  public class TMoldAttribute : TMoldMember
  {
  	private string initialValue;
  	private System.Type boxedType;
  	private bool ReadAllowNullTag()
  	{
  		return Elrevia.Eco.Internal.Units.BoldDefaultTaggedValues.TVIsTrue(this["AllowNULL"]);
  	}
  	
  	/// <summary>
  	/// 255 is the default passed to StrToIntDef for the Length tag.
  	/// </summary>
  	private int ReadLengthTag()
  	{
  		return Elrevia.Eco.Internal.Units.BoldUtils.StrToIntDef(this["Length"], 255);
  	}
  	
  	/// <summary>
  	/// Compares the persistence tag case-insensitively with the persistent value, which is also
  	/// passed as the second argument of the lookup.
  	/// </summary>
  	private bool IsPersistentTag()
  	{
  		return Elrevia.Eco.Internal.Units.BoldUtils.AnsiSameText(
  			GetStdTVByName(
  				Elrevia.Eco.Internal.Units.BoldUMLTaggedValues.TAG_PERSISTENCE, 
  				Elrevia.Eco.Internal.Units.BoldUMLTaggedValues.TV_PERSISTENCE_PERSISTENT), 
  			Elrevia.Eco.Internal.Units.BoldUMLTaggedValues.TV_PERSISTENCE_PERSISTENT);
  	}
  	
  	private string ReadDefaultDbValueTag()
  	{
  		return this["DefaultDBValue"];
  	}
  	
  	private string GetBoxedTypeFullName()
  	{
  		return BoxedType.FullName;
  	}
  	
  	protected override bool GetReverseDerived()
  	{
  		return Elrevia.Eco.Internal.Units.BoldDefaultTaggedValues.TVIsTrue(this["DerivedSettable"]);
  	}
  	
  	protected override bool GetDerived()
  	{
  		return Elrevia.Eco.Internal.Units.BoldDefaultTaggedValues.TVIsTrue(
  			GetStdTVByName(Elrevia.Eco.Internal.Units.BoldUMLTaggedValues.TAG_DERIVED, "False"));
  	}
  	
  	/// <summary>
  	/// True only when the attribute is persistent, not derived, and its class is effectively
  	/// persistent; e.g. a persistent, non-derived attribute of a class that is not effectively
  	/// persistent gives false.
  	/// </summary>
  	protected override bool GetEffectivePersistent()
  	{
  		int d;
  		if (!Persistent || Derived || !MoldClass.EffectivePersistent)
  		{
  			d = 0;
  		}
  		else
  		{
  			d = 1;
  		}
  		
  		return d != 0;
  	}
  	
  	protected override bool GetEffectiveDelayedFetch()
  	{
  		return base.GetEffectiveDelayedFetch();
  	}
  	
  	protected override string GetUMLClassName()
  	{
  		return "Attribute";
  	}
  	
  	protected override System.Type GetBoxedType()
  	{
  		return boxedType;
  	}
  	
  	/// <summary>
  	/// SetMoldClass must run before MoldClass.Attributes.Add, since MoldClass reads what it sets;
  	/// changeability starts as Changeable.
  	/// </summary>
  	public TMoldAttribute(TMoldClass Parent, [In] string Name, System.Type BoxedType) : base(Name)
  	{
  		this.Changeability = Elrevia.Eco.UmlRt.ChangeableKind.Changeable;
  		boxedType = BoxedType;
  		SetMoldClass(Parent);
  		this.MoldClass.Attributes.Add(this);
  	}
  	
  	[Browsable(false)]
  	public bool AllowNull
  	{
  		get
  		{
  			return ReadAllowNullTag();
  		}
  	}
  
  	[Browsable(false)]
  	public string EffectiveTypeName
  	{
  		get
  		{
  			return GetBoxedTypeFullName();
  		}
  	}
  
  	[Browsable(false)]
  	public int Length
  	{
  		get
  		{
  			return ReadLengthTag();
  		}
  	}
  
  	/// <summary>
  	/// Unlike the tag-backed properties, held in a field and changed only through this setter.
  	/// </summary>
  	[Browsable(false)]
  	public string InitialValue
  	{
  		get
  		{
  			return initialValue;
  		}
  		set
  		{
  			initialValue = value;
  		}
  	}
  
  	[Browsable(false)]
  	public bool Derived
  	{
  		get
  		{
  			return GetDerived();
  		}
  	}
  
  	[Browsable(false)]
  	public bool Persistent
  	{
  		get
  		{
  			return IsPersistentTag();
  		}
  	}
  
  	[Browsable(false)]
  	public bool ReverseDerived
  	{
  		get
  		{
  			return GetReverseDerived();
  		}
  	}
  
  	[Browsable(false)]
  	public string DefaultDBValue
  	{
  		get
  		{
  			return ReadDefaultDbValueTag();
  		}
  	}
  
  	static TMoldAttribute()
  	{
  		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldMeta).TypeHandle);
  	}
    
    } // TMoldAttribute

} // Elrevia.Eco.Internal
