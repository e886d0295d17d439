/*
 * Holds an ordered list of named variables, each pairing a name with a static UML type and an
 * element. Elements are either passed in or made by the variable factory service, which the
 * constructor requires. Every add and every single removal sends one notification to the list's
 * subscribers, while the individual variables never notify. Names need not be unique, and lookup
 * by name searches from the end, so the latest addition wins.
 */
namespace Elrevia.Eco.Services.Impl
{
	using System;
	using System.Collections;

	using Elrevia.Eco.ObjectRepresentation;
	using Elrevia.Eco.UmlRt;

	using Elrevia.Eco.Subscription;

	public sealed class VariableListImpl : IModifiableVariableList
	{
		/// <summary>
		/// Immutable record of one variable's name, static type and element.
		/// </summary>
		private sealed class VariableImpl : IExternalVariable
		{
			private readonly IClassifier m_StaticUmlType;
			private readonly string m_Name;
			private readonly IElement m_Element;

			public VariableImpl(string name, IClassifier staticUmlType, IElement element)
			{
				m_StaticUmlType = staticUmlType;
				m_Name = name;
				m_Element = element;
			}

			#region IExternalVariable members

			IClassifier IExternalVariable.StaticUmlType
			{
				get { return m_StaticUmlType; }
			}
			
			void IExternalVariable.Subscribe (ISubscriber subscriber)
			{	// No change notification in VariableListImpl
			}

			IElement IExternalVariable.Element
			{
				get { return m_Element; }
			}

			string IExternalVariable.Name
			{
				get { return m_Name; }
			}
			#endregion
		}

		private readonly IVariableFactoryService m_VariableFactoryService;
		private ArrayList m_Variables = new ArrayList ();
		private readonly Publisher m_Publisher = new Publisher ();

		public VariableListImpl (IVariableFactoryService variableFactoryService)
		{
			if (variableFactoryService == null)
			{
				throw new ArgumentNullException ();
			}
			m_VariableFactoryService = variableFactoryService;
		}


		public int Count
		{
			get { return m_Variables.Count; }
		}


		public IExternalVariable this [int index]
		{
			get { return (IExternalVariable) m_Variables[index]; }
		}

		IExternalVariable IExternalVariableList.this [string name]
		{
			get 
			{
				int cnt = Count;
				// Counts down from Count - 1 to 0, so with two variables named x the one added
				// later is returned.
				while(cnt-- > 0)
				{
					if(this[cnt].Name == name)
					{
						return this[cnt];
					}
				}
				return null;
			}
		}

		#region IExternalVariableList

		public void Subscribe (ISubscriber subscriber)
		{
			m_Publisher.AddSubscription (subscriber);
		}

		#endregion

		#region IModifiableVariableList

		void IModifiableVariableList.Remove (string name)
		{
			int cnt = Count;
			// Walking backwards keeps the indexes of unvisited items valid after RemoveAt, and
			// every variable with that name is removed, with one notification each.
			while(cnt-- > 0)
			{	
				if(this[cnt].Name == name)
				{
					RemoveAt(cnt);
				}
			}
		}

		public void RemoveAt(int i)
		{
			m_Variables.RemoveAt(i);
			m_Publisher.Send (this, EventArgs.Empty);
		}

		void IModifiableVariableList.Add (string name, IElement element)
		{
			IClassifier staticVarType;

			// A variable element contributes its StaticUmlType; any other element contributes its
			// UmlType.
			if (element is IVariable)
			{
				staticVarType = ((IVariable) element).StaticUmlType;
			}
			else
			{
				staticVarType = element.UmlType;
			}

			m_Variables.Add (new VariableImpl (name, staticVarType, element));
			m_Publisher.Send (this, EventArgs.Empty);
		}

		void IModifiableVariableList.Add (string name, IClassifier umlType)
		{
			// The given umlType is stored as the static type, and the factory creates the element
			// from it.
			m_Variables.Add (new VariableImpl (name, umlType, m_VariableFactoryService.CreateVariable (umlType)));
			m_Publisher.Send (this, EventArgs.Empty);
		}

		void IModifiableVariableList.Add (string name, Type t)
		{
			IElement element = m_VariableFactoryService.CreateVariable(t);

			m_Variables.Add (new VariableImpl (name, element.UmlType, element));
			m_Publisher.Send (this, EventArgs.Empty);
		}

		void IModifiableVariableList.AddConstant (string name, object value)
		{
			IElement element = m_VariableFactoryService.CreateConstant(value);

			m_Variables.Add (new VariableImpl (name, element.UmlType, element));
			m_Publisher.Send (this, EventArgs.Empty);
		}

		#endregion
	}
}
