/*
 * Describes a key of a mapped class. Signature is created empty with the object and, having no
 * setter, is filled in place. IsId marks the id key, and ORMappingValidator counts these along the
 * superclass chain.
 */
namespace Elrevia.Eco.Persistence.ORMapping
{
	public sealed class KeyDefinition : NamedDefinition
	{
		private bool m_IsId;
		private System.Collections.Specialized.StringCollection m_Signature = new System.Collections.Specialized.StringCollection();
		private string m_KeyMapperName;

		public System.Collections.Specialized.StringCollection Signature
		{
			get { return m_Signature; }
		}

		public bool IsId
		{
			get { return m_IsId; }
			set { m_IsId = value; }
		}

		public string KeyMapperName
		{
			get { return m_KeyMapperName; }
			set { m_KeyMapperName = value; }
		}
	}
}
