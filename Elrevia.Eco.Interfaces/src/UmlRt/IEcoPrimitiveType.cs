using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Summary description for IEcoPrimitiveType.
	/// </summary>
	public interface IEcoPrimitiveType: IEcoSimpleType, IEcoClassifier
	{
		/// <summary>
		/// The assignment variant of ConvertAsObject from IEcoClassifier.
		/// </summary>
		object AssignConvertAsObject(object value, IClassifier toType);
	}
}
