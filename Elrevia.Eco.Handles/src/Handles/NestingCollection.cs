/*
 * Holds the nestings that share one static context and names any unnamed entry when it is
 * inserted. Both its own membership changes and edits inside any nesting come out as a single
 * OnChange event.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace  Elrevia.Eco.Handles
{
	[Serializable]
	[ListBindable(false)]
	public sealed class NestingCollection : CollectionBase
	{
		private Elrevia.Eco.Services.IStaticContext m_StaticContext;

		public Elrevia.Eco.Services.IStaticContext StaticContext
		{
			get{return m_StaticContext;}
		}

		public NestingCollection(Elrevia.Eco.Services.IStaticContext staticContext)
			:base()
		{
			m_StaticContext = staticContext;
		}

		public Nesting this[int index]
		{
			get
			{
				return (Nesting)(List[index]);
			}
		}

		/// <summary>
		/// Matches names exactly and case-sensitively, and returns the first hit or null. This
		/// differs from the case-insensitive check used for generated names.
		/// </summary>
		public Nesting this[string name]
		{
			get
			{
				foreach (Nesting lNesting in List)
				{
					if (lNesting.Name == name)
					{
						return lNesting;
					}
				}
				return null;
			}
		}

		public void Add(Nesting aNesting)
		{
			List.Add(aNesting);
		}

		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}

		public void  AddRange(Nesting[] nestings)
		{
			foreach (Nesting n in nestings)
				Add(n);
		}

		private bool NameIsUnique(string name)
		{
			for (int i = 0; i < Count; i++)
			{
				if (name.ToLower() == this[i].Name.ToLower())
					return false;
			}
			return true;
		}

		/// <summary>
		/// Tries New1, New2 and so on until no entry matches, ignoring case. With New1 and new2
		/// present, it returns New3.
		/// </summary>
		private string GetUniqueName()
		{
			int j = 1;
			string result;
			do
			{
				result = "New" + j.ToString();
				j++;
			} while (! NameIsUnique(result));
			return result;
		}

		internal void Changed()
		{
			if (OnChange != null)
				OnChange(this, EventArgs.Empty);
		}

		/// <summary>
		/// The name is assigned before Owner is set, so the rename raises no Changed of its own and
		/// OnInsertComplete reports the insert once. This runs before the item enters the list, so
		/// a nesting already owned by another collection makes Owner throw and the insert is
		/// abandoned.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);

			Nesting nesting = (Nesting) value;
			if (nesting.Name == null || nesting.Name.Length == 0)
				nesting.Name = GetUniqueName();
			nesting.Owner = this;
		}
	
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			Changed();
		}

		protected override void OnClearComplete()
		{
			base.OnClear ();
			Changed();		
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			Changed();
		}

		public event EventHandler OnChange;
	}
}
