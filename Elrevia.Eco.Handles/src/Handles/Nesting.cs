/*
 * Describes one named nesting inside a NestingCollection: a name, a type name that is looked up as
 * a classifier, a column list built on demand, and two default flags. Edits to the name, the type
 * name or the columns are passed up through the owning collection's Changed, which raises that
 * collection's OnChange event. The type system, OCL type service, variables and root static
 * context all come from the owner's StaticContext, so the nesting must be in a collection before
 * any of them are read.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Services;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.Handles
{
	[Serializable]
	[TypeConverter(typeof(NestingConverter))] 
	public sealed class Nesting : IStaticContext, IHasTypeSystem
	{
		public Nesting()
		{

		}

		private NestingCollection m_Owner;

		/// <summary>
		/// Binding is one-way. Once a nesting belongs to a collection, assigning any other value,
		/// null included, throws NotSupportedException. Assigning the same collection again is
		/// allowed.
		/// </summary>
		internal NestingCollection Owner
		{
			set
			{
				if (m_Owner != null && m_Owner != value)
				{
					throw new System.NotSupportedException();
				}
				m_Owner = value;
			}
		}

		/// <summary>
		/// Does nothing while the nesting has no owner, so edits made before insertion raise no
		/// change notification.
		/// </summary>
		private void Changed()
		{
			if (m_Owner != null)
				m_Owner.Changed();
		}

		private ColumnCollection m_Columns;

		void ColumnsChanged(object dummy1, EventArgs dummy2)
		{
			Changed();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizableDescription("sPropertyColumns")]
		[Editor("CollectionEditor", "UITypeEditor")]
		public ColumnCollection Columns
		{
			get
			{
				// Built on first read and hooked to ColumnsChanged, so column edits reach the
				// owning collection the same way name edits do.
				if (m_Columns == null)
				{
					m_Columns = new ColumnCollection(this);
					m_Columns.OnChange += new EventHandler(ColumnsChanged);
				}
				return m_Columns;
			}
		}

		private bool m_AddDefaultProperties = true;
		private bool m_AddDefaultNestings = true;

		[DefaultValue(true)]
		[LocalizableDescription("sPropertyAddDefaultProperties")]
		public bool AddDefaultProperties
		{
			set
			{
				m_AddDefaultProperties = value;
			}
			get
			{
				return m_AddDefaultProperties;
			}
		}

		[DefaultValue(true)]
		public bool AddDefaultNestings
		{
			set
			{
				m_AddDefaultNestings = value;
			}
			get
			{
				return m_AddDefaultNestings;
			}
		}

		/// <summary>
		/// Throws unless the lower-cased name starts with a letter from a to z or an underscore,
		/// and continues with letters, digits or underscores. An empty name also throws. For
		/// example, "Order_2" passes, while "2Order" and "Order-2" throw.
		/// </summary>
		private void CheckValidName(string aName)
		{
			CharEnumerator charEnum = aName.ToLower().GetEnumerator();
			if (charEnum.MoveNext())
				if ((!(charEnum.Current >= 'a' && charEnum.Current <= 'z')) && (charEnum.Current != '_'))
					throw new Exception(ResManager.GetString(this, "sInvalidName", aName));
				else
					do
					{
						if ((!(charEnum.Current >= 'a' && charEnum.Current <= 'z')) &&
							(!(charEnum.Current >= '0' && charEnum.Current <= '9')) &&
							(charEnum.Current != '_'))
							throw new Exception(ResManager.GetString(this, "sInvalidName", aName));
					} while(charEnum.MoveNext());
			else
				throw new Exception(ResManager.GetString(this, "sInvalidName", aName));
		}

		private string m_Name = "";
		public string Name
		{
			set
			{
				if (m_Name != value)
				{
					// Validation runs only on a real change, so assigning the current value again
					// never throws.
					CheckValidName(value);
					m_Name = value;
					Changed();
				}
			}
			get
			{
				return m_Name;
			}
		}

		private string m_TypeName = "";
		[Editor("Elrevia.Eco.Handles.Design.NonCollectionTypeNameSelectorEditor, Elrevia.Eco.Handles.Design", typeof(UITypeEditor))]
		public string TypeName
		{
			set
			{
				if (m_TypeName != value)
				{
					m_TypeName = value;
					Changed();
				}
			}
			get
			{
				return m_TypeName;
			}
		}

		IEcoTypeSystem IHasTypeSystem.TypeSystem
		{
			get
			{
				return RootContext.TypeSystem;
			}
		}

		IEcoTypeSystem IStaticContext.TypeSystem
		{
			get
			{
				return RootContext.TypeSystem;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public IOclTypeService OclTypeService
		{
			get
			{
				return RootContext.OclTypeService;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IExternalVariableList VariableList
		{
			get
			{
				return RootContext.VariableList;
			}
		}

		/// <summary>
		/// Resolves TypeName against the owner's type system. A missing type system, or any
		/// exception from the lookup, yields null instead of an error.
		/// </summary>
		IClassifier IStaticContext.StaticUmlType
		{
			get
			{
				if (RootContext.TypeSystem != null)
				{
					try
					{
						return RootContext.TypeSystem.GetClassifierByName(this.TypeName);
					}
					catch
					{
					}
				}
				return null;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),Browsable(false)]
		public IStaticContext RootContext
		{
			get
			{
				return m_Owner.StaticContext;
			}
		}
	}
}
