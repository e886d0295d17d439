/*
 * Declares framework-layer contracts for recording and applying changes, computing derived member
 * values, mapping between locators and IObjects, and fetching object data by locator. Its
 * ValueChangedDelegate passes a property and EventArgs, which is a different signature from the
 * Cache namespace's delegate of the same name.
 */
using System;
using Elrevia.Eco.Cache;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Services;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Subscription;

namespace Elrevia.Eco.Framework
{
	#region IChangeHandler
	
	public interface IChangeHandler
	{
		IChange[] GetChanges();
		/// <summary>
		/// Change recording goes through the Add methods; the changes are read back through
		/// GetChanges.
		/// </summary>
		void ApplyAll();
		
		void AddMemberChanged(Locator locator, IStructuralFeature feature);
		void AddObjectCreated(ObjectId obj);
		void AddObjectDeleted(Locator locator);
		void AddLinkConflict(Locator locator, IAssociationEnd end, Locator newValue);
		void AddAllChanged();
	}

	#endregion
	
	#region IDerivedMemberManager

	public interface IDerivedMemberManager
	{
		object GetMemberValue(IProperty prop);
		bool GetIsDerived(IProperty prop);
		event ValueChangedDelegate ValueChanged;
	}

	#endregion
	
	#region IObjectRepresentationProvider

	public interface IObjectRepresentationProvider
	{
		Locator LocatorForIObject(IObject obj);
		IObject IObjectForLocator(Locator locator);
	}

	#endregion
	
	#region IPersistenceHandler

	public interface IPersistenceHandler
	{
		void FetchLinksWithObjects(Locator[] objects, string LinkName);
		/// <summary>
		/// Members are given as integer indices, in the same style as the cache's member indices.
		/// </summary>
		void Fetch(Locator[] objects, int[] members);
		void Fetch(Locator[] objects);
		void Fetch(Locator obj);
		void Fetch(Locator obj, IStructuralFeature feature);
	}
	#endregion
	
	#region ValueChangedDelegate

	public delegate void ValueChangedDelegate(IProperty prop, EventArgs args);

	#endregion
}
