namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// A structural feature of an IClassifier.
	/// </summary>
    public interface IStructuralFeature : IFeature
	{
		/// <summary>
		/// Returns the multiplicity of the feature.
		/// </summary>
        IMultiplicity Multiplicity { get; }

		/// <summary>
		/// Returns whether or not the feature is changeable.
		/// </summary>
        ChangeableKind Changeability { get; }
		
		/// <summary>
		/// Returns the IClassifier that is the type of this embedded structural feature.
		/// </summary>
        IClassifier Type_ { get; }

		/// <summary>
		/// Gets the Eco-specific version of this Structural Feature as an IEcoStructuralFeature.
		/// </summary>
        IEcoStructuralFeature EcoStructuralFeature { get; }
	}
}
