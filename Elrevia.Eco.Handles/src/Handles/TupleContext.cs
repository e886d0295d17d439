using Elrevia.Eco.ObjectRepresentation;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Provides an ITupleRenderingContext that uses the service provider from 
	/// an Element Handle and the TupleDescriptor from a  HandleAdapter.
	/// </summary>
	public sealed class TupleContext : ITupleRenderingContext
	    {
		private ITupleRenderingContext m_Owner;

		public TupleContext(ITupleRenderingContext owner)
		    {
			m_Owner = owner;
		}

		#region ITupleRenderingContext Members

		IEcoServiceProvider IRenderingContext.ServiceProvider 
		    {
			get 
			{
				return m_Owner.ServiceProvider;
			}
		}

		public RenderedTupleDescriptor TupleDescriptor 
		    {
			get 
			{
				return m_Owner.TupleDescriptor;
			}
		}

		/// <summary>
		/// Tuples created through this context do not report staleness; only the owning adapter
		/// queues refreshes.
		/// </summary>
		void ITupleRenderingContext.PartOutOfDate()
		    {
			
		}

		#endregion
	}
}
