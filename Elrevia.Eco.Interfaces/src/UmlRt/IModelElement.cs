namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// An element of the model.
	/// </summary>
    public interface IModelElement
	{
		/// <summary>
		/// Returns the Name of the ModelElement
		/// </summary>
		string Name { get;}

		/// <summary>
		/// Returns a collection of the Constraints applied to the ModelElement
		/// </summary>
        IConstraintCollection Constraints { get; }

		/// <summary>
		/// Returns a collection of the TaggedValues applied to the ModelElement.
		/// </summary>
        ITaggedValueCollection TaggedValues { get; }
        
        /// <summary>
        /// Compares by model identity rather than reference, so two wrappers of one element count
        /// as the same.
        /// </summary>
        bool IsSame(Eco.UmlRt.IModelElement value);
        /// <summary>
        /// Must agree with IsSame: elements that are the same must return equal hash codes.
        /// </summary>
        int GetIsSameHashCode();
    }
}
