/*
 * Repeatable tag and value string pair; with Inherited=false, derived classes and overriding
 * members do not pick it up.
 */
using System;

namespace Elrevia.Eco.UmlCodeAttributes
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple=true, Inherited=false)]
	public sealed class UmlTaggedValueAttribute : Attribute
	{
		private string m_Tag;
		private string m_Value;
		
		public UmlTaggedValueAttribute(string tag, string value)
		{
			m_Tag = tag;
			m_Value = value;
		}

		public string Tag
		{
			get
			{
				return m_Tag;
			}
		}

		public string Value
		{
			get
			{
				return m_Value;
			}
		}
	}
}
