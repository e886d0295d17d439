using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

using Elrevia.Eco.Globalization;
using Elrevia.Eco.Services;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Provides storage and indexed access for AbstractColumns.
	/// </summary>
	[ListBindable(false)]
	[Editor("Elrevia.Eco.Handles.Design.ColumnCollectionEditor, Elrevia.Eco.Handles.Design", typeof(UITypeEditor))]
	[Serializable]
	public sealed class ColumnCollection : CollectionBase
	    {
		private	IStaticContext	m_StaticContext;

		/// <summary>
		/// Provides access to the static context used when compiling OCL expressions and
		/// validating names of the columns.
		/// Must be set at design time if the collection is directly used
		/// in an EcoView (not a RenderedView).
		/// </summary>
		public IStaticContext StaticContext 
		    {
			get 
			{
				return m_StaticContext;
			}
		}

		/// <summary>
		/// The context may be null; columns that read Owner.StaticContext then fail when they are
		/// used.
		/// </summary>
		public ColumnCollection(IStaticContext staticContext)
		    {
			m_StaticContext = staticContext;
		}

		/// <summary>
		/// Defines an indexer to provide a default collection property for the containing collection.
		/// </summary>
		public AbstractColumn this[int index] 
		    {
			get 
			{
				return ((AbstractColumn) List[index]);
			}
		}

		/// <summary>
		/// Adds a column to the collection.
		/// </summary>
		public void Add(AbstractColumn aColumn)
		    {
			List.Add(aColumn);
		}

		/// <summary>
		/// Returns the index of the passed column.
		/// </summary>
		public int IndexOf(object value)
		    {
			return List.IndexOf(value);
		}

		/// <summary>
		/// Adds the columns of the aray to the collection.
		/// </summary>
		/// <param name="columns"></param>
		public void AddRange(AbstractColumn[] columns)
		    {
			foreach(AbstractColumn col in columns)
			{
				Add(col);
			}
		}

		/// <summary>
		/// Adds the columns of the aray to the collection.
		/// </summary>
		/// <param name="columns"></param>
		public void AddRange(Column[] columns)
		    {
			foreach(Column col in columns)
			{
				Add(col);
			}
		}
		
		private bool NameIsUnique(string name)
		    {
			for(int i = 0; i < Count; i++)
			{
				// The comparison ignores case to match CheckValidName, so "Col" and "col" count as
				// duplicates.
				if(name.ToLower() == this[i].Name.ToLower())
				{
					return false;
				}
			}
			return true;
		}

		private string GetUniqueName()
		{
			// This produces the first free name in the sequence New1, New2, and so on. With New1
			// and New2 taken, it returns "New3".
			string name;
			int i = 1;
			do
			{
				name = "New" + i.ToString();
				i++;
			}while(!NameIsUnique(name));
			return name;
		}
		
		internal void Changed() 
		    {
			if (m_ListChange != null) 
			{
				m_ListChange(this, EventArgs.Empty);
			}
		}

		protected override void OnInsert(int index, object value) 
		    {
			// This runs before the item is stored, so the new column is not yet counted by
			// NameIsUnique.
			base.OnInsert (index, value);
			AbstractColumn col = (AbstractColumn) value;
			if ((col.Name == null) || (col.Name.Length == 0)) 
			{
				// Only empty names are replaced. A name supplied by the caller is never checked
				// for uniqueness against the other columns.
				col.Name = GetUniqueName();
			}

			// This throws NotSupportedException if the column already belongs to another
			// collection, which stops the insert.
			col.Owner = this;
		}
		
		protected override void OnInsertComplete(int index, object value) 
		    {
			base.OnInsertComplete (index, value);
			Changed();
		}

		protected override void OnClearComplete() 
		    {
			// This calls base.OnClear, not base.OnClearComplete, which CollectionBase leaves
			// empty.
			base.OnClear ();
			Changed();
		}

		protected override void OnRemoveComplete(int index, object value) 
		    {
			base.OnRemoveComplete (index, value);
			Changed();
		}

		private EventHandler m_ListChange;
		public event EventHandler OnChange
		    {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				m_ListChange += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				m_ListChange -= value;
			}
		}
	}
}
