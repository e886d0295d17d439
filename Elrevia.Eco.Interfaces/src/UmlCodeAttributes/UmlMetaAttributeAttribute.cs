/*
 * Repeatable attribute pairing a name with a value of any type. Index is a named, settable
 * argument and stays -1 unless it is set.
 */
using System;

namespace Elrevia.Eco.UmlCodeAttributes
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple=true)]
	public sealed class UmlMetaAttributeAttribute : Attribute
	{
		private string m_Name;
		private object m_Value;
		private int m_Index = -1;
		
		public UmlMetaAttributeAttribute(string name, object value)
		{
			m_Name = name;
			m_Value = value;
		}

		public string Name
		{
			get
			{
				return m_Name;
			}
		}

		public object Value
		{
			get
			{
				return m_Value;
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
