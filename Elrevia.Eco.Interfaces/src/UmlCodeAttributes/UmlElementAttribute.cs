/*
 * Attribute with an optional meta type string and a settable Index; the parameterless constructor
 * leaves MetaType null and Index 0.
 */
using System;

namespace Elrevia.Eco.UmlCodeAttributes
{
	[AttributeUsage(AttributeTargets.All)]
	public sealed class UmlElementAttribute : Attribute
	{
		private string m_MetaType;
		private int m_Index;

		public UmlElementAttribute()
		{
		}

		public UmlElementAttribute(string metaType)
		{
			m_MetaType = metaType;
		}

		public string MetaType
		{
			get
			{
				return m_MetaType;
			}
		}

		public int Index
		{
			get
			{
				return m_Index;
			}

			set
			{
				m_Index = value;
			}
		}
	}
}
