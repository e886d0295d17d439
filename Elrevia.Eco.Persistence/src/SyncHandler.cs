namespace Elrevia.Eco.Persistence
{
  using System;
  using System.Collections;
  using System.Data;
  using System.Data.SqlClient;
  using Elrevia.Eco.DataRepresentation;
  using Elrevia.Eco.Handles;
  using Elrevia.Eco.Internal;
  using Elrevia.Eco.Internal.DefaultImpl;
  using Elrevia.Eco.Services;
  using Elrevia.Eco.UmlRt;
  using Elrevia.Eco.Persistence.Connection;
  using Elrevia.Data.Common;
  using Elrevia.Eco.Globalization;

  //@example
  /// <summary>
  /// <para>This class implements the <see cref="ISyncSink"/> interface.</para>
  /// <para>
  /// For an example on how and when to use the <b>ISyncSink</b> interface, see the
  /// <see cref="PersistenceHandle"/> class.
  /// </para>
  /// </summary>
  public class SyncHandler : ISyncSink
  {
    private Queue incomingBlocks = null;
    private ArrayList blocks = null;
    private bool fActive = false;
    private int fHistoryLength = 10000;
    private Guid id;
    private int firstBlockVersion;
    private int version;

    /// <summary>
    /// <para>
    /// The current mode of the SyncHandler (active or inactive).
    /// </para>
    /// </summary>
    //@example
    /// <remarks>
    /// <para>
    /// When the SyncHandler is inactive, no memory is being used to store information
    /// about recent commits to the Persistence Handle. The <see cref="FetchFullSyncUpdate"/>
    /// and <see cref="GetChangesSince"/> methods can only be used when the SyncHandler
    /// is active.
    /// </para>
    /// <para>
    /// Set the HistoryLength property to control how much memory to use to store
    /// information about commits.
    /// </para>
    /// </remarks>
    /// <seealso cref="HistoryLength"/>
    public bool Active
    {
      get { return fActive; }
      set
      {
        fActive = value;
        if (value)
        {
          incomingBlocks = new Queue();
          blocks = new ArrayList();
          id = Guid.NewGuid();
          firstBlockVersion = 1;
          version = 0;
        }
        else
        {
          incomingBlocks = null;
          blocks = null;
        }
      }
    }

    /// <summary>
    /// Specifies the number of blocks to keep in memory.
    /// </summary>
    /// <remarks>
    /// When changes are requested since a version that is no longer kept in memory,
    /// all objects are reported as changed.
    /// </remarks>
    public int HistoryLength
    {
      get { return fHistoryLength; }
      set { fHistoryLength = value; }
    }

    private void Assimilate()
    {
      lock (incomingBlocks.SyncRoot)
      {
        while (incomingBlocks.Count > 0)
        {
          blocks.Add(incomingBlocks.Dequeue());
          version++;
        }
      }
    }


    #region ISyncSink Members

    object ISyncSink.SyncRoot
    {
      get { return incomingBlocks.SyncRoot; }
    }


    SyncVersion ISyncSink.submit(CommitBlock block)
    {
      if (Active)
      {
        incomingBlocks.Enqueue(block);
        return new SyncVersion(version + incomingBlocks.Count, id);
      }
      else
      {
        return SyncVersion.None;
      }
    }
    #endregion

    private void HandleFriends(DBChangeCollection changes, ObjectContents oc, IEcoTypeSystem typeSystem)
    {
      IClass classifier = typeSystem.AllClasses[oc.ObjectId.ClassId] as IClass;
      for (int i = 0; i < oc.MemberCount; i++)
      {
        IStructuralFeature sf = classifier.EcoClass.AllStructuralFeatures[i];
        if (sf.FeatureType == FeatureType.AssociationEnd && sf.EcoStructuralFeature.IsStoredInObject)
        {
          SingleAssociationEnd m = oc.GetMember(i) as SingleAssociationEnd;
          if(m != null)
          {
            ObjectId newValue = m.Id;
            if (newValue != null)
            {
              int i2 = ((IEcoStructuralFeature)((IAssociationEnd)sf).OppositeEnd.EcoAssociationEnd).IndexInAllStructuralFeatures;
              DBChange change = changes[newValue];
              change.MemberChanged(i2);
            }
          }
        }
      }
    }

    internal SyncVersion FetchFullSyncUpdate()
    {
      if (Active == false)
      {
        throw new InvalidOperationException(ResManager.GetString(typeof(PersistenceMapperDb), "sSyncNotActive"));
      }
      // Under the same lock as GetChangesSince, which reads and prunes the blocks.
      lock (this)
      {
        Assimilate();
        return new SyncVersion(version, id);
      }
    }

    internal DBChangeCollection GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, out SyncVersion lastVersion, IEcoTypeSystem typeSystem)
    {
      if (Active == false)
      {
        throw new InvalidOperationException(ResManager.GetString(typeof(PersistenceMapperDb), "sSyncNotActive"));
      }
      ArrayList cbs = new ArrayList();
      DBChangeCollection result = new DBChangeCollection();
      if (syncVersion.Guid != this.id)
      {
        result.All = true;
      }
      ArrayList excludedVersions = new ArrayList();
      foreach (SyncVersion sv in excludeList)
      {
        if (sv.Guid != this.id)
        {
          result.All = true;
        }
        excludedVersions.Add(sv.Version);
      }

      lock (this)
      {
        Assimilate();
        lastVersion = new SyncVersion(this.version, this.id);
        if (syncVersion.Version + 1 < firstBlockVersion)
        {
          result.All = true;
        }
        if (!result.All && syncVersion.Version < this.version)
        {
          for (int i = syncVersion.Version + 1; i <= this.version; i++)
          {
            if (excludeList == null || !excludedVersions.Contains(i))
            {
              cbs.Add(blocks[i - firstBlockVersion]);
            }
          }
          if (blocks.Count > fHistoryLength + 100)
          {
            blocks.RemoveRange(0, 100);
            firstBlockVersion += 100;
          }
        }
      }

      foreach (CommitBlock cb in cbs)
      {
        foreach (ObjectContents oc in cb.Changes)
        {
          DBChange change = result[oc.ObjectId];
          if (oc.ExistenceState == ExistenceState.New)
          {
            change.ObjectCreated();
          }
          else if (oc.ExistenceState == ExistenceState.Deleted)
          {
            change.ObjectDeleted();
          }
          else
          {
            change.EmbeddedMembersChanged = true;
          }
          HandleFriends(result, oc, typeSystem);
        }
        foreach (ObjectContents oc in cb.OldValues)
        {
          HandleFriends(result, oc, typeSystem);
        }
      }

      return result;
    }
    //@exampleend
  }
}
