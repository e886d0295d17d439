namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Prototype UML exension meta-model element. Represents a code model extension of a
	/// structural feature met-model element.
	/// </summary>
	public interface IEcoAttribute: IEcoStructuralFeature
	{
		/// <summary>
		/// Indicates whether the attribute may contain a null value.
		/// </summary>
		bool AllowNull { get; }
		/// <summary>
		/// Indicates the size of the attribute. This size info is
		/// passed on to the Orm.
		/// </summary>
		int Length { get; }

		/// <summary>
		/// Gives the initial value as a plain object, next to the IExpression on IAttribute.
		/// </summary>
		object InitialValueAsObject { get; }
	}
}
