using System;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.DataRepresentation;

namespace Elrevia.Eco.Services
{
	/// <summary>
	/// Summary description for IObjectFactoryService.
	/// </summary>
	public interface IObjectFactoryService
	{
		/// <summary>
		/// The three overloads name the class by model class, CLR type or class name.
		/// </summary>
		IObject CreateNewObject(IClass c);

		// Same as above except that class name is obtained from the runtime class name.
		IObject CreateNewObject(Type t);

		// Pulls the class information from the active Orm.
		IObject CreateNewObject(string className);
	}
}
