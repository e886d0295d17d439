/*
 * Reports whether an object or a single property is dirty, and whether an object is new.
 */
using System;

using Elrevia.Eco.Subscription;
using Elrevia.Eco.ObjectRepresentation;


namespace Elrevia.Eco.Services
{
	/// <summary>
	/// Summary description for IStateManager.
	/// </summary>
	public interface IStateService
	{
		Boolean IsDirty(IObject obj);
		Boolean IsDirty(IProperty prop);
		Boolean IsNew(IObject obj);
	}
}
