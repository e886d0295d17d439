namespace Elrevia.Eco.Persistence
{
  using System;
  using System.Collections;
  using System.ComponentModel;
  using Elrevia.Eco.DataRepresentation;
  using Elrevia.Eco.UmlRt;
  using Elrevia.Eco.Services;
  using Elrevia.Eco.Globalization;

  /// <summary>
  /// Abstract base class for all persistence handle classes that provide persistent storage of
  /// a Datablock.
  /// </summary>
  public abstract class AbstractDataBlockPersistenceMapper : PersistenceMapper, IPersistenceMapper
  {
    private bool isActivated = false;
    private ITypeSystemService typeSystemService;
    private Datablock cachedDatablock = null;

    private static readonly System.Random random = new System.Random();

    private bool fCacheData = true;


    /// <summary>
    /// When overridden in a derived class, this method is responsible for writing a <see cref="Datablock"/>
    /// to the persistence store.
    /// </summary>
    /// <param name="datablock">The <see cref="Datablock"/> to write.</param>
    protected abstract void WriteDatablock(Datablock datablock);

    /// <summary>
    /// When overridden by a derived class, this method should read all available data from the backing store.
    /// </summary>
    protected abstract Datablock ReadDatablock();

    private bool Active
    {
      get
      {
        return isActivated;
      }
      set
      {
        if (value == true && !isActivated)
        {
          Activating();
        }
        isActivated = value;
      }
    }

    /// <summary>
    /// <para>
    /// Releases a <see cref="PersistenceMapper"/> instance
    /// </para>
    /// </summary>
    /// <param name="persistenceMapper"><para>
    /// The <b>persistenceMapper</b> parameter provides a reference to the
    /// object instance of the currently acquired mapper. </para>
    /// </param>
    public override void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper)
    {
      if (persistenceMapper != this)
      {
        throw new System.Exception(ResManager.GetString(this, "sWrongPMapperReturned"));
      }
      Active = false;
    }

    /// <summary>
    /// <para>
    /// Gets an <see cref="PersistenceMapper"/>
    /// </para>
    /// </summary>
    /// <param name="typeSystemService"><para>
    /// The <b>typeSystemService</b> parameter provides an implementation of the type system service.
    /// </para>
    /// </param>
    /// <returns><para>An instance of PersistenceMapper</para></returns>
    //@example
    /// <remarks><para>
    /// The GetPersistenceMapper method has the task of preparing and returning a <see cref="PersistenceMapper"/>
    /// instance, when requested by the <see cref="PersistenceHandle"/>.
    /// </para>
    /// </remarks>
    public override IPersistenceMapper GetPersistenceMapper(ITypeSystemService typeSystemService)
    {
      EnsureNotActive();
      this.typeSystemService = typeSystemService;
      Active = true;
      return this;
    }
    //@exampleend

    /// <summary>
    /// Called when this <see cref="PersistenceMapper"/> instance is activated, that is,
    /// after a call to the <see cref="GetPersistenceMapper"/> method.
    /// </summary>
    protected virtual void Activating() { }


    void IPersistenceMapper.Fetch(ObjectIdList objectIds, out Datablock datablock, int[] memberIds)
    {
      foreach (ObjectId objectId in objectIds)
      {
        if (Cache.GetObjectContents(objectId) == null)
        {
          throw new System.ArgumentException(ResManager.GetString(this, "sObjectNotFoundInFile"), "objectIds");
        }
      }
      datablock = CreateDatablock(objectIds, memberIds);
    }

    void IPersistenceMapper.FetchIDListWithCondition(AbstractCondition condition, out ObjectIdList objectIds, int maxResults, int offset)
    {
      objectIds = new ObjectIdList();
      if (!(condition is AllInstancesCondition))
      {
        throw new System.ArgumentException("condition");
      }
      if (maxResults != -1 || offset > 0)
      {
        throw new System.NotSupportedException();
      }
      IClassifierCollection classifiers = TypeSystem.AllClasses;
      IClassifier requestedClass = classifiers[condition.ClassId];
      foreach (ObjectContents oc in Cache)
      {
        if (classifiers[oc.ObjectId.ClassId].EcoClassifier.IsA(requestedClass))
        {
          objectIds.Add(oc.ObjectId);
        }
      }
      if (CacheData == false)
      {
        ClearCache();
      }
    }

    void IPersistenceMapper.Update(Datablock datablock, UpdatePrecondition precondition, out IdTranslationList translationList, out int timeStamp, out SyncVersion SyncVersion, out UpdateResult result)
    {
      if(precondition != null)
      {
        throw new System.ArgumentException("precondition");
      }
      IdTranslationList localTranslationList;
      Update(datablock, out localTranslationList);
      translationList = localTranslationList;
      timeStamp = -1;
      SyncVersion = Elrevia.Eco.Persistence.SyncVersion.None;
      result = new OkResult();
    }

    /// <summary>
    /// Primary update method used to store data in the PersistenceMapper.
    /// </summary>
    /// <param name="datablock">The Datablock to store.
    /// The Datablock will hold a set of new values for objects already in the handle,
    /// and possibly some newly created objects.</param>
    /// <param name="translationList">
    /// When a new object with a non-storable Id is submitted to <see cref="Update"/>,
    /// the Id that was committed is returned together with an Id that should be used instead. This
    /// Id instead is storable and is used when storing the object.
    /// </param>
    //@example
    protected virtual void Update(Datablock datablock, out IdTranslationList translationList)
    {
      translationList = new IdTranslationList();
      CreateIdTranslationList(datablock, translationList);
      MergeDatablock(datablock);
      Cache.ApplyTranslationList(translationList);
      Cache.RemoveDeletedObjects();
      WriteDatablock(Cache);
    }
    //@exampleend

    void IPersistenceMapper.VersionForTime(DateTime clockTime, out int version)
    {
      throw new System.NotSupportedException();
    }

    void IPersistenceMapper.TimeForVersion(int version, out DateTime clockTime)
    {
      throw new System.NotSupportedException();
    }

    //ISync Members
    bool IPersistenceMapper.SupportsSync
    {
      get { return false; }
    }

    void IPersistenceMapper.GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, out DBChangeCollection changes, out SyncVersion lastVersion)
    {
      throw new System.NotSupportedException();
    }

    SyncVersion IPersistenceMapper.CurrentSyncVersion
    {
      get
      { throw new System.NotSupportedException(); }
    }

    private void EnsureNotActive()
    {
      if (Active == true)
      {
        throw new System.InvalidOperationException(ResManager.GetString(this, "sPersistenceHandleIsActive"));
      }
    }

    private void ClearCache()
    {
      cachedDatablock = null;
    }

    private Datablock Cache
    {
      get
      {
        if (cachedDatablock == null)
        {
          cachedDatablock = GetCache();
        }
        return cachedDatablock;
      }
    }

    /// <summary>
    /// Called when the <see cref="PersistenceHandle"/> has no cached
    /// <see cref="Datablock"/> and needs one to proceed.
    /// </summary>
    /// <remarks>
    /// The default implementation returns the <see cref="Datablock"/> read by <see cref="ReadDatablock"/>.
    /// 
    /// <para>
    /// If a derived class wants, it can override this method to provide specialized
    /// caching functionality.
    /// </para>
    /// </remarks>
    protected virtual Datablock GetCache()
    {
      return ReadDatablock();
    }

    private IEcoTypeSystem TypeSystem
    {
      get { return typeSystemService.TypeSystem; }
    }

    private void CreateIdTranslationList(Datablock datablock, IdTranslationList translationList)
    {
      ObjectIdList usedIds = new ObjectIdList();
      foreach (ObjectContents oc in datablock)
      {
        if (oc.ObjectId.IsStorable == false)
        {
          DefaultId newId;
          do
          {
            newId = new DefaultId(random.Next(), oc.ObjectId.ClassId);
          } while (datablock.GetObjectContents(newId) != null || Cache.GetObjectContents(newId) != null || usedIds.Contains(newId));
          translationList.AddTranslation(oc.ObjectId, newId);
          usedIds.Add(newId);
        }
      }
    }

    private Datablock CreateDatablock(ObjectIdList idList, int[] memberIds)
    {
      Datablock db = new Datablock();
      foreach (ObjectId objectId in idList)
      {
        ObjectContents origDb = Cache.GetObjectContents(objectId);
        ObjectContents thisDb = db.GetEnsuredObjectContents(objectId);
        if (origDb == null)
        {
          thisDb.ExistenceState = ExistenceState.Deleted;
          continue;
        }
        IClass t = (IClass)TypeSystem.AllClasses[objectId.ClassId];
        thisDb.ExistenceState = origDb.ExistenceState;
        if (memberIds.Length == 0)
        {
          int num = t.EcoClass.AllStructuralFeatures.Count;
          for (int i = 0; i < num; i++)
          {
            if (!t.EcoClass.AllStructuralFeatures[i].EcoStructuralFeature.IsDelayedFetch)
              {
                FetchMember(thisDb, origDb, i, t);
              }
          }
        }
        else
        {
          foreach (int memberId in memberIds)
          {
            FetchMember(thisDb, origDb, memberId, t);
          }
        }
      }
      return db;
    }

    private static void ReportErrorIfFalse(bool predicate)
    {
      if (!predicate)
      {
        throw new System.ArgumentException(ResManager.GetString(typeof(AbstractDataBlockPersistenceMapper), "sInconsistentUmlRtModel"));
      }
    }

    private ObjectIdList GetIndicationEndIdsFromAssociationClass(ObjectId associationClassIndicationEnd, IClass associationClass, int indicationEndFeatureId)
    {
      IClassifierCollection classCollection = TypeSystem.AllClasses;
      ObjectIdList objectIds = new ObjectIdList();
      ArrayList orderNos = new ArrayList();
      foreach (ObjectContents originalObject in Cache)
      {
        if (classCollection[originalObject.ObjectId.ClassId].EcoClassifier.IsA(associationClass))
        {
          SingleAssociationEnd indicationEnd = (SingleAssociationEnd)originalObject.GetMember(indicationEndFeatureId);
          if (indicationEnd != null && indicationEnd.Id != null && indicationEnd.Id.Equals(associationClassIndicationEnd))
          {
            // The cache is walked in hash order, so each id goes in after those with a lower or equal
            // order number, as the SQL side sorts link rows by their order column.
            int index = 0;
            while (index < orderNos.Count && (int)orderNos[index] <= indicationEnd.OrderNo)
              index++;
            orderNos.Insert(index, indicationEnd.OrderNo);
            objectIds.Insert(index, originalObject.ObjectId);
          }
        }
      }
      return objectIds;
    }




    private void FetchMember(ObjectContents thisDb, ObjectContents origDb, int memberId, IClass fetchedClass)
    {
      if (origDb.IsMemberAssigned(memberId))
      {
        thisDb.SetMember(memberId, origDb.GetMember(memberId));
        return;
      }
      IStructuralFeature SF = fetchedClass.EcoClass.AllStructuralFeatures[memberId];
      if (!SF.EcoStructuralFeature.Persistent)
      {
        return;
      }
      if (SF.EcoStructuralFeature.IsStoredInObject)
      {
        return;
      }
      IAssociationEnd ae = SF as IAssociationEnd;
      ReportErrorIfFalse(ae != null);
      if (ae.EcoAssociationEnd.AssociationClassEndPointingHere == null)
      {
        ReportErrorIfFalse(!SF.Multiplicity.IsSingle);
        MultiAssociationEnd mae = new MultiAssociationEnd(
          GetIndicationEndIdsFromAssociationClass(
          origDb.ObjectId,
          ae.EcoAssociationEnd.Class_,
          ((IEcoStructuralFeature)ae.OppositeEnd.EcoAssociationEnd).IndexInAllStructuralFeatures));
        thisDb.SetMember(memberId, mae);
        return;
      }
      if (SF.Multiplicity.IsSingle)
      {
        ObjectIdList associationClassIndicationEndIds = GetIndicationEndIdsFromAssociationClass(
          origDb.ObjectId,
          ae.EcoAssociationEnd.AssociationClass,
          ((IEcoStructuralFeature)ae.EcoAssociationEnd.AssociationClassEndPointingHere.EcoAssociationEnd).IndexInAllStructuralFeatures);
        if (associationClassIndicationEndIds.Count == 0)
        {
          thisDb.SetMember(memberId, new IndirectSingleAssociationEnd(null, null));
          return;
        }
        if (associationClassIndicationEndIds.Count == 1)
        {
          ObjectId associationClassOtherEndId = associationClassIndicationEndIds[0];
          ObjectId otherObjectId = (((SingleAssociationEnd)Cache.GetObjectContents(associationClassOtherEndId).GetMember(
            ((IEcoStructuralFeature)ae.EcoAssociationEnd.AssociationClassEndPointingAway.EcoAssociationEnd).IndexInAllStructuralFeatures)).Id
            );
          thisDb.SetMember(memberId, new IndirectSingleAssociationEnd(associationClassOtherEndId, otherObjectId));
          return;
        }
        throw new System.Exception(ResManager.GetString(this, "sFileIsInconsistent"));
      }
      ObjectIdList aclassIndicationEndIds = GetIndicationEndIdsFromAssociationClass(
        origDb.ObjectId,
        ae.EcoAssociationEnd.AssociationClass,
        ((IEcoStructuralFeature)ae.EcoAssociationEnd.AssociationClassEndPointingHere.EcoAssociationEnd).IndexInAllStructuralFeatures);
      ObjectIdList associationClassEndIds = new ObjectIdList();
      ObjectIdList otherEndIds = new ObjectIdList();

      foreach (ObjectId associationClassIndicationEndId in (IEnumerable)aclassIndicationEndIds)
      {
        ObjectId otherEndId = (((SingleAssociationEnd)Cache.GetObjectContents(associationClassIndicationEndId).GetMember(
          ((IEcoStructuralFeature)ae.EcoAssociationEnd.AssociationClassEndPointingAway.EcoAssociationEnd).IndexInAllStructuralFeatures)).Id
          );
        associationClassEndIds.Add(associationClassIndicationEndId);
        otherEndIds.Add(otherEndId);
      }
      thisDb.SetMember(memberId, new IndirectMultiAssociationEnd(associationClassEndIds, otherEndIds));
    }

    private void MergeDatablock(Datablock datablock)
    {
      foreach (ObjectContents updatedDb in datablock)
      {
        ObjectContents cachedDb = Cache.GetEnsuredObjectContents(updatedDb.ObjectId);
        cachedDb.ExistenceState = updatedDb.ExistenceState;
        for (int i = 0; i < updatedDb.MemberCount; i++)
        {
          if (updatedDb.IsMemberAssigned(i))
          {
            cachedDb.SetMember(i, updatedDb.GetMember(i));
          }
        }
      }
    }

    /// <summary>
    /// <para>
    /// If <b>true</b>, all persistent data is put in memory the first time it is accessed
    /// and then kept in memory.
    /// </para>
    /// <para>
    /// If set to <b>false</b>, the cached data is dropped after a list of objects has been fetched,
    /// so that it is read again on the next access.
    /// </para>
    /// </summary>
    //@example
    [LocalizableCategory("sCategoryPersistence")]
    [LocalizableDescription("sPropertyCacheData")]
    [DefaultValue(true)]
    public bool CacheData
    {
      get { return fCacheData; }
      set { fCacheData = value; }
    }
    //@exampleend
 
  }
}
