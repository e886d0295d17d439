/*
 * Name-keyed collection of type discriminators built on HashBase. The indexer's as cast yields
 * null for items of another type.
 */
using Elrevia.Eco.Collections;

namespace Elrevia.Eco.Persistence.ORMapping
{
	public sealed class TypeDiscriminatorCollection : HashBase
	{
		public void Add(TypeDiscriminator value)
		{
			InternalAdd(value);
		}

		public TypeDiscriminator this[string name]
		{
			get
			{
				return GetByName(name) as TypeDiscriminator;
			}
		}
	}
}
