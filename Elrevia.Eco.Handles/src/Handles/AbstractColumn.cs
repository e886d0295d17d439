using System;
using System.ComponentModel;
using System.Drawing.Design;

using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Abstract base for ModelElement property columns.
	/// Subclasses contain information on how a specific column should be derived,
	/// and provides the indexing support needed by an EcoView.
	/// </summary>
	[Serializable]
	public abstract class AbstractColumn
	{
		private	ColumnCollection	m_Owner = null;

		internal ColumnCollection Owner 
		    {
			get 
			{
				return m_Owner;
			}
			set 
			{
				// A column belongs to at most one collection; assigning a different owner throws,
				// while reassigning the same owner or setting it from null is allowed.
				if (m_Owner != null && m_Owner != value) 
				{
					throw new NotSupportedException();
				}
				m_Owner = value;
			}
		}
		
		/// <summary>
		/// A column that is not yet in a collection changes silently, since there is no owner to
		/// notify.
		/// </summary>
		protected void Changed() 
		    {
			if (m_Owner != null) 
			{
				m_Owner.Changed();
			}
		}

		/// <summary>
		/// Checks if the name of the column is valid.
		/// If the column name does not consist of letters and digits
		/// without space, an exception is thrown.
		/// </summary>
		/// <param name="aName"></param>
		private	void CheckValidName(string aName) 
		    {
			// The check is case-insensitive. A null name throws NullReferenceException here, not
			// the localized message.
			CharEnumerator cEnum = aName.ToLower().GetEnumerator();
			
			// An empty name fails this first MoveNext and is rejected, so Name can never be set
			// back to "" once it has a value.
			if (cEnum.MoveNext()
				&& ((cEnum.Current >= 'a' & cEnum.Current <= 'z')
                     | cEnum.Current == '_'))
			{
				while (cEnum.MoveNext())
				{
					// After the first character, digits are also allowed. For example "_col2"
					// passes, while "2col" and "my col" throw.
					if (!((cEnum.Current >= 'a' & cEnum.Current <= 'z')
                         | cEnum.Current == '_'
                         | cEnum.Current >= '0' & cEnum.Current <= '9'))
					{
						throw new Exception(
							ResManager.GetString(this, 
							"sInvalidName", 
							aName));
					}
				}
            }
            else
            {
				throw new Exception(
					ResManager.GetString(this, 
					"sInvalidName", 
					aName));
            }
		}
		string m_Name = "";
		/// <summary>
		/// Provides the name by which to access the column by indexer. A valid name starts
		/// with '_' or an ASCII letter and only contains those chars and numbers. The name
		/// cannot contain spaces. 
		/// The name must be unique in the ColumnCollection.
		/// If the name is left empty, the Collection assigns a unique name when added to the
		/// collection.
		/// </summary>
		[LocalizableCategory("sCategoryBinding")]
		[LocalizableDescription("sPropertyColumnName")]
		[DefaultValue("")]
		public string Name 
		    {
			get 
			{
				return m_Name;
			}
			set 
			{
				// The name is validated only when it actually changes, so assigning the current
				// value never throws.
				if( m_Name != value ) 
				{
					CheckValidName(value);
					m_Name = value;
					Changed();
				}
			}
		}

		bool m_IsReadOnly = false;
		/// <summary>
		/// Marks a column as read-only, i.e. not settable.
		/// </summary>
		[LocalizableCategory("sCategoryBinding")]
		[LocalizableDescription("sPropertyIsReadOnly")]
		[DefaultValue(false)]
		public bool IsReadOnly 
		    {
			get 
			{
				return m_IsReadOnly;
			}
			set 
			{
				if (m_IsReadOnly != value) 
				{
					m_IsReadOnly = value;
					Changed();
				}
			}
		}

		string m_NestingName = "";
		/// <summary>
		/// Provides the name of a nested view defined in the same instance as the column collection.
		/// This property is only significant if the Nested property is true.
		/// Refers to a RenderedView.
		/// </summary>
		[LocalizableCategory("sCategoryNesting")]
		[LocalizableDescription("sPropertyNesting")]
		[DefaultValue("")]
		public string NestingName 
		    {
			get 
			{
				return m_NestingName;
			}
			set 
			{
				if (m_NestingName != value) 
				{
					m_NestingName = value;
					Changed();
				}
			}
		}

		bool m_Nested = false;
		/// <summary>
		/// Marks a column as nested. This means that the evaluated value of the column is not rendered
		/// directly. A RenderedView is created from the collection associated with the value,
		/// and that view is rendered instead. The initial rendered view can be set from with
		/// the NestingName property. If it is not set, the last rendered nested view is used.
		/// If no view at all has been used, the collection is not rendered at all (no tag or table header).
		/// </summary>
		[LocalizableCategory("sCategoryNesting")]
		[LocalizableDescription("sPropertyNested")]
		[DefaultValue(false)]
		public bool Nested 
		    {
			get 
			{
				return m_Nested;
			}
			set 
			{
				if (m_Nested != value) 
				{
					m_Nested = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// This is hidden from the property grid and from serialization here; OclColumn overrides
		/// it to show and persist the expression.
		/// </summary>
		[BrowsableAttribute(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract string Expression 
		    {
			get; set;
		}
		
		[BrowsableAttribute(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract bool EventDerivedValue 
		    {
			get;set;
		}
	}
}
