/*
 * Describes one column of a rendered row for data binding, built either from a configured column
 * or from a name and expression. At construction it fixes read-only state, static type and nesting
 * name by asking the static context's type service. GetValue and SetValue become calls on the
 * row's cached property object. Values come either from the owning descriptor's DeriveValue event
 * or from evaluating the expression with the expression service, and nested descriptors also
 * expose the descriptor set for their items.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Elrevia.Eco.Handles;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.Support;
using Elrevia.Eco.Support.Deriver;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Services;
using Elrevia.Eco.Collections;
using u = Elrevia.Eco.ObjectRepresentation;

namespace Elrevia.Eco.Handles
{
	public sealed class RenderedTuplePropertyDescriptor : PropertyDescriptor
	{
		/// <summary>
		/// Created on the first GetOwnItemProperties call for a nested descriptor and reused
		/// afterwards.
		/// </summary>
		private RenderedTupleDescriptor m_ItemProperties = null;
		private readonly RenderedTupleDescriptor m_OwningTupleDescriptor;

		//Static info
		private readonly string m_Expression;
		private readonly AbstractColumn m_Column;
		private readonly bool m_IsNested;
		private readonly bool m_IsEventDerived;
		private readonly string m_NestingName;
		private readonly IClassifier m_StaticType;
		private readonly bool m_Readonly;

		internal RenderedTuplePropertyDescriptor(RenderedTupleDescriptor owner, AbstractColumn column) : base(column.Name, null)
		{
			m_Column = column;

			m_OwningTupleDescriptor = owner;

			m_Expression = column.Expression;
			m_IsNested = column.Nested;
			m_IsEventDerived = column.EventDerivedValue;
			m_NestingName = column.NestingName;

			EventDerivedColumn edc = column as EventDerivedColumn;
			// Event-derived columns take read-only state only from the column and look up their
			// type by edc.TypeName; with no type system the type stays null.
			if (edc != null)
			{
				//User defined type as property
				m_Readonly = column.IsReadOnly;

				IEcoTypeSystem ts = m_OwningTupleDescriptor.StaticContext.TypeSystem;
				if (ts != null)
					m_StaticType = ts.GetClassifierByName(edc.TypeName);
				else
					m_StaticType = null;
			}
			else
			{
				//OCL expression as property;
				m_Readonly = column.IsReadOnly | GetReadOnly(m_OwningTupleDescriptor.StaticContext, m_Expression);
				m_StaticType = GetStaticType(m_OwningTupleDescriptor.StaticContext, m_Expression);
			}
		}

		internal RenderedTuplePropertyDescriptor(string name, RenderedTupleDescriptor owner, string expression, bool nested) : base(name, null)
		{
			m_Column = null;
			m_OwningTupleDescriptor = owner;

			m_Expression = expression;
			m_IsNested = nested;
			m_IsEventDerived = false;

			m_Readonly = GetReadOnly(m_OwningTupleDescriptor.StaticContext, m_Expression);
			m_StaticType  = GetStaticType(m_OwningTupleDescriptor.StaticContext, m_Expression);

			if(IsNested && m_StaticType != null)
			{
				//can only nest with asssociation ends and other 
				//nested values, so this works
				if(m_StaticType is ICollectionType)
					m_NestingName = ((ICollectionType)m_StaticType).ElementType.Name;
				else
					m_NestingName = m_StaticType.Name;
			}
			else
				m_NestingName = "<none>";
		}

		private bool GetReadOnly(IStaticContext staticContext, string expression)
		{
			// Any failure while analysing the expression, or a missing type service, leaves the
			// column writable.
			try
			{
				IOclTypeService typeService = m_OwningTupleDescriptor.StaticContext.OclTypeService;
				if (typeService == null)
				return false;

				return typeService.ExpressionIsReadOnly(m_Expression, 
					staticContext.StaticUmlType, false,
					m_OwningTupleDescriptor.StaticContext.VariableList);			
			}
			catch
			{return false;}
		}

		private IClassifier GetStaticType(IStaticContext staticContext, string expression)
		{
			// Failures give a null type, which PropertyType turns into object.
			try
			{
				IOclTypeService typeService = m_OwningTupleDescriptor.StaticContext.OclTypeService;
				if (typeService == null)
		 			return null;
				return typeService.ExpressionType(m_Expression, 
					staticContext.StaticUmlType, false,
					m_OwningTupleDescriptor.StaticContext.VariableList);
			}
			catch
			{return null;}
		}
		public bool IsEventDerived
		{
			get
			{
				return m_IsEventDerived;
			}
		}
		public string NestingName
		{
			get
			{
				return m_NestingName;
			}
		}

		public string Expression
		{
			get
			{
				return m_Expression;
			}
		}

		private IClassifier StaticType
		{ get { return m_StaticType; } }

		private AbstractRenderedTupleProperty GetTupleProperty(object component)
		{
			// GetProperty throws ArgumentException when this descriptor is not in the row's
			// descriptor collection.
			AbstractRenderedTupleProperty property = ((AbstractRenderedTuple)component).GetProperty(this);
			if(property == null)
				throw new ArgumentException();

			return property;
		}

		public override object GetValue(object component)
		{
			return GetTupleProperty(component).GetValue();
		}

		public override void SetValue(object component, object value)
		{
			GetTupleProperty(component).SetValue(value);
		}

		public override Type ComponentType
		{
			get { return typeof(object); }
		}

		public override bool IsReadOnly
		{
			get	{	return m_Readonly;	}
		}

		public override Type PropertyType
		{
			get
			{
				// Nested columns report IList, enumerations report int, and anything unresolved
				// reports object.
				if(IsNested)
					return typeof(IList);

				Type type = null;

				if(StaticType != null)
				{
				   if(StaticType.ClassifierType == ClassifierType.Enumeration)
				     type = typeof(int);
                   else
				     type = StaticType.ObjectType;
				}

				if(type == null)
					type = typeof(object);

				return type;
			}
		}

		/// <summary>
		/// Reset and serialization are never offered for these values.
		/// </summary>
		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override void ResetValue(object component)
		{
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}

		public bool IsNested
		{
			get{return m_IsNested;}
		}

		public RenderedTupleDescriptor GetOwnItemProperties()
		{
			if(!IsNested)
				return null;

			if(m_ItemProperties == null)
				m_ItemProperties = m_OwningTupleDescriptor.DescriptorFactory.GetDescriptor(HandleUtils.ItemType(StaticType), m_NestingName);

			return m_ItemProperties;
		}

		public RenderedTupleDescriptor GetItemProperties(PropertyDescriptor[] listAccessors, int startindex)
		{
			// Walks the accessor chain: for accessors p1,p2 and start 0, p1 passes the walk to p2
			// at index 1, and p2 returns its own item descriptors at index 2. A non-rendered
			// accessor stops the walk with null.
			if(listAccessors.Length == startindex)
				return GetOwnItemProperties();
			else if(listAccessors[startindex] is RenderedTuplePropertyDescriptor)
				return ((RenderedTuplePropertyDescriptor)listAccessors[startindex]).GetItemProperties(listAccessors, startindex+1);
			else
				return null;
		}

		public u.IElement DeriveAndSubscribe(IEcoServiceProvider serviceProvider, u.IElement rootElement, ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
		{
			IOclService oclService = serviceProvider.GetEcoService(typeof(IOclService)) as IOclService;
			// An event-derived column without a DeriveValue handler falls through to expression
			// evaluation when the service and static context exist; if either is missing, the
			// result is null.
			if (IsEventDerived && m_OwningTupleDescriptor.IsDeriveValueAssigned)
			{
				DeriveEventArgs e = new DeriveEventArgs(Name, serviceProvider, rootElement, valueChangeSubscriber, resubscribeSubscriber, m_OwningTupleDescriptor.StaticContext);
				m_OwningTupleDescriptor.ExecuteDeriveValue(e);
				return e.ResultElement;
			}
			else if (oclService != null && m_OwningTupleDescriptor.StaticContext != null)
				return oclService.EvaluateAndSubscribe(rootElement, m_OwningTupleDescriptor.StaticContext.VariableList, 
					m_Expression, valueChangeSubscriber, resubscribeSubscriber);

			return null;
		}

		public void ReverseDerive(IEcoServiceProvider serviceProvider, u.IElement rootElement, object value)
		{
			// Writing back happens only through the ReverseDeriveValue event; without a handler,
			// or for other columns, the call does nothing.
			if (IsEventDerived && m_OwningTupleDescriptor.IsReverceDeriveValueAssigned)
			{
				ReverseDeriveEventArgs e = new ReverseDeriveEventArgs(Name, serviceProvider, rootElement, m_OwningTupleDescriptor.StaticContext, value);
				m_OwningTupleDescriptor.ExecuteReverseDeriveValue(e);
			}
		}

		//Have to raise this event internaly in property because DeriveHelper is private and therefore we cannot
		//raise OnPropertyValueChanged(this, null); in enter scope
		internal void DoOnValueChanged(object component, EventArgs e)
		{
			// OnValueChanged is protected, so this gives the property object a way to raise
			// ValueChanged for the component.
			OnValueChanged(component, e);
		}
	}
}
