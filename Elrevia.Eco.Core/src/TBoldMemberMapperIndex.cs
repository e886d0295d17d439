/*
 * String-keyed hash index of member persistence mappers, where each mapper's key is its
 * ExpressionName.
 */
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Collections;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.Persistence.Configuration;

namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldPMappers")]
	public class TBoldMemberMapperIndex : TBoldStringHashIndex
	{
		/// <summary>
		/// Supplies the key string the base index uses for an item, so mappers with equal
		/// ExpressionName share one key.
		/// </summary>
		protected internal override string ItemAsKeyString(object Item)
		{
			return (Item as TBoldMemberPersistenceMapper).ExpressionName;
		}
		static TBoldMemberMapperIndex()
		{
			global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMappers).TypeHandle);
		}
		public TBoldMemberMapperIndex()
		{
		}
	}
}
