/*
 * Keeps the OCL variables of a component and serves them through IExternalVariableList. Every
 * membership or definition change goes through Changed. Changed notifies the subscribers
 * registered through Subscribe, then subscribes again to the static context of each variable's
 * handle, so a type change on any linked handle also reaches those subscribers. Names are compared
 * case-insensitively for uniqueness, and Merge combines two collections with one side winning on
 * name clashes.
 */
using System;
using System.Collections;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.Services;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.Handles
{
	public sealed class OclVariableCollection : System.Collections.CollectionBase, Elrevia.Eco.Services.IExternalVariableList
	{

		/// <summary>
		/// Owner is set first so that the auto-naming below already reports through this
		/// collection. An empty name becomes the localized root text followed by the first free
		/// number.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			OclVariable v = (OclVariable) value;
			v.SetOwner(this);
			if (v.VariableName == null || v.VariableName.Length == 0)
				v.VariableName = StringGetUniqueName();
			base.OnInsert (index, value);
			Changed();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			((OclVariable) value).SetOwner(null);
			Changed();
		}

		/// <summary>
		/// Owners are released before the list is emptied, while the items can still be enumerated.
		/// </summary>
		protected override void OnClear()
		{
			foreach (OclVariable v in InnerList)
				v.SetOwner(null);
			base.OnClear ();
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			Changed();
		}

		public OclVariable this[int index]
		{
			get
			{
				return (OclVariable)(List[index]);
			}
		}

		public void Add(OclVariable oclVariable)
		{
			List.Add(oclVariable);
		}

		public void AddRange(OclVariable[] oclVariables)
		{
			foreach (OclVariable oclVariable in oclVariables)
				Add(oclVariable);
		}

		private sealed class ElementSubscriberAdapter: SubscriberAdapterBase
		{
			protected override void DoReceive(object sender, System.EventArgs e, object actualSubscriber)
			{
				((OclVariableCollection)actualSubscriber).Changed();
			}

			public ElementSubscriberAdapter(object subscriber) :base(subscriber) 
			{
			}
		}

		private Publisher publisher = new Publisher();

		private ElementSubscriberAdapter subscriber;

		public OclVariableCollection()
		{
			subscriber = new ElementSubscriberAdapter(this);
		}

		/// <summary>
		/// The previous adapter is deactivated and replaced before any new subscriptions are made.
		/// The new adapter is subscribed once to each current handle's static context, and
		/// variables without a handle are skipped.
		/// </summary>
		internal void Changed()
		{
			publisher.Send(this,EventArgs.Empty);
			subscriber.Deactivate();
			subscriber = new ElementSubscriberAdapter(this);
			for (int i = 0; i < Count; i++)
			{
				ElementHandle lHandle = this[i].ElementHandle;
				if (lHandle != null)
					lHandle.SubscribeToStaticContext(subscriber);
			}
		}

		/// <summary>
		/// Uniqueness is checked before syntax, so a duplicate name reports the not-unique message
		/// even if it is also malformed.
		/// </summary>
		internal void ValidateName(string aName)
		{
			if (NameInList(aName))
				throw new Exception(ResManager.GetString(this, "sNameNotUnique", aName));
			else
			{
				if (! NameIsValid(aName))
					throw new Exception(ResManager.GetString(this, "sInvalidName", aName));
			}
		}

		private bool NameInList(string name)
		{
			for(int i = 0; i < Count ; i++)
			{
				if(name.ToLower() == this[i].VariableName.ToLower())
					return true;
			}
			return false;
		}

		/// <summary>
		/// Uses the same rule as nesting names: after lower-casing, a letter or underscore first,
		/// then letters, digits or underscores. "_x9" passes, while "9x" and the empty string fail.
		/// </summary>
		private bool NameIsValid(string aName)
		{
			CharEnumerator charEnum = aName.ToLower().GetEnumerator(); 

			if (charEnum.MoveNext())
				if((charEnum.Current >= 'a' && charEnum.Current <= 'z') || charEnum.Current == '_')
				{
					while (charEnum.MoveNext())
					{
						if((charEnum.Current >= 'a' && charEnum.Current <= 'z') || 
							(charEnum.Current >= '0' && charEnum.Current <= '9') ||
							(charEnum.Current == '_'))
						{
							continue; // the current character was valid
						}
						return false;
					}
					return true;
				}
			return false;
		}

		private string StringGetUniqueName()
		{
			int j = 1;
			string result;
			string varRoot = ResManager.GetString(this, "sVariableRoot");
			do
			{
				result =  varRoot + j.ToString();
				j++;
			}while(NameInList(result));
			return result;
		}

		/// <summary>
		/// Drops any base variable whose name occurs in overrideVars, ignoring case, copies the
		/// rest in order, then appends every override. For example, base {a, b} with override {B,
		/// c} gives {a, B, c}. The copies share their definitions with the originals.
		/// </summary>
		public static OclVariableCollection Merge(OclVariableCollection baseVars, OclVariableCollection overrideVars)
		{
			if (baseVars == null)
				throw new System.ArgumentNullException("baseVars");
			if (overrideVars == null)
				throw new System.ArgumentNullException("overrideVars");

			OclVariableCollection result = new OclVariableCollection();
		
			for (int i = 0; i < baseVars.Count; i++)
			{
				if (!overrideVars.NameInList(baseVars[i].VariableName))
					result.Add(new OclVariable(baseVars[i]));
			}

			for (int i = 0; i < overrideVars.Count; i++)
			{
				result.Add(new OclVariable(overrideVars[i]));
			}

			return result;
		}

		IExternalVariable IExternalVariableList.this[int i]
		{
			get{return this[i].Variable;}		
		}

		/// <summary>
		/// Unlike NameInList, this lookup is exact and case-sensitive.
		/// </summary>
		IExternalVariable IExternalVariableList.this[string name]
		{
			get
			{
				for (int i = 0; i < Count; i++)
				{
					if (this[i].Variable.Name == name)
						return this[i].Variable;
				}
				return null;
			}
		}

		void IExternalVariableList.Subscribe(ISubscriber subscriber)
		{
			publisher.AddSubscription(subscriber);
		}
	}
}
