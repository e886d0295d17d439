/*
 * Collection of type discriminators built on HashBase, with lookup by name.
 * TSelectQuery.CollectDiscriminators uses it to record each discriminator name once.
 */
using System.Runtime.CompilerServices;
using System.ComponentModel;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco;
using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Collections;

namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldPMapperElements")]
	public class TTypeDiscriminatorCollection : HashBase
	{
		[IndexerName("Items")]
		[Browsable(false)]
		public TTypeDiscriminator this[string Name]
		{
			get
			{
				return (TTypeDiscriminator)GetByName(Name);
			}
		}
		/// <summary>
		/// Stores through InternalAdd, while TSelectQuery.CollectDiscriminators checks names first.
		/// </summary>
		public void Add(TTypeDiscriminator value)
		{
			InternalAdd(value);
		}
		static TTypeDiscriminatorCollection()
		{
			global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMapperElements).TypeHandle);
		}
		public TTypeDiscriminatorCollection()
		{
		}
	}
}
