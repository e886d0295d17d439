/*
 * Binds a named discriminator to a column and holds the linked TypeDiscriminator. The validator
 * reports an error when Name or ColumnName is an empty string.
 */
using Elrevia.Eco.Collections;

namespace Elrevia.Eco.Persistence.ORMapping
{
	public sealed class TypeDiscriminatorImplementation : NamedDefinition
	{
		private string m_ColumnName;
		private TypeDiscriminator m_Discriminator;

		public string ColumnName
		{
			get { return m_ColumnName; }
			set { m_ColumnName = value; }
		}

		public TypeDiscriminator Discriminator
		{
			get { return m_Discriminator; }
			set { m_Discriminator = value; }
		}
	}
}
