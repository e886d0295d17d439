/*
 * Keeps the values that tell subclasses apart in one discriminator column, indexed two ways: by
 * name in DiscriminatorValues and by class id in a separate list. The two stores are filled
 * independently, so setting a value by class id does not add it to the named collection.
 */
using Elrevia.Eco.Persistence;
using System.Collections;
using System.ComponentModel;

namespace Elrevia.Eco.Internal
{
  [Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldPMapperElements")]
  public class TTypeDiscriminator : TNamedElement
  {
  	internal TTypeConditionCollection discriminatorValues;
  	internal ISingleColumnAttributemapping mapper;
  	internal TTypeConditionList discriminatorValueList;
  	internal bool isStringType;
  	public TTypeDiscriminator(string Name, ISingleColumnAttributemapping Mapper, string Signature) : base(Name)
  	{
  		mapper = Mapper;
  		// Compared upper-cased, so "System.String" or "system.char" both mark a string type.
  		if (Signature.ToUpper() == "SYSTEM.STRING" || 
  			Signature.ToUpper() == "SYSTEM.CHAR")
  		{
  			isStringType = true;
  		}
  		discriminatorValues = new TTypeConditionCollection();
  		discriminatorValueList = new TTypeConditionList();
  	}
  
  	/// <summary>
  	/// True as soon as any condition's TopSortedIndex is at least ClassId; e.g. indexes 2 and 5
  	/// with ClassId 4 give true, ClassId 6 gives false, and no conditions give false.
  	/// </summary>
  	public bool CanExactifyClass(int ClassId)
  	{
  		bool result;
  		IEnumerator enumerator = DiscriminatorValues.GetEnumerator();
  		result = false;
  		while (!(result) && enumerator.MoveNext())
  		{
  			if (((TTypeCondition)enumerator.Current).TopSortedIndex >= ClassId)
  			{
  				result = true;
  			}
  		}
  		return result;
  	}
  
  	[Browsable(false)]
  	public ISingleColumnAttributemapping Mapper
  	{
  		get
  		{
  			return mapper;
  		}
  	}
  
  	[Browsable(false)]
  	public TTypeConditionCollection DiscriminatorValues
  	{
  		get
  		{
  			return discriminatorValues;
  		}
  	}
  	public TTypeCondition DiscriminatorValuesByClassId(int ClassId)
  	{
  		TTypeCondition result;
  		if (discriminatorValueList.Count > ClassId)
  		{
  			result = discriminatorValueList[ClassId];
  		}
  		else
  		{
  			result = null;
  		}
  		
  		return result;
  	}
  	
  	/// <summary>
  	/// Pads with nulls up to ClassId first: with 2 entries and ClassId 4, indexes 2, 3 and 4 are
  	/// added before index 4 is set.
  	/// </summary>
  	public void SetDiscriminatorValuesByClassId(int ClassId, TTypeCondition value)
  	{
  		while (discriminatorValueList.Count <= ClassId)
  		{
  			discriminatorValueList.Add(null);
  		}
  		discriminatorValueList[ClassId] = value;
  	}
  
  	[Browsable(false)]
  	public bool IsStringType
  	{
  		get
  		{
  			return isStringType;
  		}
  	}
  
  	static TTypeDiscriminator()
  	{
  		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMapperElements).TypeHandle);
  	}
    
    } // TTypeDiscriminator

} // Elrevia.Eco.Internal
