/*
 * A list of external variables read by position or by name. The modifiable subtype adds variables
 * from an element, a classifier, a CLR type or a constant value, and removes them by name or by
 * position.
 */
using System;

using Elrevia.Eco.Subscription;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlRt;


namespace Elrevia.Eco.Services
{
	/// <summary>
	/// Summary description for IExternalObjectCollection.
	/// </summary>
	public interface IExternalVariableList
	{
		IExternalVariable this[int index] {get;}
		IExternalVariable this[string name] {get;}
		int Count {get;}
		void Subscribe(ISubscriber subscriber);
	}

	public interface IModifiableVariableList: IExternalVariableList
	{
		void Add(string name, IElement element);
		void Add(string name, IClassifier umlType);
		void Add(string name, Type t);
		void AddConstant(string name, object value);
		void Remove(string name);
		void RemoveAt(int i);
	};

}
