using System;

using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Services;
using Elrevia.Eco.Subscription;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Encapsulates the arguments passed to a ReverseDeriveValueHandler delegate.
	/// </summary>
	public sealed class ReverseDeriveEventArgs : EventArgs 
	    {
		private readonly string m_Name;
		private readonly IElement m_RootElement;
		private readonly object m_Value;
		private readonly IEcoServiceProvider m_ServiceProvider;
		private readonly IStaticContext m_StaticContext;

		public ReverseDeriveEventArgs(
		    string name,
		    IEcoServiceProvider serviceProvider,
		    IElement rootElement,
		    IStaticContext staticContext,
		    object value)
		    {
			m_RootElement = rootElement;
			m_ServiceProvider = serviceProvider;
			m_StaticContext = staticContext;
			m_Name = name;
			m_Value = value;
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
		/// Returns the column name.
		/// </summary>
		public string Name 
		    {
			get 
			{
				return m_Name;
			}
		}
		
		/// <summary>
		/// Provides the value that the GUI control has in property value conversion event.
		/// </summary>
		public object Value 
		    {
			get 
			{
				return m_Value;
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
		/// Provides the root element of the list. For rendered lists, this is the
		/// element that represents the list, usually a collection.
		/// </summary>
		public IElement RootElement 
		    {
			get 
			{
				return m_RootElement;
			}
		}
	}
}
