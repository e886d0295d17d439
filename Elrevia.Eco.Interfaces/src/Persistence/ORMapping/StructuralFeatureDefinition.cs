/*
 * Base for attribute and single-link mappings: a named definition with a column list, an alias
 * name and an alias object. Columns has no setter and is filled in place.
 */
using System.Text;

namespace Elrevia.Eco.Persistence.ORMapping
{
	public class StructuralFeatureDefinition : NamedDefinition
	{
		private System.Collections.Specialized.StringCollection m_Columns = new System.Collections.Specialized.StringCollection();
		private string m_AliasName;
		private AliasDefinition m_Alias;

		public string AliasName
		{
			get { return m_AliasName; }
			set { m_AliasName = value; }
		}

		public System.Collections.Specialized.StringCollection Columns
		{
			get { return m_Columns; }
		}

		/// <summary>
		/// Joins the columns with ", " and no trailing separator. Columns A and B give "A, B", and
		/// an empty list gives an empty string.
		/// </summary>
		public string ColumnsAsString
		{
			get
			{
				System.Text.StringBuilder o = new StringBuilder();

				for (int i = 0; i < Columns.Count; i++)
				{
					if (i != 0) o.Append(", ");
					o.Append(Columns[i]);
				}

				return o.ToString();
			}
		}

		public AliasDefinition Alias
		{
			get { return m_Alias; }
			set { m_Alias = value; }
		}
	}
}
