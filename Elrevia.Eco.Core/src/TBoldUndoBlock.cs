/*
 * Records an undo block's captured pre-change values, held in a free-standing value space that is
 * created lazily. AddMissingMemberValue and EnsureObjectContentsFromCache copy object states and
 * member values from the cache the first time they are seen, and mark the block as changed. Merge
 * folds another block's captures into this one. ValueExists and HasValuesIn query what has been
 * captured. DestroyUnpersistedObjects and GetChangedObjects act through the cache and the owning
 * list's handler on every recorded locator.
 */
using System;
using System.ComponentModel;
using Elrevia.Eco.Cache;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Services;
using Elrevia.Eco.ObjectRepresentation;

namespace Elrevia.Eco.Internal
{
  public sealed class TBoldUndoBlock : IUndoBlock
  {
      // Interface members over the get_/set_ methods of this class.
      string IUndoBlock.Name { get => get_Name(); }
    /// <summary>
    /// Can be null until first read through GetOwnValueSpace or until it is passed to the
    /// constructor; HasContentsFor, DestroyUnpersistedObjects and GetChangedObjects read the field
    /// directly, so they never create a space.
    /// </summary>
    private TBoldFreeStandingValueSpace ownValueSpace;
    /// <summary>
    /// Only the constructor sets it to false; captures and replacing the space set it to true.
    /// </summary>
    private bool containsChanges;
    private TBoldUndoBlockList owningList;
    internal string blockLabel;

    [Browsable(false)]
    public TBoldFreeStandingValueSpace ValueSpace
    {
      get
      {
        return GetOwnValueSpace();
      }
    }
    public bool ContainsChanges
    {
      get
      {
        return containsChanges;
      }
    }

    public string get_Name()
    {
      return blockLabel;
    }

    /// <summary>
    /// Creates the space on read; this alone does not set containsChanges.
    /// </summary>
    private TBoldFreeStandingValueSpace GetOwnValueSpace()
    {
      if (ownValueSpace == null)
      {
        ownValueSpace = new TBoldFreeStandingValueSpace();
      }
      return ownValueSpace;
    }
    /// <summary>
    /// Assigning the same space (by object.Equals) does nothing, so the block is not marked
    /// changed; assigning null marks it changed, and the next read then creates an empty space.
    /// </summary>
    private void SetOwnValueSpace(TBoldFreeStandingValueSpace value)
    {
      if (!object.Equals(ownValueSpace, value))
      {
        ownValueSpace = value;
        containsChanges = true;
      }
    }
    #region utility functions for the undohandling
    // It is vital that this function is called before the object is modified!!!!
    internal bool AddMissingMemberValue(ICache Cache, Locator Locator, int MemberIndex)
    {
      // True only when this call captured a new value. It is false for features not stored in the
      // object and for members already captured, so the first value recorded is kept.
      bool result = false;
      TBoldFreeStandingObjectContents FSObjectContents;
      TBoldFreeStandingValue FSValue;
      Object MemberValue;
      IStructuralFeature UmlStructuralFeature = Cache.GetUmlClass(Locator).EcoClass.AllStructuralFeatures[MemberIndex];
      if (UmlStructuralFeature.EcoStructuralFeature.IsStoredInObject)
      {
        result = !ValueExists(Locator, MemberIndex);
        if (result)
        {
          containsChanges = true;
          FSObjectContents = FSValueSpace.GetFSObjectContentsByObjectId(Locator);
          // On the first capture for an object, the object's states are taken from the cache
          // without any member values, because ApplyValues is false.
          if (FSObjectContents == null)
          {
            FSValueSpace.EnsureObjectContents(Locator);
            FSObjectContents = FSValueSpace.GetFSObjectContentsByObjectId(Locator);
            FSObjectContents.ApplyCacheObjectContents(Cache, Locator, false, false);
          }
          // Association-end values are cast to Locator and wrapped with the cache's order number
          // before they are stored.
          if (((IFeature)UmlStructuralFeature).FeatureType == FeatureType.AssociationEnd)
          {
            Locator aLocator = (Locator)(Cache.GetCurrentValue(Locator, MemberIndex));
            MemberValue = new DirectSingleLink(aLocator, Cache.GetCurrentOrderNo(Locator, MemberIndex));
          }
          else
            MemberValue = Cache.GetCurrentValue(Locator, MemberIndex);
          FSValue = FSObjectContents.EnsureMemberByType(MemberIndex);
          FSValue.set_BoxedContent(MemberValue);
          // The member's persistence state is always recorded here, with no option to skip it.
          FSValue.BoldPersistenceState = Cache.GetMemberPersistenceState(Locator, MemberIndex);
        }
      }
      return result;
    }
    /// <summary>
    /// Captures object states only when the object has no record yet; when NonexistentMember is
    /// set, the states are overwritten as Invalid and NotCreated.
    /// </summary>
    internal void EnsureObjectContentsFromCache(ICache Cache, Locator Locator, bool NonexistentMember)
    {
      TBoldFreeStandingObjectContents FSObjectContents = FSValueSpace.GetFSObjectContentsByObjectId(Locator);
      if (FSObjectContents == null)
      {
        containsChanges = true;
        FSValueSpace.EnsureObjectContents(Locator);
        FSObjectContents = FSValueSpace.GetFSObjectContentsByObjectId(Locator);
        FSObjectContents.ApplyCacheObjectContents(Cache, Locator, false, false);
        if (NonexistentMember)
        {
          FSObjectContents.BoldPersistenceState = PersistenceState.Invalid;
          FSObjectContents.BoldExistenceState = ExistenceState.NotCreated;
        }
      }
    }
    /// <summary>
    /// True as soon as any member captured here is also captured in UndoBlock under the same
    /// locator and index. If this block holds (L, 2) and the other also holds (L, 2), the result is
    /// true; if the other holds only (L, 3), the result is false.
    /// </summary>
    internal bool HasValuesIn(TBoldUndoBlock UndoBlock)
    {
      bool result = false;
      TBoldFreeStandingObjectContents FSObjectContents;
      TBoldFreeStandingValue FSValue;
      Locator[] LocatorList = FSValueSpace.AllLocators();
      for (int I = 0; I <= (LocatorList != null ? LocatorList.Length : 0) - 1; I++)
      {
        FSObjectContents = FSValueSpace.GetFSObjectContentsByObjectId(LocatorList[I]);
        for (int J = 0; J <= FSObjectContents.MemberCount - 1; J++)
        {
          if (FSObjectContents[J] != null && UndoBlock.ValueExists(LocatorList[I], J, out FSValue))
            result = true;
          if (result)
            break;
        }
        if (result)
          break;
      }
      return result;
    }
    internal bool HasContentsFor(Locator objectId)
    {
      // This uses the field directly, so a block without a space has no contents.
      return ownValueSpace != null && ownValueSpace.get_HasContentsForId(objectId);
    }
    /// <summary>
    /// Stops at the first locator that has contents; a null or empty array returns false.
    /// </summary>
    internal bool HasContentsForAny(params Locator[] Locators)
    {
      bool result;
      if (Locators != null)
      {
        foreach (Locator aLocator in Locators)
        {
          if (HasContentsFor(aLocator))
            return true;
        }
      }
      result = false;
      return result;
    }
    /// <summary>
    /// Without a space this returns at once. Otherwise, each recorded object that the cache reports
    /// as Deleted and whose persistence state is not Modified is destroyed in the cache.
    /// </summary>
    internal void DestroyUnpersistedObjects(ICache Cache)
    {
      Locator aLocator;
      if (ownValueSpace == null)
        return;
      Locator[] Locators = ownValueSpace.AllLocators();
      foreach (Locator tempLocLoopVar_aLocator in Locators)
      {
        aLocator = tempLocLoopVar_aLocator;
        if (Cache.GetExistenceState(aLocator) == ExistenceState.Deleted
          && Cache.GetPersistenceState(aLocator) != PersistenceState.Modified)
          Cache.DestroyObject(aLocator);
      }
    }

    #endregion
    #region Merge functionality
    /// <summary>
    /// The space is assigned directly rather than through SetOwnValueSpace, so passing one leaves
    /// containsChanges false; a null space is created later on first read.
    /// </summary>
    [Elrevia.Delphi.TIdentifierAttribute("CreateNamedBlock")]
    public TBoldUndoBlock(string BlockName, TBoldUndoBlockList owningList, [System.Runtime.InteropServices.DefaultParameterValue(null)] TBoldFreeStandingValueSpace FSVAlueSpace, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.DefaultParameterValue(default(UndoBlockKind))] UndoBlockKind kind)
      : base()
    {
      containsChanges = false;
      blockLabel = BlockName;
      ownValueSpace = FSVAlueSpace;
      this.owningList = owningList;
    }

    public TBoldUndoBlock()
      : base()
    {
    }

    // add undo information from Block to this block; values already present are replaced only when Overwrite is set
    public void Merge(TBoldUndoBlock Block, bool Overwrite)
    {
      // Reading Block.FSValueSpace creates an empty space in Block if it had none.
      Locator[] LocatorList = Block.FSValueSpace.AllLocators();
      for (int I = 0; I <= (LocatorList != null ? LocatorList.Length : 0) - 1; I++)
      {
        Locator aLocator = LocatorList[I];
        TBoldFreeStandingObjectContents FSObjectContents = Block.FSValueSpace.GetFSObjectContentsByObjectId(aLocator);
        TBoldFreeStandingObjectContents MyFSObjectContents;
        // copy object existence state
        if (!FSValueSpace.get_HasContentsForId(aLocator))
        {
          // On the first sighting of a locator, object states are copied whatever the value of
          // Overwrite.
          FSValueSpace.EnsureObjectContents(aLocator);
          MyFSObjectContents = FSValueSpace.GetFSObjectContentsByObjectId(aLocator);
          MyFSObjectContents.BoldExistenceState = FSObjectContents.BoldExistenceState;
          MyFSObjectContents.BoldPersistenceState = FSObjectContents.BoldPersistenceState;
        }
        else
        {
          MyFSObjectContents = FSValueSpace.GetFSObjectContentsByObjectId(aLocator);
          if (Overwrite)
          {
            MyFSObjectContents.BoldExistenceState = FSObjectContents.BoldExistenceState;
            MyFSObjectContents.BoldPersistenceState = FSObjectContents.BoldPersistenceState;
          }
        }
        // copy value items into this block
        for (int J = 0; J <= FSObjectContents.MemberCount - 1; J++)
        {
          if (FSObjectContents[J] != null)
          {
            // With Overwrite false, if this block holds (L, 1) = a and Block holds (L, 1) = b and
            // (L, 2) = c, the result keeps a and adds c; with Overwrite true, the result is b and
            // c.
            if (MyFSObjectContents.MemberCount > J && MyFSObjectContents[J] != null)
            {
              // exist already - overwrite
              if (Overwrite)
                MyFSObjectContents[J].AssignContent(FSObjectContents[J]);
            }
            else
              // create free standing value and add to this block
              MyFSObjectContents.EnsureMemberByType(J).AssignContent(FSObjectContents[J]);
          }
        }
      }
    }
    #endregion

    /// <summary>
    /// Reading FSValueSpace creates an empty space if none exists; an index at or beyond the member
    /// count is false.
    /// </summary>
    public bool ValueExists(Locator ObjectID, int MemberIndex)
    {
      TBoldFreeStandingObjectContents objectContents = FSValueSpace.GetFSObjectContentsByObjectId(ObjectID);
      return (objectContents != null) && (MemberIndex < objectContents.MemberCount)
        && (objectContents[MemberIndex] != null);
    }
    public bool ValueExists(Locator ObjectID, int MemberIndex, out TBoldFreeStandingValue Value)
    {
      // Value stays null whenever the result is false.
      Value = null;
      TBoldFreeStandingObjectContents objectContents = FSValueSpace.GetFSObjectContentsByObjectId(ObjectID);
      if ((objectContents != null) && (MemberIndex < objectContents.MemberCount))
        Value = objectContents[MemberIndex];
      return Value != null;
    }
    [Browsable(false)]
    public string BlockName
    {
      get
      {
        return get_Name();
      }
    }
    [Browsable(false)]
    public TBoldFreeStandingValueSpace FSValueSpace
    {
      get
      {
        return GetOwnValueSpace();
      }
      set
      {
        SetOwnValueSpace(value);
      }
    }
    public IObjectList GetChangedObjects()
    {
      // Builds the list through the owning list's handler, so owningList must be set; without a
      // space the list is returned empty, and otherwise it holds one object per recorded locator.
      IObjectList result = owningList.handler.VariableFactory.CreateUntypedObjectList(false);
      Locator aLocator;
      if (this.ownValueSpace != null)
      {
        foreach (Locator aLocator_loopVar in this.ownValueSpace.AllLocators())
        {
          aLocator = aLocator_loopVar;
          result.Add(owningList.handler.ObjectRepresentationProvider.IObjectForLocator(aLocator));
        }
      }
      return result;
    }
  }
}
