namespace Elrevia.Eco.Internal
{
	using System;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Collections;
	using System.ComponentModel;
	using Elrevia.Delphi;
	using Elrevia.Eco.Cache;
	using ExistenceState = Elrevia.Eco.Cache.ExistenceState;
	using ValueChangedDelegate = Elrevia.Eco.Cache.ValueChangedDelegate;
	using Elrevia.Eco.DataRepresentation;
	using Elrevia.Eco.Framework;
	using Elrevia.Eco.Internal.CoreGate;
	using Elrevia.Eco.ObjectRepresentation;
	using Elrevia.Eco.Persistence;
	using Elrevia.Eco.Services;
	using Elrevia.Eco.Services.Impl;
	using Elrevia.Eco.UmlRt;

	/// <summary>
	///  TBoldSystem.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSystem")]
	public sealed partial class TBoldSystem : IPersistenceService, IVersionService
	{
		internal ClassCachePolicy[] classCachePolicies;

		internal TBoldDirtyListHandler dirtyListHandler;

		internal bool optimisticLockingEnabled;

		internal bool updateWholeObjectsEnabled;

		internal IEcoTypeSystem typeSystem;

		internal IVariableFactoryService variableFactory;

		internal int delayDestructionDepth;

		internal ArrayList pendingDestructions;

		internal AbstractExtentServiceImpl extentHandler;

		internal TBoldSystemLocatorList locators;

		internal TBoldAbstractOptimisticLockHandler optimisticLockHandler;

		internal TBoldAbstractOldValueHandler oldValueHandler;

		internal TBoldAbstractRegionFactory regionFactory;

		internal TBoldAbstractSystemPersistenceHandler systemPersistenceHandler;

		internal TBoldAbstractUndoHandler undoHandler;

		internal int nextLocatorId;

		internal IObjectFactoryService objectFactory;

		internal IObjectRepresentationProvider objectRepresentationProvider;

		internal ValueChangedDelegate valueChangedHandler;

		internal ExistenceChangedDelegate existenceChangedHandler;

		internal CanDestroyDelegate canDestroyHandler;

		internal AbstractDefaultCacheLocatorFactory locatorFactory;

		internal bool active;

		internal IEcoServiceProvider ecoServiceProvider;

		internal IChangeHandler changeHandler;

		internal IStateService stateService;

		/// <summary>
		///  Writes the provided objects to the persistent storage.
		/// </summary>
		///  <param name="list">
		///   is the list of objects to be updated.</param>
		public void UpdateDatabaseWithList(IObjectList list)
		{
			// Locators are built once so the same array goes both to the database update and to
			// the undo handler.
			Locator[] tempLocators = IObjectListToLocatorArray(list);
			this.SystemPersistenceHandler.UpdateDatabaseWithList(tempLocators);
			// Undo bookkeeping is optional; without an undo handler the update still happens.
			if (this.undoHandler != null)
			{
				this.undoHandler.ObjectsUpdated(tempLocators);
			}
		}

		/// <summary>
		///  This method gets all objects of a certain class which fulfills a condition.
		/// </summary>
		///  <param name="cond">
		///   is the condition for the objects.</param>
		///  <param name="MaxAnswers">
		///   means the maximum number of objects, &lt; 0 is no limit.</param>
		///  <param name="Offset">
		///   is the offset into the result set where Max answers will be taken.</param>
		public IObjectList GetAllWithCondition(AbstractCondition cond, int MaxAnswers, int Offset)
		{
			IClass tempUmlClass = (IClass)TypeSystem.AllClasses[cond.ClassId];
			return LocatorCollectionToIObjectList(SystemPersistenceHandler.GetAllWithCondition(cond, MaxAnswers, Offset), tempUmlClass);
		}

		/// <summary>
		///  See GetAllWithCondition.
		/// </summary>
		public IObjectList GetAllWithCondition(AbstractCondition cond)
		{
			// -1 means no answer limit and 0 starts at the first result.
			return GetAllWithCondition(cond, -1, 0);
		}

		public bool SupportsSync
		{
			get
			{
				return SystemPersistenceHandler.SupportsSync;
			}
		}

		/// <summary>
		///  This method forces reload of objects from their respective datasources.
		/// </summary>
		///  <param name="ReadNewValues">
		///   Read new values into the objects or just mark the objects dirty so that new values will be read on next access.</param>
		public void Refresh(bool ReadNewValues)
		{
			SystemPersistenceHandler.RetrieveChanges();
			// A null change array is treated as empty so the loop and ApplyAll still run.
			foreach (IChange tempChange in ChangeHandler.GetChanges() ?? new IChange[0])
			{
				// Direct conflicts keep whatever action they already have; only non-conflicting
				// changes are set here. RejectChange takes the stored values now, KeepChange
				// leaves the local state for a later read.
				if (!tempChange.IsDirectConflict)
				{
					if (ReadNewValues)
					{
						tempChange.Action = ChangeActionKind.Discard;
					}
					else
					{
						tempChange.Action = ChangeActionKind.Keep;
					}
				}
			}
			// ApplyAll runs even when no change was found, so every unapplied change is settled by
			// Refresh.
			ChangeHandler.ApplyAll();
		}

		/// <summary>
		///  Fetch all changes from OtherSystem.
		/// </summary>
		public void RetrieveChanges()
		{
			SystemPersistenceHandler.RetrieveChanges();
		}

		/// <summary>
		///  Get all unapplied changes.
		/// </summary>
		public IChange[] GetChanges()
		{
			return ChangeHandler.GetChanges();
		}

		/// <summary>
		///  Apply all unapplied changes.
		/// </summary>
		public void ApplyAllChanges()
		{
			ChangeHandler.ApplyAll();
		}

		/// <summary>
		///  Ensures all referenced objects are actually in memory.
		/// </summary>
		///  <remarks>
		///  <p>Keep in mind that the referenced objects might reference
		///      objects in turn.</p>
		///  <p>This method does not delete any objects that could be in the list already.</p>
		///  </remarks>
		///  <param name="list">
		///   The list of objects we should get referenced objects for.</param>
		public void EnsureEnclosure(IObjectList list)
		{
			ArrayList temp = new ArrayList();
			foreach (IObject obj in list)
			{
				temp.Add(ObjectRepresentationProvider.LocatorForIObject(obj));
			}
			// The persistence handler may add locators to temp; the second loop relies on that to
			// find the referenced objects.
			SystemPersistenceHandler.EnsureEnclosure(temp, false);

			foreach (Locator locator in temp)
			{
				IObject obj = objectRepresentationProvider.IObjectForLocator(locator);
				// Objects already in the list are not added twice and none are removed.
				if (!list.Contains(obj))
				{
					list.Add(obj);
				}
			}
		}

		/// <summary>
		///  Unloads the objects; they will be fetched again when required.
		/// </summary>
		///  <param name="objects">
		///   objects to unload.</param>
		public void Unload(IObjectList objects)
		{
			// Upper index is Count - 1; on an empty list the loop body never runs. The do-while
			// with the bound raised by one visits every index from 0 to Count - 1.
			int tempInd2 = 0,tempInd3 = (objects.Count - 1);
			if (tempInd3 >= tempInd2)
			{
				tempInd3++;
				do
				{
					Unload(objects[tempInd2]);
					tempInd2++;
				}
				while (tempInd2 != tempInd3);
			}
		}

		public void Unload(IObject obj)
		{
			TLocatorHelper.UnloadBoldObject((IDefaultCacheLocatorInternal)ObjectRepresentationProvider.LocatorForIObject(obj));
		}

		/// <summary>
		///  Fetch objects from start to stop.
		/// </summary>
		///  <param name="objects">
		///   object list to ensure range on.</param>
		///  <param name="fromIndex">
		///   from index, zero based.</param>
		///  <param name="toIndex">
		///   to index, inclusive.</param>
		public void EnsureRange(IObjectList objects, int fromIndex, int toIndex)
		{
			int tempInd3,tempInd4;
			// Math.Max keeps the array length non-negative when toIndex is below fromIndex; then
			// nothing is fetched but Fetch still gets an empty array.
			Locator[] tempLocators = new Locator[Math.Max(0, toIndex - fromIndex + 1)];
			tempInd3 = fromIndex;
			tempInd4 = toIndex;
			if (tempInd4 >= tempInd3)
			{
				tempInd4++;
				do
				{
					// Indexes are shifted by fromIndex, so for fromIndex 3 and toIndex 5 the array
					// holds three locators at positions 0 to 2.
					tempLocators[tempInd3 - fromIndex] = ObjectRepresentationProvider.LocatorForIObject(objects[tempInd3]);
					tempInd3++;
				}
				while (tempInd3 != tempInd4);
			}

			SystemPersistenceHandler.Fetch(tempLocators);
		}

		/// <summary>
		///  Ensure that the named member of the objects in the list are pulled in from the shared cache.
		/// </summary>
		///  <remarks>
		///   This is NOT the same as EnsureEnclosure, use EnsureEnclosure if you want to ensure that
		/// the list of objects and any referenced objects are in memory.
		/// </remarks>
		///  <param name="objects">
		///   the list of objects to fetch members for.</param>
		///  <param name="memberName">
		///   the name of the member to fastfetch.</param>
		public void EnsureRelatedObjects(IObjectList objects, string memberName)
		{
			SystemPersistenceHandler.FetchLinksWithObjects(IObjectListToLocatorArray(objects), memberName);
		}

		/// <summary>
		///  Returns a version of the provided element.
		/// </summary>
		///  <remarks>
		///  <p>
		///      If the passed in element is an object, then the version of that object is returned.
		///      If the passed in element is a property, then
		///      the corresponding property of the version of the owning object is returned.
		///      Otherwise the element itself is returned.
		///  </p>
		///  </remarks>
		///  <param name="Element">
		///   is the element to find the version of.</param>
		///  <param name="version">
		///   is the version to obtain.</param>
		///  <returns>
		///   the element or particular version of the element passed in.</returns>
		public IElement GetVersion(int version, IElement Element)
		{
			IElement tempResult = default(IElement);
			// A property is resolved through the version of its owner object, then the same
			// structural feature is looked up there.
			if (Element.IsProperty)
				tempResult = ((IFeatured)(IObject)GetVersion(version, ((IProperty)Element).Owner)).Properties[((IProperty)Element).StructuralFeature];
			else if (Element is IObject)
				tempResult = objectRepresentationProvider.IObjectForLocator((Locator)(object)TLocatorHelper.AtTime((IDefaultCacheLocatorInternal)objectRepresentationProvider.LocatorForIObject((IObject)Element), version));
			else
				tempResult = Element;
			return tempResult;
		}

		public int VersionAtTime(DateTime time)
		{
			return SystemPersistenceHandler.GetTimestampForTime(time);
		}

		public DateTime TimeForVersion(int version)
		{
			return SystemPersistenceHandler.GetTimeForTimestamp(version);
		}

		public int ElementVersion(IElement element)
		{
			int tempResult = default(int);
			// A property reports the version of its owning object; elements that are neither a
			// property nor an object report -1.
			if (element.IsProperty)
				tempResult = ElementVersion(((IProperty)element).Owner);
			else if (element is IObject)
				tempResult = TLocatorHelper.GetBoldObjectId((IDefaultCacheLocatorInternal)objectRepresentationProvider.LocatorForIObject((IObject)element)).Timestamp;
			else
				tempResult = -1;
			return tempResult;
		}

		public int CurrentVersion
		{
			get
			{
				// The current version is represented as int.MaxValue, above any saved timestamp.
				return int.MaxValue;
			}
		}

		public int MaxSavedVersion
		{
			get
			{
				return SystemPersistenceHandler.TimeStampOfLatestUpdate;
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		internal ValueChangedDelegate GetValueChangedHandler()
		{
			return valueChangedHandler;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		internal void SetValueChangedHandler(ValueChangedDelegate value)
		{
			valueChangedHandler = value;
		}

		/// <summary>
		/// Only one handler is kept; Add replaces any handler already set instead of combining
		/// delegates.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		internal void AddValueChangedHandler(ValueChangedDelegate value)
		{
			SetValueChangedHandler(value);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		internal void RemoveValueChangedHandler(ValueChangedDelegate value)
		{
			// Remove only clears the handler when the given delegate equals the current one, so
			// removing a replaced handler leaves the newer one in place.
			if (GetValueChangedHandler() == value)
				SetValueChangedHandler(null);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		internal ExistenceChangedDelegate GetExistenceChangedHandler()
		{
			return existenceChangedHandler;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		internal void SetExistenceChangedHandler(ExistenceChangedDelegate value)
		{
			existenceChangedHandler = value;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		internal void AddExistenceChangedHandler(ExistenceChangedDelegate value)
		{
			SetExistenceChangedHandler(value);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		internal void RemoveExistenceChangedHandler(ExistenceChangedDelegate value)
		{
			if (GetExistenceChangedHandler() == value)
				SetExistenceChangedHandler(null);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		internal CanDestroyDelegate GetCanDestroyHandler()
		{
			return canDestroyHandler;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		internal void SetCanDestroyHandler(CanDestroyDelegate value)
		{
			canDestroyHandler = value;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		internal void AddCanDestroyHandler(CanDestroyDelegate value)
		{
			SetCanDestroyHandler(value);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		internal void RemoveCanDestroyHandler(CanDestroyDelegate value)
		{
			if (GetCanDestroyHandler() == value)
				SetCanDestroyHandler(null);
		}

		/// <summary>
		///  Destroys the object if the destroy handler allows it, or queues it while destruction is delayed.
		/// </summary>
		internal void DestroyObjectIfAllowed(TBoldObject BoldObject)
		{
			CanDestroyResult tempCanDestroy;
			IDefaultCacheLocatorInternal tempLocator;
			// New or never-created objects cannot be destroyed through this path and raise an
			// exception before the handler is consulted.
			if (BoldObject.BoldPersistenceState == PersistenceState.Modified || BoldObject.BoldExistenceState == ExistenceState.NotCreated)
			{
				string tempString = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sObjectNotDestroyable");
				object[] tempArr = new object[1];
				tempArr[0] = ((MemberInfo)GetType()).Name;
				throw new EcoException(tempString, tempArr, ExceptionOptions.Default);
			}

			tempCanDestroy = new CanDestroyResult();
			// The handler is invoked without a null check, so a CanDestroy handler must be set
			// before any object is destroyed.
			canDestroyHandler((Locator)(object)BoldObject.BoldObjectLocator, tempCanDestroy);
			if (tempCanDestroy.Result)
			{
				// While DelayObjectDestruction calls outnumber AllowObjectDestruction calls, the
				// object is only queued; its locator stays in Locators until the depth returns to
				// zero.
				if (delayDestructionDepth > 0)
				{
					pendingDestructions.Add(BoldObject);
				}
				else
				{
					tempLocator = BoldObject.BoldObjectLocator;
					Locators.Remove(tempLocator);
				}
			}
		}

		/// <summary>
		///  Returns the locator for the object id, creating it if it does not exist yet.
		/// </summary>
		///  <param name="objectID">
		///   is the id of the object to get.</param>
		internal IDefaultCacheLocatorInternal GetOrCreateLocator(ObjectId objectID)
		{
			// A missing locator is created and reported to the extent handler, so new object ids
			// become visible in extents on first lookup.
			IDefaultCacheLocatorInternal tempResult = Locators[objectID];
			if (tempResult == null)
			{
				tempResult = TLocatorHelper.CreateWithObjectId(this, objectID);
				// This uses the extentHandler field, not the lazily creating ExtentHandler
				// property, so the extent handler must already exist when a new locator is
				// created.
				extentHandler.ObjectCreated(objectRepresentationProvider.IObjectForLocator((Locator)(object)tempResult));
			}

			return tempResult;
		}

		internal ICache CreateCacheAdapter()
		{
			return new CacheAdapter(this);
		}

		public TBoldSystem()
			: base()
		{
			locators = new TBoldSystemLocatorList();
			pendingDestructions = new ArrayList();
			optimisticLockHandler = new TBoldOptimisticLockHandler(this);
			dirtyListHandler = new TBoldDirtyListHandler(this);
		}

		/// <summary>
		///  Reverses the effects of a DelayObjectDestruction.
		/// </summary>
		///  <remarks>
		///  The count is decreased;
		///  When the count hits 0, the objects in the pending destructions list are actually destroyed
		///  and the list is cleared.
		/// </remarks>
		///  <exception cref="Exception">
		///  Raised when called and the count is already 0.
		/// </exception>
		public void AllowObjectDestruction()
		{
			int tempInd3,tempInd4;
			TBoldObject tempTarget;
			// Calls must pair with DelayObjectDestruction; an unmatched call throws and leaves the
			// depth and pending list unchanged.
			if (delayDestructionDepth <= 0)
			{
				string tempString = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sAllowObjectDestructionMatchingCallMissing");
				object[] tempArr = new object[1];
				tempArr[0] = ((MemberInfo)GetType()).Name;
				throw new EcoException(tempString, tempArr, ExceptionOptions.Default);
			}
			else
			{
				delayDestructionDepth--;
			}

			// Only the outermost AllowObjectDestruction releases queued objects; for example after
			// two Delay calls, the first Allow leaves depth 1 and destroys nothing.
			if (delayDestructionDepth == 0)
			{
				tempInd3 = 0;
				tempInd4 = (pendingDestructions.Count - 1);
				if (tempInd4 >= tempInd3)
				{
					tempInd4++;
					do
					{
						tempTarget = pendingDestructions[tempInd3] as TBoldObject;
						// An object queued while destruction was delayed may have become New or
						// NotCreated since; DestroyObjectIfAllowed would throw for it, so such
						// entries are skipped.
						if (tempTarget.BoldPersistenceState != PersistenceState.Modified && tempTarget.BoldExistenceState != ExistenceState.NotCreated)
							DestroyObjectIfAllowed(tempTarget);
						tempInd3++;
					}
					while (tempInd3 != tempInd4);
				}

				// The list is cleared only after the loop, so objects re-queued during the loop
				// are dropped; depth is already 0 here, so DestroyObjectIfAllowed removes locators
				// directly rather than queueing again.
				pendingDestructions.Clear();
			}
		}

		/// <summary>
		///  Causes the destruction of destroyed objects to be delayed.
		/// </summary>
		///  <remarks>
		///  The count increased by a DelayObjectDestruction is decreased by an AllowObjectDestruction.
		/// When the count hits 0, the objects in the pending destructions list are actually destroyed and the list is cleared.
		/// </remarks>
		public void DelayObjectDestruction()
		{
			delayDestructionDepth++;
		}

		/// <summary>
		///  Marks the object as clean.
		/// </summary>
		///  <param name="BoldObject">
		///   is the object to mark clean.</param>
		public void MarkObjectClean(TBoldObject BoldObject)
		{
			// Only persistent dirty objects change state, so a repeated call has no effect.
			if (BoldObject.IsDirty && BoldObject.BoldPersistent)
			{
				dirtyListHandler.RemoveDirtyObject(objectRepresentationProvider.IObjectForLocator((Locator)(object)BoldObject.BoldObjectLocator));
				BoldObject.ReceiveChanged(false);
			}
		}

		/// <summary>
		///  Marks the object as dirty.
		/// </summary>
		///  <param name="BoldObject">
		///   is the object to mark dirty.</param>
		public void MarkObjectDirty(TBoldObject BoldObject)
		{
			// Transient objects are never put on the dirty list; an already dirty object is not
			// added twice.
			if (BoldObject.BoldPersistent && !BoldObject.IsDirty)
			{
				dirtyListHandler.AddDirtyObject(objectRepresentationProvider.IObjectForLocator((Locator)(object)BoldObject.BoldObjectLocator));
				BoldObject.ReceiveChanged(true);
			}
		}

		/// <summary>
		///  MarkObjectPossiblyCleaner.
		/// </summary>
		///  <param name="BoldObject">
		///   is the object to mark clean again.</param>
		public void MarkObjectPossiblyCleaner(IObject BoldObject)
		{
			dirtyListHandler.RequestCleanup(BoldObject);
		}

		/// <summary>
		///  Coverts a collection of Bold Locators into a IObjectList.
		/// </summary>
		///  <param name="Locators">
		///   means the collection to convert.</param>
		///  <param name="UmlClass">
		///   means the class to return in the object list.</param>
		public IObjectList LocatorCollectionToIObjectList(ICollection Locators, [Optional]
		IClass UmlClass)
		{
			IObjectList tempResult = default(IObjectList);
			Locator locator = default(Locator);
			if ((object)UmlClass != null)
				tempResult = VariableFactoryService.CreateTypedObjectList(UmlClass, false);
			else
				tempResult = VariableFactoryService.CreateUntypedObjectList(false);
			// Deleted objects stay in the returned list, so its count matches the locator
			// collection.
			tempResult.RemoveDeletedObjects = false;
			foreach (object o in Locators)
			{
				// Elements that are not Locators become null through the as cast and are passed on
				// unchanged.
				locator = o as Locator;
				tempResult.Add(objectRepresentationProvider.IObjectForLocator(locator));
			}

			return tempResult;
		}

		public Locator[] IObjectListToLocatorArray(IObjectList ObjectList)
		{
			int tempInd3,tempInd4;
			// The result has one slot per list entry, in list order; an empty list gives an empty
			// array.
			Locator[] tempResult = new Locator[Math.Max(0, ObjectList.Count)];
			tempInd3 = 0;
			tempInd4 = (ObjectList.Count - 1);
			if (tempInd4 >= tempInd3)
			{
				tempInd4++;
				do
				{
					tempResult[tempInd3] = ObjectRepresentationProvider.LocatorForIObject(ObjectList[tempInd3]);
					tempInd3++;
				}
				while (tempInd3 != tempInd4);
			}

			return tempResult;
		}

		/// <summary>
		///  Set this to the runtime typeinfo object that specifies all object types known
		///                to this BoldSystem.
		/// </summary>
		[BrowsableAttribute(false)]
		public IEcoTypeSystem TypeSystem
		{
			get
			{
				return this.typeSystem;
			}

			set
			{
				int tempInd5,tempInd6;
				typeSystem = value;
				// Policies are rebuilt on every assignment, one per class in AllClasses, with
				// index matching the class index; a null type system leaves an empty array.
				if (TypeSystem != null)
				{
					this.classCachePolicies = new ClassCachePolicy[Math.Max(0, value.AllClasses.Count)];
					tempInd5 = 0;
					tempInd6 = (value.AllClasses.Count - 1);
					if (tempInd6 >= tempInd5)
					{
						tempInd6++;
						do
						{
							classCachePolicies[tempInd5] = new ClassCachePolicy((IClass)TypeSystem.AllClasses[tempInd5], this);
							tempInd5++;
						}
						while (tempInd5 != tempInd6);
					}
				}
				else
				{
					this.classCachePolicies = new ClassCachePolicy[0];
				}
			}
		}

		/// <summary>
		///  Returns the locator for the object id, creating it if needed.
		/// </summary>
		[IndexerName("EnsuredLocatorByID")]
		[BrowsableAttribute(false)]
		public IDefaultCacheLocatorInternal this[ObjectId ObjectID]
		{
			get
			{
				return GetOrCreateLocator(ObjectID);
			}
		}

		[BrowsableAttribute(false)]
		public TBoldSystemLocatorList Locators
		{
			get
			{
				return this.locators;
			}
		}

		[BrowsableAttribute(false)]
		public TBoldAbstractOptimisticLockHandler OptimisticLockHandler
		{
			get
			{
				return this.optimisticLockHandler;
			}
		}

		[BrowsableAttribute(false)]
		public TBoldAbstractRegionFactory RegionFactory
		{
			get
			{
				return this.regionFactory;
			}

			set
			{
				regionFactory = value;
				// The factory is linked back to this system whenever a non-null factory is
				// assigned.
				if (regionFactory != null)
					regionFactory.BoldSystem = this;
			}
		}

		[BrowsableAttribute(false)]
		public ICache AsIEcoCacheSpace
		{
			get
			{
				// A new adapter is created on each read, so two reads do not return the same
				// instance.
				return CreateCacheAdapter();
			}
		}

		[BrowsableAttribute(false)]
		public TBoldAbstractUndoHandler UndoHandler
		{
			get
			{
				return this.undoHandler;
			}

			set
			{
				this.undoHandler = value;
			}
		}

		[BrowsableAttribute(false)]
		public IExtentService ExtentService
		{
			get
			{
				return this.ExtentHandler;
			}
		}

		[BrowsableAttribute(false)]
		public IStateService StateService
		{
			get
			{
				// Created on first access from the current ObjectRepresentationProvider; later
				// changes to the provider do not reach the cached service.
				if (this.stateService == null)
				{
					this.stateService = new Elrevia.Eco.Internal.StateService(this.ObjectRepresentationProvider);
				}

				return this.stateService;
			}
		}

		[BrowsableAttribute(false)]
		public IDirtyListService DirtyListService
		{
			get
			{
				return this.dirtyListHandler;
			}
		}

		/// <summary>
		///  This property holds a reference to the VariableFactoryService used in this BoldSystem.
		/// </summary>
		[BrowsableAttribute(false)]
		public IVariableFactoryService VariableFactoryService
		{
			get
			{
				return this.variableFactory;
			}

			set
			{
				variableFactory = value;
			}
		}

		[BrowsableAttribute(false)]
		public bool OptimisticLocking
		{
			get
			{
				return this.optimisticLockingEnabled;
			}

			set
			{
				this.optimisticLockingEnabled = value;
			}
		}

		[BrowsableAttribute(false)]
		public bool BoldPersistent
		{
			get
			{
				return SystemPersistenceHandler.Persistent;
			}
		}

		/// <summary>
		///  Controls whether only dirty members or all members are written to the database (full objects or partial objects)
		/// </summary>
		[BrowsableAttribute(false)]
		public bool UpdateWholeObjects
		{
			get
			{
				return updateWholeObjectsEnabled;
			}

			set
			{
				updateWholeObjectsEnabled = value;
			}
		}

		[BrowsableAttribute(false)]
		public TBoldAbstractOldValueHandler OldValueHandler
		{
			get
			{
				// Created lazily; deactivating sets the field to null so a fresh handler is made
				// after reactivation.
				if (this.oldValueHandler == null)
				{
					this.oldValueHandler = new TBoldOldValueHandler();
				}

				return this.oldValueHandler;
			}
		}

		[BrowsableAttribute(false)]
		public TBoldAbstractSystemPersistenceHandler SystemPersistenceHandler
		{
			get
			{
				return this.systemPersistenceHandler;
			}

			set
			{
				this.systemPersistenceHandler = value;
			}
		}

		[BrowsableAttribute(false)]
		public IObjectRepresentationProvider ObjectRepresentationProvider
		{
			get
			{
				return this.objectRepresentationProvider;
			}

			set
			{
				objectRepresentationProvider = value;
			}
		}

		[BrowsableAttribute(false)]
		public AbstractDefaultCacheLocatorFactory LocatorFactory
		{
			get
			{
				return this.locatorFactory;
			}

			set
			{
				this.locatorFactory = value;
			}
		}

		[BrowsableAttribute(false)]
		public AbstractExtentServiceImpl ExtentHandler
		{
			get
			{
				// Built lazily from the TypeSystem and ObjectFactory current at first access, so
				// both should be set before this is read.
				if (this.extentHandler == null)
				{
					this.extentHandler = new CachedExtentService(this.TypeSystem, this, CreateCacheAdapter(), dirtyListHandler, this.objectFactory);
				}

				return this.extentHandler;
			}
		}

		[BrowsableAttribute(false)]
		public IObjectFactoryService ObjectFactory
		{
			get
			{
				return this.objectFactory;
			}

			set
			{
				objectFactory = value;
			}
		}

		/// <summary>
		///  Determines whether the TBoldSystem is usable (true) or has been taken offline (false)
		/// </summary>
		[BrowsableAttribute(false)]
		public bool Active
		{
			set
			{
				// Cleanup only happens on a change from active to inactive: undo blocks, delayed
				// destructions, all locators and the locator id counter are reset.
				if (value != this.active)
				{
					if (!value)
					{
						if (UndoHandler != null)
						{
							((IUndoService)UndoHandler).ClearAllUndoBlocks();
						}
						delayDestructionDepth = 0;
						pendingDestructions.Clear();
						locators = new TBoldSystemLocatorList();
						nextLocatorId = 0;
						oldValueHandler = null;
					}
				}

				// The active flag is passed to the extent handler and dirty list even when the
				// value did not change.
				this.active = value;
				ExtentHandler.Active = value;
				dirtyListHandler.Active = value;
			}

			get
			{
				return this.active;
			}
		}

		[BrowsableAttribute(false)]
		public IEcoServiceProvider EcoServiceProvider
		{
			get
			{
				return this.ecoServiceProvider;
			}

			set
			{
				ecoServiceProvider = value;
			}
		}

		[BrowsableAttribute(false)]
		public IChangeHandler ChangeHandler
		{
			get
			{
				return this.changeHandler;
			}

			set
			{
				this.changeHandler = value;
			}
		}

		[BrowsableAttribute(false)]
		public ClassCachePolicy[] ClassCachePolicies
		{
			get
			{
				return this.classCachePolicies;
			}
		}

		/// <summary>
		///  Frees the instance.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		}

		public class BoldSystemFactory : ClassReference {}

		/// <summary>
		///  ClassType.
		/// </summary>
		///  <returns>
		///   the class reference of the instance.</returns>
		[return: TAliasType(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		/// <summary>
		///  ClassName.
		/// </summary>
		///  <returns>
		///   System.String.</returns>
		[TMethod(4u)]
		public static string ClassName(BoldSystemFactory Self)
		{
			return TObjectHelper.ClassName((ClassReference)Self);
		}

		/// <summary>
		///  ClassNameIs.
		/// </summary>
		///  <param name="Name">
		///   string.</param>
		///  <returns>
		///   System.Boolean.</returns>
		[TMethod(4u)]
		public static bool ClassNameIs(BoldSystemFactory Self, [In]
		string Name)
		{
			return TObjectHelper.ClassNameIs((ClassReference)Self, Name);
		}

		/// <summary>
		///  ClassParent.
		/// </summary>
		///  <returns>
		///   the class reference of the parent class.</returns>
		[TMethod(4u)]
		[return: TAliasType(typeof(ClassReference))]
		public static ClassReference ClassParent(BoldSystemFactory Self)
		{
			return TObjectHelper.ClassParent((ClassReference)Self);
		}

		/// <summary>
		///  ClassInfo.
		/// </summary>
		///  <returns>
		///   System.Type.</returns>
		[TMethod(4u)]
		public static Type ClassInfo(BoldSystemFactory Self)
		{
			return TObjectHelper.ClassInfo((ClassReference)Self);
		}

		/// <summary>
		///  InheritsFrom.
		/// </summary>
		///  <param name="AClass">
		///   the class reference to test.</param>
		///  <returns>
		///   System.Boolean.</returns>
		[TMethod(4u)]
		public static bool InheritsFrom(BoldSystemFactory Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom((ClassReference)Self, AClass);
		}

		/// <summary>
		///  MethodAddress.
		/// </summary>
		///  <param name="AName">
		///   string.</param>
		///  <returns>
		///   System.Reflection.MemberInfo.</returns>
		[TMethod(4u)]
		public static MemberInfo MethodAddress(BoldSystemFactory Self, [In]
		string AName)
		{
			return TObjectHelper.MethodAddress((ClassReference)Self, AName);
		}

		/// <summary>
		///  MethodName.
		/// </summary>
		///  <param name="ACode">
		///   System.Reflection.MemberInfo.</param>
		///  <returns>
		///   System.String.</returns>
		[TMethod(4u)]
		public static string MethodName(BoldSystemFactory Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName((ClassReference)Self, ACode);
		}

		/// <summary>
		///  FieldAddress.
		/// </summary>
		///  <param name="AName">
		///   string.</param>
		///  <returns>
		///   System.Object.</returns>
		public object FieldAddress([In]
		string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		/// <summary>
		///  Dispatch.
		/// </summary>
		///  <param name="Message">
		///   System.Object.</param>
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
	}

	[TUnitName("Elrevia.Eco.Internal.BoldSystem")]
	public abstract class TBoldAbstractUndoHandler : TBoldSystemExtension
	{
		public abstract void HandleCacheMember(ICache Cache, Locator locator, int MemberIndex);

		public abstract void HandleCacheObject(ICache Cache, Locator locator, bool RegardAsExisting);

		/// <summary>
		///  ObjectsUpdated.
		/// </summary>
		public abstract void ObjectsUpdated(params Locator[] locators);

		public TBoldAbstractUndoHandler(TBoldSystem System)
			: base(System)
		{
		}
	}
}
