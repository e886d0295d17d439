using Elrevia.Eco.Services;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Provides an IStaticContext that adapts another context, exposing the
	/// element type of a collection as the static type.
	/// </summary>
	public sealed class ItemStaticContext : IStaticContext
	    {
		private readonly IStaticContext m_AdaptedContext;

		public ItemStaticContext(IStaticContext adaptedContext)
		    {
			m_AdaptedContext = adaptedContext;
		}
		
		IEcoTypeSystem IStaticContext.TypeSystem 
		    {
			get 
			{
				return m_AdaptedContext.TypeSystem;
			}
		}

		IOclTypeService IStaticContext.OclTypeService 
		    {
			get 
			{
				return m_AdaptedContext.OclTypeService;
			}
		}

		IExternalVariableList IStaticContext.VariableList 
		    {
			get 
			{
				return m_AdaptedContext.VariableList;
			}
		}

		IClassifier IStaticContext.StaticUmlType 
		    {
			get 
			{
				// Only the static type is changed, so OCL for a column is compiled against one
				// item rather than the whole collection.
				return HandleUtils.ItemType(m_AdaptedContext.StaticUmlType);
			}
		}
	}
}
