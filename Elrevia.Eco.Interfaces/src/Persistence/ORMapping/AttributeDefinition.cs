/*
 * Mapping settings for one attribute: the attribute mapper name, whether nulls are allowed, a
 * length and a Pseudo flag. ORMappingValidator skips the model lookup for Pseudo attributes.
 */
namespace Elrevia.Eco.Persistence.ORMapping
{
	public sealed class AttributeDefinition : StructuralFeatureDefinition
	{
		private string m_AttributeMapper;
		private bool m_AllowNull;
		private int m_Length;
		private bool m_Pseudo;

		public string AttributeMapper
		{
			get { return m_AttributeMapper; }
			set { m_AttributeMapper = value; }
		}

		public bool AllowNull
		{
			get { return m_AllowNull; }
			set { m_AllowNull = value; }
		}

		public int Length
		{
			get { return m_Length; }
			set { m_Length = value; }
		}

		public bool Pseudo
		{
			get { return m_Pseudo; }
			set { m_Pseudo = value; }
		}
	}
}
