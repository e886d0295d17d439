using Elrevia.Eco.Cache;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.ObjectRepresentation.Impl;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Services;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.DataRepresentation;

using System;
using System.Collections;
using System.Collections.Generic;

namespace Elrevia.Eco.Services.Impl
{
	/// <summary>
	/// A implementation of AbstractExtentService for both RENVEREL and BC.
	/// </summary>
	public abstract class AbstractExtentServiceImpl : IExtentService
	{
		/// <summary>
		/// Creates an instance of AbstractExtentServiceImpl.
		/// </summary>
		/// <param name="typeSystem">A reference to the type system of the application.</param>
		/// <param name="objectFactory">Reference to the IObjectFactoryService of the application.</param>
		public AbstractExtentServiceImpl(IEcoTypeSystem typeSystem, IObjectFactoryService objectFactory)
		{
			if (typeSystem == null || objectFactory == null)
			{
				throw new ArgumentNullException();
			}
			m_TypeSystem = typeSystem;
			m_ObjectFactory = objectFactory;
			// The array is indexed by each class's InternalIndex, so slot i must hold the extent
			// for AllClasses[i]; this assumes InternalIndex equals the position in AllClasses.
			extents = new ExtentClassImpl[typeSystem.AllClasses.Count];
			int i = typeSystem.AllClasses.Count;
			// Counts down from Count-1 to 0; with no classes the loop body never runs and the
			// array is empty.
			while(i-- > 0)
			{
				extents[i] = new ExtentClassImpl(typeSystem.AllClasses[i] as IClass);
			}
		}
		//===========================================================================

		/// <summary>
		/// This method must be implemented by the subclasses, it is responsible for
		/// filling in all the objects in the extent of the given class.
		/// </summary>
		/// <param name="ec">The extent at the top of the hierarchy 
		/// that needs to be filled in.</param>
		protected abstract void ExternalFill(ExtentListImpl ec);
		//===========================================================================

		#region IExtentService members

		//===========================================================================
		/// <summary>
		/// Active
		/// </summary>
		public bool Active
		{
			get { return m_Active; }
			set
			{
				if (value != m_Active)
				{
					if (value == false)
					{
						// Turning the service off unloads every slot, so all cached lists are
						// dropped and the next request refills them. The entries keep their
						// publishers, so existing subscriptions still receive events.
						int i = m_TypeSystem.AllClasses.Count;
						while (i-- > 0)
						{
							extents[i].ExtentListImpl = null;
						}
					}
				}
				// Assigned unconditionally, but the reset above runs only on a true-to-false
				// transition; setting false twice does not reset twice.
				m_Active = value;
			}
		}
		//===========================================================================

		//===========================================================================
		/// <summary>
		/// Returns the <see cref="ExtentListImpl"/> for a given class. If the extent is 
		/// not present, it is filled.
		/// </summary>
		/// <param name="umlClass">The class to get the extent for.</param>
		/// <returns>A reference to the ExtentList.</returns>
		private ExtentListImpl EnsuredExtentForClass(IClass umlClass)
		{
			ExtentClassImpl extentClassImpl = extents[umlClass.EcoClass.InternalIndex];
			// An extent is current exactly when its list is non-null; a fresh list is built only
			// on the first request after construction or deactivation.
			if (!extentClassImpl.ExtentCurrent)
			{
				extentClassImpl.ExtentListImpl =
					new ExtentListImpl(umlClass.CollectionType.CollectionKinds.OrderedSetType, null, m_ObjectFactory);
				// Order matters: copying from a loaded superclass avoids going to ExternalFill,
				// and ExternalFill is only reached when no ancestor is loaded.
				if (!FillFromSuperclass(extentClassImpl.ExtentListImpl, umlClass))
				{
					// This means we could not fill from a superclass; we have to ask our
					// (abstract) parent
					ExternalFill(extentClassImpl.ExtentListImpl);
				}
			}
			// Return the extent
			return extentClassImpl.ExtentListImpl;
		}
		//===========================================================================

		//===========================================================================
		/// <summary>
		/// Returns the extent of the nearest superclass that is currently loaded.
		/// </summary>
		/// <param name="umlClass">The class whose superclasses are searched.</param>
		/// <returns>The closest loaded superclass extent, or null if there is none.</returns>
		private ExtentClassImpl ClosestLoadedExtent(IClass umlClass)
		{
			// Walks upward from the direct superclass, never checking the class itself, and stops
			// at the first loaded ancestor, so the nearest one wins. Returns null for a root class
			// or when no ancestor is loaded.
			while (umlClass.EcoClass.SuperClass != null)
			{
				umlClass = umlClass.EcoClass.SuperClass;
				ExtentClassImpl extentClassImpl = extents[umlClass.EcoClass.InternalIndex];
				if (extentClassImpl.ExtentCurrent)
				{
					return extentClassImpl;
				}
			}
			return null;
		}
		//===========================================================================

		//===========================================================================
		/// <summary>
		/// Fills the current class extent, iff a superclass extent already
		/// is in place. The superclass method can be regarded as being called
		/// first in a polymorphous fill method.
		/// </summary>
		/// <param name="ec">The extent to fill.</param>
		/// <param name="umlClass">The class of the extent.</param>
		/// <returns>True if a loaded superclass extent was used.</returns>
		private bool FillFromSuperclass(ExtentListImpl ec, IClass umlClass)
		{
			ExtentClassImpl extentClassImpl = ClosestLoadedExtent(umlClass);
			if (extentClassImpl == null)
				return false;
			// The ancestor extent holds instances of all its subclasses, so only objects whose
			// class IsA the requested class are copied. For example, with Animal loaded and Dog
			// requested, cats are skipped and dogs and their subclasses are added.
			for (int i = 0; i < extentClassImpl.ExtentListImpl.Count; i++)
			{
				IObject objClass = extentClassImpl.ExtentListImpl[i] as IObject;
				if (objClass.UmlClass.EcoClass.IsA(umlClass))
				{
					ec.InternalAdd(objClass);
				}
			}
			return true;
		}
		//===========================================================================

		//===========================================================================
		/// <summary>
		/// Returns a Class IList of all instances of 
		/// the specified Class.
		/// </summary>
		/// <param name="umlClass">The Class to get the extent for.</param>
		/// <returns>A Class IList.</returns>
		IObjectList IExtentService.AllInstances(IClass umlClass)
		{
			return EnsuredExtentForClass(umlClass);
		}
		//===========================================================================

		//===========================================================================
		/// <summary>
		/// Not supported by this implementation; always returns null.
		/// </summary>
		/// <param name="umlClass">The class to get the extent for.</param>
		/// <returns>Always null.</returns>
		IObjectList IExtentService.AllLoadedInstances(IClass umlClass)
		{
			// Callers get null rather than an empty list, so they must check for null before using
			// the result.
			return null;
		}
		//===========================================================================

		//===========================================================================
		/// <summary>
		/// Registers an ISubscriber that is subscribing on the ObjectAdded event 
		/// for a given class.
		/// </summary>
		/// <param name="subscriber">An ISubscriber to register.</param>
		/// <param name="umlClass">The class that has changed.</param>
		void IExtentService.SubscribeToObjectAdded(ISubscriber subscriber, IClass umlClass)
		{
			// Subscriptions live on the per-class entry, not on the list, so they work even while
			// the extent is not loaded. Deactivation keeps the entry and so keeps them.
			extents[umlClass.EcoClass.InternalIndex].ObjectAddedPublisher.AddSubscription(subscriber);
		}
		//===========================================================================

		//===========================================================================
		/// <summary>
		/// Registers an ISubscriber that is subscribing on the ObjectRemoved event 
		/// for a given class.
		/// </summary>
		/// <param name="subscriber">An ISubscriber to register.</param>
		/// <param name="umlClass">The class that has changed.</param>
		void IExtentService.SubscribeToObjectRemoved(ISubscriber subscriber, IClass umlClass)
		{
			extents[umlClass.EcoClass.InternalIndex].ObjectRemovedPublisher.AddSubscription(subscriber);
		}
		//===========================================================================

		#endregion // IExtentService members
		
		//==========================================================================
		/// <summary>
		/// <para>
		/// Called to notify the extent service that an object of a given
		/// <see cref="IClass"/> has been created. This method must
		/// be called at the very end of the creation process of an object, to
		/// ensure that the ObjectAdded event only passes through when the 
		/// service is in a consistent state.
		/// </para>
		/// <para>
		/// This method will send ObjectAdded events, which allows
		/// ObjectView and extents to update properly.
		/// </para>
		/// </summary>
		/// <param name="obj">The <see cref="IObject"/> that has been created.</param>
		public void ObjectCreated(IObject obj)
		{
			// Visit all classes and their superclasses
			for (IClass cl = obj.UmlClass; cl != null; cl = cl.EcoClass.SuperClass)
			{
				// The object is added to the extent of its own class and of every ancestor,
				// because each ancestor extent lists all instances of its subclasses too.
				ExtentClassImpl extentClassImpl = extents[cl.EcoClass.InternalIndex];
				// If the exent is current, add the object to it. 
				//If not there is no point in adding it - since the extent will be
				// filled if it has to be when it is required.
				if (extentClassImpl.ExtentCurrent)
				{
					extentClassImpl.ExtentListImpl.InternalAdd(obj);
				}
				// The event is sent for every class in the chain even when that extent is not
				// loaded, so subscribers hear about the object regardless of load state.
				extentClassImpl.ObjectAddedPublisher.Send(this, new ElementChangedEventArgs(obj));
			}
		}
		//===========================================================================

		//===========================================================================
		/// <summary>
		/// <para>
		/// Called to notify the extent service that an object of a given
		/// <see cref="IClass"/> has been deleted. It will send out an 
		/// ObjectRemoved event, which allows ObjectView and extents to update properly.
		/// </para>
		/// </summary>
		/// <param name="obj">The <see cref="IObject"/> that has been deleted.</param>
		public void ObjectDeleted(IObject obj)
		{
			// Visit all classes and their superclasses
			for (IClass cl = obj.UmlClass; cl != null; cl = cl.EcoClass.SuperClass)
			{
				ExtentClassImpl eCmp = extents[cl.EcoClass.InternalIndex];
				// Mirrors ObjectCreated: removal only touches loaded extents, but ObjectRemoved is
				// still published for every class in the chain.
				if (eCmp.ExtentCurrent)
					eCmp.ExtentListImpl.InternalRemove(obj);
				eCmp.ObjectRemovedPublisher.Send(this, new ElementChangedEventArgs(obj));
			}
		}
		//===========================================================================

		//===========================================================================
		/// <summary>
		/// The ExtentList implementation contains the actual implementation of 
		/// extents as lists.
		/// </summary>
		public sealed class ExtentListImpl : ObjectCollectionImpl
		{
			private readonly IObjectFactoryService m_ObjectFactory;

			/// <summary>
			/// Instances this extent list, setting collection settings and
			/// a UmlMembership as appropriate.
			/// </summary>
			/// <param name="umlCollectionType">Collection settings.</param>
			/// <param name="initialValue">What it says on the tin.</param>
			/// <param name="objectFactory">The object factory to use in ensuring objects.</param>
			public ExtentListImpl(ICollectionType umlCollectionType, object initialValue, IObjectFactoryService objectFactory)
        : base(umlCollectionType, initialValue)
			{
				if (objectFactory == null)
					throw new ArgumentNullException();
				m_ObjectFactory = objectFactory;
			}

			// Overrides
			public override bool ReadOnly
			{
				// Reports read-only, yet AddNew and RemoveAt are supported; changes go through the
				// object factory and Delete rather than through direct list edits.
				get { return true; }
			}
			public override bool SupportsAddNew
			{
				get { return true; }
			}		
			public override bool SupportsRemoveAt
			{
				get { return true; }
            }
			public override void InternalRemoveAt(int index, bool sendValueChanged)
			{
				((IObjectList)this)[index].Delete();
			}
			public override ObjectRepresentation.IElement AddNew()
			{
				// A new element is a new persistent object of the list's class; it joins the
				// extent through ObjectCreated.
				return m_ObjectFactory.CreateNewObject(UmlClass);
			}

			//==========================================================================
			/// <summary>
			/// Mutable
			/// </summary>
			public override bool Mutable
			{
				get { return true; }
			}
			public override bool RemoveDeletedObjects
			{
				get { return true; }
				// Deleted objects must always be dropped from an extent, so this setting cannot be
				// changed.
				set { throw new InvalidOperationException(); }
			}
			//==========================================================================
			//==========================================================================
			/// <summary>
			/// Adds an object to the extent. This
			/// method should only be called from the <see cref="ExtentServiceImpl"/> class.
			/// </summary>
			/// <param name="obj">What it says on the tin.</param>
			public void InternalAdd(IObject obj)
			{
				// Passes true so a value-changed notification is raised for this single add.
				InternalAdd(obj, true);
			}
			//==========================================================================

			//==========================================================================
			/// <summary>
			/// Removed an object from the extent. This method should only be called from 
			/// the <see cref="ExtentServiceImpl"/> class.
			/// </summary>
			/// <param name="obj">The object to remove.</param>
			public void InternalRemove(IObject obj)
			{
				InternalRemove(obj, true);
			}
			//==========================================================================
			
			//==========================================================================
			/// <summary>
			/// MakeLike
			/// </summary>
			/// <param name="objectList">The list whose contents this extent should match.</param>
			public void MakeLike(IObjectList objectList)
			{
				IObjectList extent = this;
				// Remove objects in this that are not in objectList
				ArrayList l = new ArrayList();
				bool atLeastOne = false;
				int i = Count;
				// Members to remove are gathered first and removed afterwards, so the list is
				// never changed while it is being scanned.
				while (i-- > 0)
				{
					if (!objectList.Contains(extent[i]))
						l.Add(this[i]);
				}

				foreach (IObject io in l)
				{
					// Each edit is made with false, so no notification fires per element; one
					// ValueChanged is raised at the end if anything changed.
					InternalRemove(io, false);
					atLeastOne = true;
				}

				// Assumes objectList is also an IElementCollection; otherwise the cast gives null
				// and the foreach throws.
				foreach (IObject io in (objectList as IElementCollection))
				{
					if (!extent.Contains(io))
					{
						InternalAdd(io, false);
						atLeastOne = true;
					}
				}

				if (atLeastOne)
					ValueChanged();
			}
			//==========================================================================
		}
		//===========================================================================

		//===========================================================================
		/// <summary>
		/// This is used by the ObjectService to store extents in.
		/// </summary>
		public sealed class ExtentClassImpl
		{
			private ExtentListImpl m_List;
			// Purpose of this is to hold an ExtentList that we are subscribing for changes on.

			public ExtentClassImpl(IClass Class)
			{
				// A null list means not loaded; this is how ExtentCurrent reports false.
				this.m_List = null;
				this.m_Class = Class;
			}
			public bool ExtentCurrent
			{
				get { return m_List != null; }
			}
			public ExtentListImpl ExtentListImpl
			{
				get { return m_List; }
				set { m_List = value; }
			}
			public Subscription.Publisher ObjectAddedPublisher
			{
				get { return m_ObjectAddedPublisher; }
			}
			public Subscription.Publisher ObjectRemovedPublisher
			{
				get { return m_ObjectRemovedPublisher; }
			}
			private Subscription.Publisher m_ObjectAddedPublisher = new Subscription.Publisher();
			private Subscription.Publisher m_ObjectRemovedPublisher = new Subscription.Publisher();
			private IClass m_Class;
		}
		//===========================================================================

		#region Private implementation
		//===========================================================================
		/// <summary>
		/// This member is used as storage for the actual extents. It is allocated once
		/// when the service is instanced and never changes size and never gets set to 
		/// null. Instead unused extents are removed as needed. 
		/// 
		/// Technical side note: This implementation allocates all architected roots
		/// when the service is instanced. An alternative design would have been to 
		/// allocate the extents as needed and to hang them off the associated class,
		/// avoiding the need for this array.
		/// On the other hand this would not be applicable to BC where data are to be discarded.
		/// 
        /// </summary>
		private readonly ExtentClassImpl[] extents;
        
		private readonly IEcoTypeSystem m_TypeSystem;

		private readonly IObjectFactoryService m_ObjectFactory;

		private bool m_Active;
		#endregion //Private implementation
	}
}
