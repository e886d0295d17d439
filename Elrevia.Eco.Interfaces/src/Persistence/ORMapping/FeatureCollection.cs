/*
 * Name-keyed collection of structural feature definitions. The indexer casts with as, so an item
 * of another type reads as null.
 */
using Elrevia.Eco.Collections;

namespace Elrevia.Eco.Persistence.ORMapping
{
	public sealed class FeatureCollection : HashBase
	{
		public void Add(StructuralFeatureDefinition value)
		{
			InternalAdd(value);
		}

		public StructuralFeatureDefinition this[string name]
		{
			get
			{
				return GetByName(name) as StructuralFeatureDefinition;
			}
		}
	}
}
