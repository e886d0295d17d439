/*
 * Stores tagged values as an ordered list with at most one entry per tag, and adds a hashtable
 * index once lookups happen on more than five entries. Tag and value strings are pooled in a
 * static table, so equal strings share one instance across all collections.
 */
namespace Elrevia.Eco.UmlRt.Impl
{
	using System.Collections;

	public sealed class TaggedValueCollectionImpl : ITaggedValueCollection
	{
		private const int HashTableLimit = 5;
		private sealed class TaggedValueImpl : ITaggedValue
		{
			private string m_Tag;
			private string m_Value;

			/// <summary>
			/// Static pool shared by every collection; entries are only added, never removed.
			/// </summary>
			private static Hashtable m_Strings = new Hashtable ();

			private static string GetShared (string s)
			{
				string shared = (string) m_Strings[s];
				if (shared == null)
				{
					shared = s;
					m_Strings[shared] = shared;
				}
				return shared;
			}

			public TaggedValueImpl (string tag, string value)
			{
				m_Tag = GetShared (tag);
				m_Value = GetShared (value);
			}

			#region ITaggedValue members

			string ITaggedValue.Tag
			{
				get { return m_Tag; }
			}

			string ITaggedValue.Value
			{
				get { return m_Value; }
			}

			#endregion
		}

		private static readonly ITaggedValueCollection m_Empty = new TaggedValueCollectionImpl ();

		public static ITaggedValueCollection Empty
		{
			get { return m_Empty; }
		}

		private Hashtable m_Hashtable;
		private readonly ArrayList m_List = new ArrayList(1);

		public TaggedValueCollectionImpl ()
		{
		}

		public void SetValue (string tag, string value)
		{
			// Removing first keeps tags unique, and a replaced tag moves to the end of the index
			// order.
			Remove (tag);
			ITaggedValue val = new TaggedValueImpl (tag, value);
			m_List.Add (val);
			if (m_Hashtable != null)
			{
				m_Hashtable[tag] = val;
			}
		}

		public void Remove (string tag)
		{
			ITaggedValue val = GetItemByTag (tag);

			if (val == null)
			{
				return;
			}

			m_List.Remove (val);

			if (m_Hashtable != null)
			{
				m_Hashtable.Remove (tag);
			}
		}

		public ITaggedValue GetItemByTag (string tag)
		{
			// The index is built on the first lookup once the list holds six or more items; from
			// then on SetValue and Remove keep it in step, and it stays even if the list later
			// shrinks.
			if (m_Hashtable == null && m_List.Count > HashTableLimit)
			{
				m_Hashtable = new Hashtable ();
				foreach (ITaggedValue taggedValue in m_List)
				{
					m_Hashtable[taggedValue.Tag] = taggedValue;
				}
			}

			if (m_Hashtable != null)
			{
				return (ITaggedValue) m_Hashtable[tag];
			}

			foreach (ITaggedValue taggedValue in m_List)
			{
				if(taggedValue.Tag == tag)
				{
					return taggedValue;
				}
			}
			return null;
		}
		
		public ITaggedValue this[int index]
		{
			get { return m_List[index] as ITaggedValue; }
		}


		public int Count
		{
			get { return m_List.Count; }
		}
	}
}
