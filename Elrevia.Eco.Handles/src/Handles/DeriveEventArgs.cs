using System;

using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Services;
using Elrevia.Eco.Subscription;

namespace Elrevia.Eco.Handles
{

	/// <summary>
	/// Encapsulates the argumens to an DeriveValueHandler delegate.
	/// </summary>
	public sealed class DeriveEventArgs : EventArgs 
	    {
		private readonly string m_Name;
		private readonly IElement m_RootElement;
		/// <summary>
		/// This is the only field the handler writes; all the others are fixed when the arguments
		/// are built.
		/// </summary>
		private IElement m_ResultElement;
		private readonly ISubscriber m_ValueChangeSubscriber;
		private readonly ISubscriber m_ResubscribeSubscriber;
		private readonly IEcoServiceProvider m_ServiceProvider;
		private readonly IStaticContext m_StaticContext;

		public DeriveEventArgs(
		    string name,
		    IEcoServiceProvider serviceProvider,
		    IElement rootElement,
		    ISubscriber valueChangeSubscriber,
		    ISubscriber resubscribeSubscriber,
		    IStaticContext staticContext)
		    {
			m_RootElement = rootElement;
			m_ValueChangeSubscriber = valueChangeSubscriber;
			m_ResubscribeSubscriber = resubscribeSubscriber;
			m_ServiceProvider = serviceProvider;
			m_StaticContext = staticContext;
			m_Name = name;
		}
		/// <summary>
		/// Provides access to the service provider. Usually you want to use the
		/// OclService property instead.
		/// </summary>
		public IEcoServiceProvider ServiceProvider 
		    {
			get 
			{
				return m_ServiceProvider;
			}
		}
		
		/// <summary>
		/// Provides access to the IOclService. Required only if you need to compile
		/// OCL expressions.
		/// </summary>
		public IOclService OclService 
		    {
			get 
			{
				// This returns null if the provider has no IOclService, and throws if
				// serviceProvider was null.
				return m_ServiceProvider.GetEcoService(
					typeof(IOclService)) as IOclService;
			}
		}

		/// <summary>
		/// Provides the name of the derived column.
		/// </summary>
		public string Name 
		    {
			get 
			{
				return m_Name;
			}
		}

		/// <summary>
		/// Provides the static context associated with the column by the ColumnCollection.
		/// </summary>
		public IStaticContext StaticContext 
		    {
			get 
			{
				return m_StaticContext;
			}
		}

		/// <summary>
		/// Provides the root element of a RenderedView. For rendered lists, this is the
		/// element that represents the list, usually a collection.
		/// </summary>
		public IElement RootElement 
		    {
			get 
			{
				return m_RootElement;
			}
		}

		/// <summary>
		/// The handler must use the property when returning a value derived with an OCL expression. 
		/// </summary>
		public IElement ResultElement 
		    {
			get 
			{
				return m_ResultElement;
			}
			set 
			{
				m_ResultElement = value;
			}
		}

		/// <summary>
		/// Provides the subscriber to use when subscribing the result element in the default
		/// OCL derivation case. The value of the expression has been cached since it must
		/// be evaluated to check if post-subscription must be triggered.
		/// </summary>
		public ISubscriber ValueChangeSubscriber 
		    {
			get 
			{
				return m_ValueChangeSubscriber;
			}
		}

		/// <summary>
		/// Provides the subscriber to use when subscribing the result element in the default
		/// OCL derivation case. It resubscribes the OCL and should be used when the value of
		/// expression cannot be cached. This is the case if the expression result may change depending
		/// on VariableList updates that do not trigger value change events.
		/// </summary>
		public ISubscriber ResubscribeSubscriber 
		    {
			get 
			{
				return m_ResubscribeSubscriber;
			}
		}
	}
}
