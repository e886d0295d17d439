/*
 * Mapping of a single-valued link, inheriting the name, columns and alias. ClassName and KeyName
 * are plain strings, while OtherEnd and Key hold the ClassDefinition and KeyDefinition objects;
 * nothing in this class keeps the two in step.
 */
namespace Elrevia.Eco.Persistence.ORMapping
{
	public sealed class SingleLinkDefinition : StructuralFeatureDefinition
	{
		private string m_OrderColumn;
		private string m_ClassName;
		private string m_KeyName;
		private ClassDefinition m_OtherEnd;
		private KeyDefinition m_Key;
		private bool m_IsConstrained;

		public string OrderColumn
		{
			get { return m_OrderColumn; }
			set { m_OrderColumn = value; }
		}

		public string ClassName
		{
			get { return m_ClassName; }
			set { m_ClassName = value; }
		}

		public string KeyName
		{
			get { return m_KeyName; }
			set { m_KeyName = value; }
		}

		public ClassDefinition OtherEnd
		{
			get { return m_OtherEnd; }
			set { m_OtherEnd = value; }
		}

		public KeyDefinition Key
		{
			get { return m_Key; }
			set { m_Key = value; }
		}

		public bool IsConstrained
		{
			get { return m_IsConstrained; }
			set { m_IsConstrained = value; }
		}
	}
}
