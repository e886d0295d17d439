/*
 * Collection of alias definitions built on HashBase. The indexer looks an alias up by name, and
 * Add stores one through InternalAdd. TSelectQuery.AddAlias treats a null lookup result as meaning
 * that no alias with that name is stored yet, and only then calls Add.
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
	public class TAliasCollection : HashBase
	{
		[IndexerName("Items")]
		[Browsable(false)]
		public TAliasDefinition this[string Name]
		{
			get
			{
				return (TAliasDefinition)GetByName(Name);
			}
		}
		public void Add(TAliasDefinition value)
		{
			InternalAdd(value);
		}
		static TAliasCollection()
		{
			global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMapperElements).TypeHandle);
		}
		public TAliasCollection()
		{
		}
	}
}
