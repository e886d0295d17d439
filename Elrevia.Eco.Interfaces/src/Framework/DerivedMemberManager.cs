/*
 * Lazily creates and keeps one derived-member object for each pair of owner object and structural
 * feature, and forwards change notifications to ValueChanged subscribers. Storage is a list
 * indexed by a feature's position among all structural features, and each slot holds a Hashtable
 * from owning object to its derived member. GetMemberValue creates the entry on first request;
 * GetIsDerived only looks, so it reports false for a pair whose value has not been requested yet.
 * SendEvent is internal and raises the event for callers in the same assembly.
 */
using System;
using System.Collections;
using Elrevia.Eco;
using Elrevia.Eco.Cache;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Ocl;
using Elrevia.Eco.Ocl.Support;
using Elrevia.Eco.Logging;
using Elrevia.Eco.Services;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.Framework;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Persistence.ORMapping;
using Elrevia.Eco.ObjectImplementation;
using Elrevia.Eco.ObjectRepresentation;

namespace Elrevia.Eco.Framework
{	
	public sealed class DerivedMemberManager: IDerivedMemberManager
	{
		/// <summary>
		/// Slots stay null until a feature at that index is first used.
		/// </summary>
		System.Collections.ArrayList memberLists;
		private DerivedMember GetEnsuredDerivedMember(IObject obj, Elrevia.Eco.UmlRt.IStructuralFeature member)
		{
			int indexInAllStructuralFeatures = member.EcoStructuralFeature.IndexInAllStructuralFeatures;
			// Pads with nulls so the feature's index is valid; for example, index 4 with a count
			// of 2 adds three nulls.
			while (indexInAllStructuralFeatures >= memberLists.Count)
				memberLists.Add(null);

			Hashtable hashtable = memberLists[indexInAllStructuralFeatures] as Hashtable;
			if (hashtable == null)
			{
				hashtable = new Hashtable();
				memberLists[indexInAllStructuralFeatures] = hashtable;
			}
			DerivedMember derivedMember = hashtable[obj] as DerivedMember;
			if (derivedMember == null)
			{
				// A non-empty derivation OCL expression selects the OCL-based member; otherwise
				// the member is computed in code.
				if (member.EcoStructuralFeature.DerivationOcl != "")
					derivedMember = new OclDerivedMember(this, obj, member);
				else
					derivedMember = new CodeDerivedMember(this, obj, member);
				hashtable[obj] = derivedMember;
			}
			return derivedMember;
		}

		private ValueChangedDelegate valueChanged=null;
		public event ValueChangedDelegate ValueChanged
		{
			// Synchronized locks the instance, so concurrent add and remove calls don't lose
			// handlers.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add	
			{
				valueChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove	
			{
				valueChanged -= value;
			}
		}
		public DerivedMemberManager()
		{
			memberLists = new ArrayList();
		}

		public Object GetMemberValue(IProperty prop)
		{
			// The owner is cast with as; an owner that isn't an IObject becomes a null key, which
			// Hashtable lookups reject with ArgumentNullException.
			DerivedMember member = GetEnsuredDerivedMember(prop.Owner as Elrevia.Eco.ObjectRepresentation.IObject, prop.StructuralFeature);
			return ((DerivedMember)member).Value;
		}

		public bool GetIsDerived(IProperty prop)
		{
			int indexInAllStructuralFeatures = prop.StructuralFeature.EcoStructuralFeature.IndexInAllStructuralFeatures;
			if (indexInAllStructuralFeatures >= memberLists.Count)
				return false;

			Hashtable hashtable = memberLists[indexInAllStructuralFeatures] as Hashtable;
			if (hashtable == null)
				return false;

			DerivedMember derivedMember = hashtable[prop.Owner] as DerivedMember;

			return derivedMember != null;
		}


		internal void SendEvent(IProperty prop, EventArgs args)
		{
			// The delegate is null while no handler is attached, hence the check before invoking.
			if (valueChanged != null)			
				valueChanged(prop, args);
		}

	}
}
