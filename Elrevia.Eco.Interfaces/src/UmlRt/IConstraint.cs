namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Represents an UML constraint.
	/// </summary>
	public interface IConstraint : IModelElement
	{
		/// <summary>
		/// Body holds the expression of the constraint.
		/// </summary>
		IExpression Body { get; }
	}
}
