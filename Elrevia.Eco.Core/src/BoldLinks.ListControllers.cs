/*
 * Gives controllers of multi-valued association ends their shared cache behaviour. The list
 * controller leaves counting, locator lookup and index queries to subclasses. Its current value is
 * a new adapter over the owning object and this controller. Its fetched value is a list built by
 * resolving the end's stored old ids through the cache owner. The multi-link controller adds lazy
 * ordering: an ordered end is flagged as possibly out of order, and EnsureOrder later resorts it
 * only if the subclass reports it unsorted.
 */
using System;
using System.Collections;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Exceptions;
using Elrevia.Eco.Ocl;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Internal.CoreGate;
using Elrevia.Delphi;
using Elrevia.Delphi.Units;

namespace Elrevia.Eco.Internal
{
	[TUnitNameAttribute("Elrevia.Eco.Internal.BoldLinks")]
	public abstract class TBoldMultiLinkController : TBoldAbstractObjectListController
	{
		/// <summary>
		/// Runs the BoldLinks unit's class constructor before this type is first used.
		/// </summary>
		static TBoldMultiLinkController()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldLinks).TypeHandle);
		}
		protected abstract bool IsInOrder(TBoldObject OwningObject);
		protected abstract void Resort(TBoldObject OwningObject);
		/// <summary>
		/// The out-of-order flag is kept on the owning object per association end, so one
		/// controller serves many owning objects without holding state for them.
		/// </summary>
		protected bool GetMayBeOutOfOrder(TBoldObject OwningObject)
		{
			return OwningObject.GetMemberMayBeOutOfOrder(AssociationEnd);
		}
		
		protected void SetMayBeOutOfOrder(TBoldObject OwningObject, bool Value)
		{
			OwningObject.SetMemberMayBeOutOfOrder(AssociationEnd, Value);
		}
		
		/// <summary>
		/// Only ordered ends are marked, since only they are resorted, and Changed fires only when
		/// the flag goes from false to true, not on repeat calls.
		/// </summary>
		public void MarkPossiblyOutOfOrder(TBoldObject OwningObject)
		{
			if ((AssociationEnd.Ordering == Elrevia.Eco.UmlRt.OrderingKind.Ordered) && (!GetMayBeOutOfOrder(OwningObject)))
			{
				SetMayBeOutOfOrder(OwningObject, true);
				Changed(OwningObject);
			}
		}
		
		/// <summary>
		/// The subclass's IsInOrder check runs only while the flag is set. The flag is cleared
		/// whether or not a resort happened, so Resort must leave the list fully ordered. Later
		/// calls do nothing until MarkPossiblyOutOfOrder sets the flag again.
		/// </summary>
		public void EnsureOrder(TBoldObject OwningObject)
		{
			if (GetMayBeOutOfOrder(OwningObject))
			{
				if (!IsInOrder(OwningObject))
					Resort(OwningObject);
				SetMayBeOutOfOrder(OwningObject, false);
			}
		}
		
		public TBoldMultiLinkController(ClassCachePolicy Owner, Elrevia.Eco.UmlRt.IAssociationEnd AssociationEnd) : base(Owner, AssociationEnd)
		{
		}
	}
	
	[TUnitNameAttribute("Elrevia.Eco.Internal.BoldLinks")]
	public abstract class TBoldAbstractObjectListController : TBoldAbstractLinkController
	{
		static TBoldAbstractObjectListController()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldLinks).TypeHandle);
		}
		public abstract int GetCount(TBoldObject OwningObject);
		
		public abstract IDefaultCacheLocatorInternal GetLocator(int index, TBoldObject OwningObject);
		
		public abstract Elrevia.Eco.ObjectRepresentation.IObject GetLocatorByQualifiersAndSubscribe(Elrevia.Eco.ObjectRepresentation.IElement[] MemberList, Elrevia.Eco.Subscription.SubscriberPair SubscriberBlock, TBoldObject OwningObject);
		
		public abstract bool IncludesLocator(IDefaultCacheLocatorInternal Item, TBoldObject OwningObject);
		
		public abstract int IndexOfLocator(IDefaultCacheLocatorInternal Item, TBoldObject OwningObject);
		
		public override void SetCurrentValue_cache(TBoldObject OwningObject, object Value)
		{
			throw new Exception();
		}
		
		/// <summary>
		/// A new adapter is created on every call.
		/// </summary>
		public override object GetCurrentValue_cache(TBoldObject OwningObject)
		{
			object result;
			result = (object) new CacheMultilinkAdapter(OwningObject, this);
			return result;
		}
		
		/// <summary>
		/// Always throws InvalidOperationException, with the message loaded from resources.
		/// </summary>
		public override void SetFetchedValue(TBoldObject OwningObject, object Value)
		{
			throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.IDStr(Elrevia.Eco.Internal.Units.BORepresentationConst.sMultiLinksNotModifiableInICache, (long)3122979421, "Elrevia.Eco.Internal.BORepresentationConst:sMultiLinksNotModifiableInICache"));
		}
		
		public override object GetFetchedValue(TBoldObject OwningObject)
		{
			int limit;
			int count;
			ObjectIdList ids;
			object oldValue;
			// An inner link reads its ids from the first list of the main end's old indirect
			// value. Other ends use their own old value: the list of a direct value, or the second
			// list of an indirect one. Any other value type makes the cast throw.
			if (AssociationEnd.AssociationEndKind == Elrevia.Eco.UmlRt.AssociationEndKind.InnerLink)
			{
				oldValue = OwningObject.GetMemberOldBoxedValue(AssociationEnd.EcoAssociationEnd.MainAssociationEnd);
				ids = ((IndirectMultiAssociationEnd)oldValue).List1;
			}
			else
			{
				oldValue = OwningObject.GetMemberOldBoxedValue(AssociationEnd);
				if (oldValue is MultiAssociationEnd)
					ids = ((MultiAssociationEnd)oldValue).List;
				else 
					ids = ((IndirectMultiAssociationEnd)oldValue).List2;
			}
			IList result;
			result = (IList)new System.Collections.ArrayList();
			count = 0;
			// With three ids, limit is 2 and indexes 0, 1 and 2 are added before the break. With
			// no ids, limit is -1, so the loop never runs and an empty list is returned.
			for (limit = ids.Count - 1; limit >= count; )
			{
				// Each id is looked up through the cache owner, so the result keeps the order of
				// the stored ids.
				result.Add((object)ClassCachePolicy.Owner[ids[count]]);
				if (count == limit) break; // this type of loop is used in order to handle high(int) as limit correctly.
				count++;
			}
			return result;
		}
		
		/// <summary>
		/// Does nothing here; subclasses may override it.
		/// </summary>
		public virtual void FreeContent()
		{
		}
		
		public TBoldAbstractObjectListController(ClassCachePolicy Owner, Elrevia.Eco.UmlRt.IAssociationEnd AssociationEnd) : base(Owner, AssociationEnd)
		{
		}
	}
}
