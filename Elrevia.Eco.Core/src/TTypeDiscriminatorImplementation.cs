/*
 * Column reference for a discriminator on one alias; the base constructor already adds it to the
 * alias's Columns, and its hash key is the discriminator's name, so collections of these are
 * searched by discriminator rather than column.
 */
using Elrevia.Eco.Collections;
using Elrevia.Eco.Persistence;
using System.ComponentModel;

namespace Elrevia.Eco.Internal
{
  [Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldPMapperElements")]
  public class TTypeDiscriminatorImplementation : TColumnReference, IHashBaseElement
  {
  	internal TTypeDiscriminator discriminator;
  	public object GetHashKey()
  	{
  		return Discriminator.GetHashKey();
  	}
  	
  	/// <summary>
  	/// Discriminator must not be null by the time GetHashKey is called.
  	/// </summary>
  	public TTypeDiscriminatorImplementation(TTypeDiscriminator Discriminator, TBoldSQLColumnDescription Column, TAliasDefinition Alias) : base(Alias, Column)
  	{
  		discriminator = Discriminator;
  		column = Column;
  		base.alias = Alias;
  	}
  
  	[Browsable(false)]
  	public TTypeDiscriminator Discriminator
  	{
  		get
  		{
  			return discriminator;
  		}
  	}
  
  	static TTypeDiscriminatorImplementation()
  	{
  		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMapperElements).TypeHandle);
  	}
    
    } // TTypeDiscriminatorImplementation

} // Elrevia.Eco.Internal
