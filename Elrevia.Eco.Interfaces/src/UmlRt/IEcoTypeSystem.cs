namespace Elrevia.Eco.UmlRt
{
	using System;

	/// <summary>
	/// The type system of a model.
	/// </summary>
	public interface IEcoTypeSystem : IModelElement
	{
		/// <summary>
		/// Returns the last classifier to be sucessfully registered with the given name.
		/// </summary>
		IClassifier GetClassifierByName(string name);
		/// <summary>
		/// Looks up the classifier registered for the given runtime type.
		/// </summary>
		IClassifier GetClassifierByType(Type t);

		/// <summary>
		/// When false, NonRunnableReason gives the reason the model cannot run.
		/// </summary>
		bool IsRunnable {get;}
		string NonRunnableReason	{get;}

		/// <summary>
		/// Classes and data types are kept in separate collections.
		/// </summary>
		IClassifierCollection AllClasses {get;}
		IClassifierCollection AllDatatypes {get;}

		IEcoPredefinedTypes PredefinedTypes {get;}

		bool GenerateDefaultRegions {get;}
	}
}
