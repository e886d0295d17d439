namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Contains a set of services and information used by the IEcoTupleRenderingElement implementing classes.
	/// </summary>
	/// <example>
 ///   <code>RenderedTupleDescriptor td = renderingContext.TupleDescriptor;</code>
	/// </example>
	public interface ITupleRenderingContext : IRenderingContext
	{
		/// <summary>
		/// The TupleRenderingDescriptor of the associated element.
		/// </summary>
		RenderedTupleDescriptor TupleDescriptor { get; }

		/// <summary>
		/// Handle a part being out of date.
		/// </summary>
		void PartOutOfDate();
	}
}
