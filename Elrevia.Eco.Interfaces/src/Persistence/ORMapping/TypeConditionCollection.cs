/*
 * Name-keyed collection of type conditions built on HashBase. The indexer's as cast yields null
 * for items of another type.
 */
using Elrevia.Eco.Collections;

namespace Elrevia.Eco.Persistence.ORMapping
{
	public sealed class TypeConditionCollection : HashBase
	{
		public void Add(TypeCondition value)
		{
			InternalAdd(value);
		}

		public TypeCondition this[string name]
		{
			get
			{
				return GetByName(name) as TypeCondition;
			}
		}
	}
}
