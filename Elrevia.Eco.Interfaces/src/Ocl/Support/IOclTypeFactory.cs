using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Ocl.Support
{
	/// <summary>
	/// Creates OCL types for classifiers.
	/// </summary>
	public interface IOclTypeFactory
	{
		/// <summary>
		/// Maps a model classifier to its OCL type, and TypeType is the type of types.
		/// </summary>
		IOclType TypeForClassifier(IClassifier classifier);
		IOclType TypeType { get; }
	}
}
