namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// The multiplicity of a structural feature.
	/// </summary>
	public interface IMultiplicity
	{
		/// <summary>
		/// Returns the lower limit of the multiplicity.
		/// </summary>
		int Lower {get;}
		/// <summary>
		/// Returns the uper limit of the multiplicity
		/// </summary>
		int Upper {get;}
		/// <summary>
		/// Returns true if the multiplicity represents an unbounded number
		/// </summary>
		bool IsUnbounded {get;}
		/// <summary>
		/// Returns true if the multiplicity represents a single instance (i.e. not 0 or many)
		/// </summary>
		bool IsSingle {get;}
	}
}
