/*
 * A named discriminator value for a class. The validator requires a non-empty Name and Value, and
 * it counts an inherited condition for a subclass only when IsFinal is set.
 */
namespace Elrevia.Eco.Persistence.ORMapping
{
	public sealed class TypeCondition : NamedDefinition
	{
		private string m_Value;
		private bool m_IsFinal;
		private TypeDiscriminator m_Discriminator;

		public string Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}

		public bool IsFinal
		{
			get { return m_IsFinal; }
			set { m_IsFinal = value; }
		}

		public TypeDiscriminator Discriminator
		{
			get { return m_Discriminator; }
			set { m_Discriminator = value; }
		}
	}
}
