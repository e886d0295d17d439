/*
 * Name-keyed collection of key definitions built on HashBase. The indexer's as cast yields null
 * for items of another type.
 */
using Elrevia.Eco.Collections;

namespace Elrevia.Eco.Persistence.ORMapping
{
	public sealed class KeyDefinitionCollection : HashBase
	{
		public void Add(KeyDefinition value)
		{
			InternalAdd(value);
		}

		public KeyDefinition this[string name]
		{
			get
			{
				return GetByName(name) as KeyDefinition;
			}
		}
	}
}
