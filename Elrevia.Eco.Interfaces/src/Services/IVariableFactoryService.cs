/*
 * Creates the elements that OCL evaluation works with. It makes variables typed by classifier, CLR
 * type or type name, constants, object lists and element collections with or without duplicates,
 * and variable lists. The CreateVariableList overloads that take a name and a value mirror the Add
 * and AddConstant overloads of IModifiableVariableList.
 */
using System;

using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlRt;


namespace Elrevia.Eco.Services
{
	/// <summary>
	/// Summary description for IVariableFactoryService.
	/// </summary>
	public interface IVariableFactoryService
	{
        
		IElement CreateVariable(IClassifier c);
		IElement CreateVariable(Type t);
		IElement CreateVariable(string typeName);
		IElement CreateConstant(IClassifier c, object asObject);
		IElement CreateConstant(object asObject);
		IObjectList CreateUntypedObjectList(bool allowDuplicates);
		IObjectList CreateTypedObjectList(IClass umlClass, bool allowDuplicates);
		IElementCollection CreateUntypedElementCollection(bool allowDuplicates);
        
		IModifiableVariableList CreateVariableList();
		IModifiableVariableList CreateVariableList(string name, object valueAsObject);
		IModifiableVariableList CreateVariableList(string name, IElement value);
		IModifiableVariableList CreateVariableList(string name, IClassifier c);
		IModifiableVariableList CreateVariableList(string name, Type t);
	}
}
