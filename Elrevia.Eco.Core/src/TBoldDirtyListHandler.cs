/*
 * Keeps the list of dirty objects for one TBoldSystem and notifies subscribers of every change
 * through a single Publisher. AddDirtyObject and RemoveDirtyObject change the list immediately.
 * RequestCleanup only raises a flag, and the actual check is put off until GetCleanedDirtyList
 * runs, which both AllDirtyObjects and HasDirtyObjects go through. Entries that are no longer
 * BoldDirty are therefore pruned on the first read after a request. Each change sends an
 * ElementChangedEventArgs that carries the affected object.
 */
namespace Elrevia.Eco.Internal
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Reflection;
	using System.Runtime.InteropServices;

	using Elrevia.Delphi;
	using Elrevia.Eco.Internal.CoreGate;
	using Elrevia.Eco.Internal.Units;
	using Elrevia.Eco.Ocl;
	using Elrevia.Eco.ObjectRepresentation;
	using Elrevia.Eco.Persistence;
	using Elrevia.Eco.Services;
	using Elrevia.Eco.Subscription;
	using Elrevia.Eco.UmlRt;
	
	[TUnitName("Elrevia.Eco.Internal.BoldSystem")]
	public sealed partial class TBoldDirtyListHandler : IDirtyListService
	{
		public bool fActive;
		private TBoldSystem boldSystem;
		/// <summary>
		/// Holds IObject entries. AddDirtyObject does not check for duplicates, and
		/// ArrayList.Remove takes out only the first matching entry.
		/// </summary>
		private ArrayList dirtyObjects;
		/// <summary>
		/// When set, the next read rescans the whole list, not just the object passed to
		/// RequestCleanup.
		/// </summary>
		private bool cleanupPending;
		private Elrevia.Eco.Subscription.Publisher changePublisher;
		
		/// <summary>
		/// Fills an untyped list from the cleaned list and returns the result of CloneValue(true)
		/// on it. GetCleanedDirtyList is called once for the limit and once per element, but only
		/// that first call can prune, because it clears cleanupPending. The limit is fixed from the
		/// count after that pruning.
		/// </summary>
		public IObjectList AllDirtyObjects()
		{
			int limit;
			int i;

			IObjectList list = boldSystem.VariableFactoryService.CreateUntypedObjectList(false);
			limit = GetCleanedDirtyList().Count - 1;
			i = 0;
			if (limit >= i)
			{
				limit++;
				do 
				{
					list.Add((IObject)(GetCleanedDirtyList()[i]));
					i++;
				} while (i != limit);
			}
			
			return (IObjectList)list.CloneValue(true);
		}

		/// <summary>
		/// Goes through the cleanup too, so objects that are no longer dirty are not counted.
		/// </summary>
		public bool HasDirtyObjects()
		{
			return GetCleanedDirtyList().Count > 0;
		}

		public void Subscribe(ISubscriber subscriber)
		{
			changePublisher.AddSubscription(subscriber);
		}

		private ArrayList GetCleanedDirtyList()
		{
			int index;
			TBoldObject boldObject;

			// The index moves on only for objects that are still dirty. For a clean one it stays
			// where it is, so the loop ends only if MarkObjectClean takes that entry out of
			// dirtyObjects. For example, with [A clean, B dirty], A is removed, B shifts to
			// position 0 and is kept, the index becomes 1, and the loop stops.
			if (cleanupPending)
			{
				index = 0;
				while (index < dirtyObjects.Count)
				{
					boldObject = TLocatorHelper.GetBoldObject((IDefaultCacheLocatorInternal)(boldSystem.ObjectRepresentationProvider.LocatorForIObject(dirtyObjects[index] as IObject)));
					if (!boldObject.BoldDirty)
					{
						boldSystem.MarkObjectClean(boldObject);
					}
					else
					{
						index++;
					}
				}
				// Cleared only after the whole list has been examined, so later reads skip the
				// scan until the next RequestCleanup.
				cleanupPending = false;
			}
			
			return dirtyObjects;
		}

		internal void AddDirtyObject(IObject dirtyObject)
		{
			dirtyObjects.Add(dirtyObject);
			changePublisher.Send(this, new ElementChangedEventArgs(dirtyObject));
		}

		internal void RemoveDirtyObject(IObject dirtyObject)
		{
			dirtyObjects.Remove(dirtyObject);
			changePublisher.Send(this, new ElementChangedEventArgs(dirtyObject));
		}

		/// <summary>
		/// Notifies subscribers right away, even though pruning waits until the next read.
		/// </summary>
		internal void RequestCleanup(IObject changedObject)
		{
			cleanupPending = true;
			changePublisher.Send(this, new ElementChangedEventArgs(changedObject));
		}

		public TBoldDirtyListHandler(TBoldSystem system)
		{
			boldSystem = system;
			dirtyObjects = new ArrayList();
			cleanupPending = false;
			changePublisher = new Elrevia.Eco.Subscription.Publisher();
		}


        [Browsable(false)]
		public bool Active
		{
			get
			{
				return fActive;
			}
	
			set
			{
				// Turning the handler off drops the tracked objects and keeps the publisher, so
				// earlier subscribers still get notices. Turning it on keeps the current
				// state.
				if ((value != fActive) && !value)
				{
					dirtyObjects = new ArrayList();
					cleanupPending = false;
				}
				
				fActive = value;
			}
		}
		
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		
		public class DirtyListHandlerClassRef : ClassReference {}

		[return: TAliasType(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
	
		[TMethod(4u)]
		public static string ClassName(DirtyListHandlerClassRef Self)
		{
			return TObjectHelper.ClassName((ClassReference)Self);
		}
		
		[TMethod(4u)]
		public static bool ClassNameIs(DirtyListHandlerClassRef Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs((ClassReference)Self, Name);
		}
		
		[TMethod(4u)]
		[return: TAliasType(typeof(ClassReference))]
		public static ClassReference ClassParent(DirtyListHandlerClassRef Self)
		{
			return TObjectHelper.ClassParent((ClassReference)Self);
		}
		
		[TMethod(4u)]
		public static Type ClassInfo(DirtyListHandlerClassRef Self)
		{
			return TObjectHelper.ClassInfo((ClassReference)Self);
		}
		
		[TMethod(4u)]
		public static bool InheritsFrom(DirtyListHandlerClassRef Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom((ClassReference)Self, AClass);
		}
		
		[TMethod(4u)]
		public static MemberInfo MethodAddress(DirtyListHandlerClassRef Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress((ClassReference)Self, AName);
		}
		
		[TMethod(4u)]
		public static string MethodName(DirtyListHandlerClassRef Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName((ClassReference)Self, ACode);
		}
		
		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
	}
}
