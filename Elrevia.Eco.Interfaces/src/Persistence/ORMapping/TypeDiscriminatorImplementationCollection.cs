/*
 * Name-keyed collection of discriminator implementations built on HashBase. The indexer uses an as
 * cast, so an item of another type reads as null.
 */
using Elrevia.Eco.Collections;

namespace Elrevia.Eco.Persistence.ORMapping
{
	public sealed class TypeDiscriminatorImplementationCollection : HashBase
	{
		public void Add(TypeDiscriminatorImplementation value)
		{
			InternalAdd(value);
		}

		public TypeDiscriminatorImplementation this[string name]
		{
			get
			{
				return GetByName(name) as TypeDiscriminatorImplementation;
			}
		}
	}
}
