/*
 * Records cache changes into named undo blocks and replays them in either direction.
 * UndoCacheWrapper sits in front of a cache, and before forwarding existence or member writes it
 * calls HandleCacheObject or HandleCacheMember on the handler. In normal state these snapshot the
 * pre-write value into the current undo block and detach every redo block. UndoBlock and RedoBlock
 * switch UndoState so replay writes are not recorded, then ApplyBlock restores a block's snapshot
 * into the cache. While doing so it captures the overwritten state into a new block of the same
 * name on the opposite list. Nested transactions share one block through a depth counter, and a
 * CanDestroy handler vetoes destruction of objects any block references.
 */
namespace Elrevia.Eco.Internal
{
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Delphi.System;
using Elrevia.Eco.Cache;
using ExistenceState = Elrevia.Eco.Cache.ExistenceState;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Exceptions;
using Elrevia.Eco.Framework;
using Elrevia.Eco.Services;
using Elrevia.Eco.UmlRt;

// BoldUndo implements the undo list
//
// The undolist consists of two staggered lists, one used for undo operations
// the other for redo operations
//
// undostate defines operation mode normal | undoing | redoing

[TUnitName("Elrevia.Eco.Internal.BoldUndoHandler")]
public sealed class TBoldUndoHandler : TBoldAbstractUndoHandler, IUndoService
{
    // Interface members over the get_/set_ methods of this class.
    IUndoBlockList IUndoService.UndoList { get => get_UndoList(); }
    IUndoBlockList IUndoService.RedoList { get => get_RedoList(); }
  /// <summary>
  /// Cache that ApplyValueSpaces reads from and writes to when replaying blocks; its CanDestroy
  /// event is subscribed in the constructor.
  /// </summary>
  internal ICache cache;
  /// <summary>
  /// Nesting count of StartTransaction calls not yet committed or rolled back; a block is opened
  /// only on the 0 to 1 step and closed only from depth 1.
  /// </summary>
  private int     transactionDepth;
  /// <summary>
  /// Set when a rollback leaves depth above zero; the outermost CommitTransaction then throws, and
  /// only a rollback that reaches depth 0 clears it.
  /// </summary>
  private bool    subtransactionRolledBack = false;
  private TBoldUndoBlockList undoBlockList;
  private TBoldUndoBlockList redoBlockList;
  /// <summary>
  /// Only busNormal lets HandleCacheMember and HandleCacheObject record; UndoBlock and RedoBlock
  /// set the other two states for the duration of a replay.
  /// </summary>
  private TBoldUndoState currentUndoState;
  /// <summary>
  /// Name chosen by the outermost StartTransaction, made unique against both lists starting from
  /// "TransactionArea".
  /// </summary>
  private string  transactionBlockName;

  private IEcoTypeSystem ecoTypeSystem;
  private IVariableFactoryService variableFactoryService=null;
  private IObjectRepresentationProvider objectRepresentationProvider=null;
  /// <summary>
  /// Returns the same list object as UndoBlocks, typed as the interface.
  /// </summary>
  public IUndoBlockList get_UndoList()
  {
    IUndoBlockList result;

    IUndoBlockList tempVar2 = undoBlockList;
    result = tempVar2;
    return result;
  }

  public IUndoBlockList get_RedoList()
  {
    IUndoBlockList result;
    IUndoBlockList tempVar4 = redoBlockList;
    result = tempVar4;
    return result;
  }

  public bool CanUndoBlock(string BlockName)
  {

    // The name is resolved to an index on the undo list, and the result says whether that block
    // can be moved to the top, the same test ApplyBlock enforces before undoing.
    return UndoBlocks.CanMoveToTop(UndoBlocks.IndexOfExisting(BlockName));
  }

  public bool CanRedoBlock(string BlockName)
  {
    return RedoBlocks.CanMoveToTop(RedoBlocks.IndexOfExisting(BlockName));
  }

  /// <summary>
  /// Replays a recorded snapshot onto the cache while capturing the overwritten state into
  /// redoValueSpace. It does this in three passes over the same locators: attributes with object
  /// states, then links, then deletions.
  /// </summary>
  private void ApplyValueSpaces(TBoldFreeStandingValueSpace undoValueSpace, TBoldFreeStandingValueSpace redoValueSpace)
  {
    UndoContext context = new UndoContext();

    context.RedoValueSpace = redoValueSpace;
    context.UnDoValueSpace = undoValueSpace;
    // Only objects that have a snapshot in the undo value space are visited; untouched objects in
    // the cache are left alone.
    context.ObjectIds =  context.UnDoValueSpace.AllLocators();
    // This must run before any cache write below, because it copies the cache's current values
    // into the redo space; afterwards the cache already holds the undo values.
    ApplyUndoContents( this, ref context);

    Elrevia.Eco.Cache.Locator locator;
    int index;
    TBoldFreeStandingObjectContents contents;
    ObjectAction action;

    Elrevia.Eco.Cache.Locator[] objectIds = context.ObjectIds;
    for (index = 0; index <= (objectIds != null ? objectIds.Length : 0) - 1; index++)
    {
      locator = context.ObjectIds[index];
      context.RedoValueSpace.EnsureObjectContents(locator);
      contents = context.UnDoValueSpace.GetFSObjectContentsByObjectId(locator);
      // With a non-null locator, any snapshot whose existence state is not Existing yields
      // oaDelete, and such objects get no attribute restore here.
      action = DetermineObjectAction(contents, locator);
      if (action != ObjectAction.oaDelete)
      {
        RestoreAttributeValues( this, locator, context.UnDoValueSpace.GetFSObjectContentsByObjectId(locator));
      }
    }

    // Links are restored only after every object's attributes and existence state are back, so a
    // link may point at an object restored earlier in the first pass.
    for (index = 0; index <= (objectIds != null ? objectIds.Length : 0) - 1; index++)
    {
      locator = context.ObjectIds[index];
      context.RedoValueSpace.EnsureObjectContents(locator);
      if (  locator != null )
      {
        RestoreAssociationState( this, locator, context.UnDoValueSpace.GetFSObjectContentsByObjectId(locator));
      }
    }
    for (index = 0; index <= (objectIds != null ? objectIds.Length : 0) - 1; index++)
    {
      locator = context.ObjectIds[index];
      contents = context.UnDoValueSpace.GetFSObjectContentsByObjectId(locator);
      // An object is removed only when the cache still has it as Existing but the snapshot says it
      // was not. For example, an object created inside the block has a NotCreated snapshot and is
      // therefore marked Deleted on undo.
      if (  locator != null  &&  cache.GetExistenceState(locator) == ExistenceState.Existing  &&  DetermineObjectAction(contents, locator) == ObjectAction.oaDelete )
      {
        cache.SetExistenceState(locator, ExistenceState.Deleted);
        cache.SetPersistenceState(locator, contents.BoldPersistenceState);
        // Objects whose recorded persistence state is Modified stay in the cache marked Deleted;
        // any other state leads to DestroyObject, which OnCanDestroy may still veto.
        if (contents.BoldPersistenceState != PersistenceState.Modified)
        {
          cache.DestroyObject(locator);
        }
      }
    }
  }


  /// <summary>
  /// Moves the named block from sourceList to targetList after replaying it. It throws
  /// ArgumentException if the name is not on sourceList, and InvalidOperationException if
  /// CanMoveToTop refuses the block's index.
  /// </summary>
  private void ApplyBlock(string blockName, TBoldUndoBlockList sourceList, TBoldUndoBlockList targetList)
  {
    TBoldFreeStandingValueSpace newValueSpace;

    TBoldUndoBlock block = sourceList.get_BlocksByName(blockName);
    if ( block == null )
    {
      string invalidNameFormat = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.UndoConst), "Elrevia.Eco.Internal.UndoConst:sInvalidBlockName");
      object[] invalidNameArgs = new object[1];
      invalidNameArgs[0] = blockName;
      throw new System.ArgumentException(Elrevia.Eco.Internal.Units.BoldUtils.Format(invalidNameFormat, invalidNameArgs));
    }

    if (!sourceList.CanMoveToTop(sourceList.IndexOf(blockName)))
    {
      string cannotMoveFormat = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.UndoConst), "Elrevia.Eco.Internal.UndoConst:sCannotMoveToTop");
      object[] cannotMoveArgs = new object[1];
      cannotMoveArgs[0] = blockName;
      throw new System.InvalidOperationException(Elrevia.Eco.Internal.Units.BoldUtils.Format(cannotMoveFormat, cannotMoveArgs));
    }
    else
    {
      // Collects the cache's state before the replay overwrites it; stored under the same name on
      // targetList, it lets a later call in the other direction restore exactly what this replay
      // replaced.
      newValueSpace = new TBoldFreeStandingValueSpace();
      ApplyValueSpaces(block.FSValueSpace, newValueSpace);
      // The name leaves the source list before it is added to the target, so a name sits on only
      // one list at a time, matching the check in StartUndoBlock.
      sourceList.RemoveNamedBlock(blockName);
      targetList.AddBlock(blockName, (TBoldFreeStandingValueSpace)null).FSValueSpace = newValueSpace;
      newValueSpace = null;
    }
  }
  /// <summary>
  /// Only ever sets Result to false, never back to true, so a veto from another subscriber stands;
  /// an object referenced by any undo or redo block cannot be destroyed.
  /// </summary>
  private void OnCanDestroy(Elrevia.Eco.Cache.Locator locator, Elrevia.Eco.Cache.CanDestroyResult canDestroyResult)
  {
    if (undoBlockList.AnyBlockReferences(locator) ||  redoBlockList.AnyBlockReferences(locator))
    {
        canDestroyResult.Result = false;
    }
  }

  /// <summary>
  /// Subscribes to the cache's CanDestroy event, then calls Reset so both lists exist and the state
  /// is busNormal before any recording.
  /// </summary>
  public TBoldUndoHandler(TBoldSystem System, ICache cache) : base(System)
  {
    this.cache = cache;
      // eventhandler
      this.cache.CanDestroy +=  new Elrevia.Eco.Cache.CanDestroyDelegate(this.OnCanDestroy);
    Reset();
  }


  /// <summary>
  /// Replaces both lists with new empty ones and returns to busNormal; transactionDepth,
  /// subtransactionRolledBack and the type-system properties are left unchanged.
  /// </summary>
  public void Reset()
  {
     undoBlockList = new TBoldUndoBlockList(this);
     redoBlockList = new TBoldUndoBlockList(this);
    currentUndoState = TBoldUndoState.busNormal;
  }

  /// <summary>
  /// Appends " 1", " 2" and so on until the name is free on both lists. For example, with "Edit"
  /// and "Edit 1" taken, "Edit" gives "Edit 1", then "Edit 2", which is returned.
  /// </summary>
  public string GetUniqueBlockName(string SuggestedName)
  {
    string result;
    int i;
    result = SuggestedName;
    for (i = 1;  UndoBlocks.IndexOf(result) != -1  ||  RedoBlocks.IndexOf(result) != -1; i++)
    {
      result = string.Format("{0} {1}", new object[] {SuggestedName, i});
    }

    return result;
  }

  /// <summary>
  /// Names must be unique across both lists, because ApplyBlock moves blocks between them by name.
  /// A taken name throws InvalidOperationException with a message formatted from this type's name,
  /// the method name and the block name.
  /// </summary>
  public void StartUndoBlock(string blockName)
  {
    if ( UndoBlocks.get_BlocksByName(blockName) != null  ||  RedoBlocks.get_BlocksByName(blockName) != null )
    {
      string s = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.UndoConst), "Elrevia.Eco.Internal.UndoConst:sNameInUse");
      object[] i = new object[3];
      i[0] = GetType().Name;
      i[1] = "StartUndoBlock";
      i[2] = blockName;
      throw new System.InvalidOperationException(Elrevia.Eco.Internal.Units.BoldUtils.Format(s, i));
    }

    UndoBlocks.AddBlock(blockName, (TBoldFreeStandingValueSpace)null);
  }


  public void StartUndoBlock()
  {
    // The base name comes from sUnnamedBlockName and is made unique, so repeated calls never
    // collide.
    StartUndoBlock(GetUniqueBlockName(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.UndoConst), "Elrevia.Eco.Internal.UndoConst:sUnnamedBlockName")));
  }

  /// <summary>
  /// The wrapper calls this before forwarding a member write, so the value captured is the one
  /// about to be overwritten. Any recorded change detaches every redo block, which invalidates redo
  /// history after a fresh edit.
  /// </summary>
  public override void HandleCacheMember(ICache cache, Elrevia.Eco.Cache.Locator locator, Int32 MemberIndex)
  {
    if (UndoState == TBoldUndoState.busNormal)
    {
      RedoBlocks.DetachAll();
      UndoBlocks.CurrentBlock.AddMissingMemberValue(cache, locator, MemberIndex);
    }
  }

  /// <summary>
  /// Same pattern for existence changes: redo blocks are detached, and the object's current
  /// contents are taken from the cache into the current undo block, with RegardAsExisting passed
  /// through unchanged.
  /// </summary>
  public override void HandleCacheObject(ICache cache, Elrevia.Eco.Cache.Locator locator, bool RegardAsExisting)
  {
    if (UndoState == TBoldUndoState.busNormal)
    {
      RedoBlocks.DetachAll();
      UndoBlocks.CurrentBlock.EnsureObjectContentsFromCache(cache, locator, RegardAsExisting);
    }
  }

  /// <summary>
  /// The state is switched before ApplyBlock so the cache writes made by the replay are not
  /// recorded as new changes. finally returns to busNormal even when ApplyBlock throws, not to
  /// whatever state was set before.
  /// </summary>
  public void UndoBlock(string BlockName)
  {
    UndoState = TBoldUndoState.busUndoing;
    try
    {
      ApplyBlock(BlockName, UndoBlocks, RedoBlocks);
    }
    finally
    {
      UndoState = TBoldUndoState.busNormal;
    }
  }

  /// <summary>
  /// Mirror of UndoBlock: the named redo block is replayed and its captured opposite goes onto the
  /// undo list.
  /// </summary>
  public void RedoBlock(string BlockName)
  {
    UndoState = TBoldUndoState.busRedoing;
    try
    {
       ApplyBlock(BlockName, RedoBlocks, UndoBlocks);
    }
    finally
    {
      UndoState = TBoldUndoState.busNormal;
    }
  }

  /// <summary>
  /// Does nothing on an empty undo list; otherwise undoes the list's CurrentBlock by name.
  /// </summary>
  public void UndoLatest()
  {
     if (UndoBlocks.Count > 0)
     {
        UndoBlock(UndoBlocks.CurrentBlock.BlockName);
     }
  }

  /// <summary>
  /// Does nothing on an empty redo list; otherwise redoes its CurrentBlock by name.
  /// </summary>
  public void RedoLatest()
  {
      if (RedoBlocks.Count > 0)
      {
        RedoBlock(RedoBlocks.CurrentBlock.BlockName);
        }
  }

  public override void ObjectsUpdated(params Elrevia.Eco.Cache.Locator[] locators)
  {
    // Only the undo list is told about the updated locators; the redo list is not touched.
    undoBlockList.MergeLocatorBlocks( locators);
  }

  /// <summary>
  /// Detaches the blocks but keeps both list objects, unlike Reset, which replaces them.
  /// </summary>
  public void ClearAllUndoBlocks()
  {
    undoBlockList.DetachAll();
    redoBlockList.DetachAll();
  }
  [Browsable(false)]
  public TBoldUndoBlockList UndoBlocks
  {
    get
    {
      return undoBlockList;
    }
  }
  [Browsable(false)]
  public TBoldUndoBlockList RedoBlocks
  {
    get
    {
      return redoBlockList;
    }
  }
  [Browsable(false)]
  public TBoldUndoState UndoState
  {
    get
    {
      return currentUndoState;
    }

    set
    {
      currentUndoState = value;
    }
  }
  /// <summary>
  /// Only the outermost call opens a block. For example, at depth 0 it opens "TransactionArea", or
  /// "TransactionArea 1" if that is taken, and sets depth 1; a nested call only raises depth to 2.
  /// </summary>
  public void StartTransaction()
  {
    if (transactionDepth == 0)
    {
      transactionBlockName = GetUniqueBlockName("TransactionArea");
      StartUndoBlock(transactionBlockName);
    }
    transactionDepth++;
  }
  /// <summary>
  /// Throws when no transaction is open. At depth 1 it also throws if an inner rollback happened,
  /// and in that case depth is not decremented.
  /// </summary>
  public void CommitTransaction()
  {
    if (transactionDepth < 1)
    {
      throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldCommonConst), "Elrevia.Eco.Internal.BoldCommonConst:sUnmatchedCallToCommitTransaction"));
    }

    if (transactionDepth == 1)
    {
      if (subtransactionRolledBack)
      {
        throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldCommonConst), "Elrevia.Eco.Internal.BoldCommonConst:sCannotCommit_SubtransactionRolledBack"));
      }

      IUndoBlockList undoList = get_UndoList();
      // With another block below, the top block is merged into it by name, so undo list [A,
      // TransactionArea] becomes a single block merged under A's name. A lone top block is removed
      // instead.
      if (undoList.Count > 1)
      {
        undoList.MergeBlocks(undoList[undoList.Count - 2].Name, undoList.TopBlock.Name);
      }
      else
      {
        undoList.RemoveBlock(undoList.TopBlock.Name);
      }
    }

    transactionDepth--;
  }

  /// <summary>
  /// Throws when no transaction is open. An inner rollback only decrements depth and sets the flag,
  /// so nothing is undone until the outermost rollback.
  /// </summary>
  public void RollbackTransaction()
  {
    if (transactionDepth < 1)
    {
      throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldCommonConst), "Elrevia.Eco.Internal.BoldCommonConst:sUnmatchedCallToRollbackTransaction"));
    }

    transactionDepth--;
    if (transactionDepth == 0)
    {
      // At depth 0 the current undo block is undone, and through ApplyBlock it moves onto the redo
      // list.
      UndoLatest();
      subtransactionRolledBack = false;
    }
    else
    {
      subtransactionRolledBack = true;
    }
  }

  [Browsable(false)]
  public IEcoTypeSystem TypeSystem
  {

      get
      {
         return ecoTypeSystem;
      }

      set
      {
         ecoTypeSystem = value;
      }

  }

  [Browsable(false)]
  public IVariableFactoryService VariableFactory
  {

      get
      {
        IVariableFactoryService result;
         result = variableFactoryService;
         return result;
      }

      set
      {
          variableFactoryService = value;
      }
  }

  [Browsable(false)]
  public IObjectRepresentationProvider ObjectRepresentationProvider
  {

      get
      {
        IObjectRepresentationProvider result;
         result = objectRepresentationProvider;
         return result;
      }

      set
      {
          objectRepresentationProvider = value;
      }
  }

  /// <summary>
  /// Collects the first and second association ends of kind InnerLink in the object's class, in
  /// feature order. A third InnerLink ends the scan, and ends not found stay null.
  /// </summary>
  private static void FindAssociationEnds([In] TBoldUndoHandler handler, Elrevia.Eco.Cache.Locator locator, ref IAssociationEnd firstEnd, ref IAssociationEnd secondEnd)
  {
    firstEnd = null;
    secondEnd = null;

    int last;
    int index;
    IStructuralFeature feature;
    IStructuralFeatureCollection features = handler.cache.GetUmlClass(locator).EcoClass.AllStructuralFeatures;
    for (last = features.Count - 1, index = 0; index <= last; index++)
    {
      feature = features[index];
      if (((IFeature)feature).FeatureType == FeatureType.AssociationEnd  &&  ((IAssociationEnd)feature).AssociationEndKind == AssociationEndKind.InnerLink)
      {
        if (firstEnd == null)
        {
          firstEnd = (IAssociationEnd)feature;
        }
        else
        {
          if (secondEnd != null)
          {
            break;
          }

          secondEnd = (IAssociationEnd)feature;
        }
      }
    }
  }

  /// <summary>
  /// Restores one single-valued link member from a snapshot value, whose boxed content must be a
  /// DirectSingleLink.
  /// </summary>
  private static void RestoreLinkEnd([In] TBoldUndoHandler handler, Elrevia.Eco.Cache.Locator locator, IAssociationEnd associationEnd, TBoldFreeStandingValue value)
  {
    int memberIndex = ((IEcoStructuralFeature)associationEnd.EcoAssociationEnd).IndexInAllStructuralFeatures;
    Elrevia.Eco.Cache.Locator target;
    DirectSingleLink link;

    target = null;
    link = (DirectSingleLink)value.get_BoxedContent();
    if ( link.Target != null )
    {
      target = link.Target;
    }

    // When the opposite end is single-valued, the object the target currently points back to has
    // this member cleared first. For example, restoring A to T while T's opposite value is B sets
    // B's member to null, then A's to T.
    if (((IStructuralFeature)associationEnd.OppositeEnd).Multiplicity.IsSingle  &&  target != null)
    {
        Elrevia.Eco.Cache.Locator previousOwner = (Elrevia.Eco.Cache.Locator)handler.cache.GetCurrentValue(target, ((IEcoStructuralFeature)associationEnd.OppositeEnd.EcoAssociationEnd).IndexInAllStructuralFeatures);
        if ( previousOwner != null )
        {
            handler.cache.SetCurrentValue(previousOwner, memberIndex, (object)null);
        }
    }

    handler.cache.SetCurrentValue(locator, memberIndex, target);

    // The recorded order number is written only when the opposite end's Ordering is 0.
    if (associationEnd.OppositeEnd.Ordering == 0)
    {
      handler.cache.SetCurrentOrderNo(locator, memberIndex, link.OrderNo);
    }

    handler.cache.SetMemberPersistenceState(locator, memberIndex, value.BoldPersistenceState);
  }
  /// <summary>
  /// Restores the two inner-link ends of an association-class object. When the snapshot says
  /// Existing, each end with a recorded value is restored and ends without one are left alone.
  /// Otherwise both ends are set to NilIdValue, which clears the links.
  /// </summary>
  private static void RestoreAssociationEnds([In] TBoldUndoHandler handler, Elrevia.Eco.Cache.Locator locator, TBoldFreeStandingObjectContents contents)
  {
    TBoldFreeStandingValue firstValue;
    TBoldFreeStandingValue secondValue;

    IAssociationEnd firstEnd = null;
    IAssociationEnd secondEnd = null;
    FindAssociationEnds(handler, locator, ref firstEnd, ref secondEnd);
    if (contents.BoldExistenceState == ExistenceState.Existing)
    {
      firstValue = contents[((IStructuralFeature)firstEnd).EcoStructuralFeature.IndexInAllStructuralFeatures];
      secondValue = contents[((IStructuralFeature)secondEnd).EcoStructuralFeature.IndexInAllStructuralFeatures];
      if (firstValue != null  &&  secondValue != null)
      {
        RestoreLinkEnd(handler, locator, firstEnd, firstValue);
        RestoreLinkEnd(handler, locator, secondEnd, secondValue);
      }
      else
      {
        if (firstValue != null)
        {
          RestoreLinkEnd(handler, locator, firstEnd, firstValue);
        }
        else
        {
          if (secondValue != null)
          {
            RestoreLinkEnd(handler, locator, secondEnd, secondValue);
          }
        }
      }
    }
    else
    {
      RestoreLinkEnd(handler, locator, firstEnd, TBoldFreeStandingValue.NilIdValue());
      RestoreLinkEnd(handler, locator, secondEnd, TBoldFreeStandingValue.NilIdValue());
    }
  }

  /// <summary>
  /// Existence and persistence states are set first, then each attribute member that has a recorded
  /// value. Members with no recorded value, and all link members, are left for later or untouched.
  /// </summary>
  private static void RestoreAttributeValues([In] TBoldUndoHandler handler, Elrevia.Eco.Cache.Locator locator, TBoldFreeStandingObjectContents contents)
  {
    handler.cache.SetPersistenceState(locator, contents.BoldPersistenceState);
    handler.cache.SetExistenceState(locator, contents.BoldExistenceState);

    int index;
    TBoldFreeStandingValue value;
    int last;
    IClass umlClass = handler.cache.GetUmlClass(locator);
    for (last = umlClass.EcoClass.AllStructuralFeatures.Count - 1, index = 0; index <= last; index++)
    {
      value = contents[index];
      if (  value != null  &&  ((IFeature)umlClass.EcoClass.AllStructuralFeatures[index]).FeatureType == FeatureType.Attribute )
      {
        handler.cache.SetCurrentValue(locator, index, value.get_BoxedContent());
        handler.cache.SetMemberPersistenceState(locator, index, value.BoldPersistenceState);
      }
    }
  }

  /// <summary>
  /// Restores links that are Normal ends stored in the object and have a recorded value, then, for
  /// association classes, the two inner-link ends through RestoreAssociationEnds.
  /// </summary>
  private static void RestoreAssociationState([In] TBoldUndoHandler handler, Elrevia.Eco.Cache.Locator locator, TBoldFreeStandingObjectContents contents)
  {
    int index;
    int last;
    TBoldFreeStandingValue value;
    IAssociationEnd associationEnd;
    IClass umlClass = handler.cache.GetUmlClass(locator);
    for (last = umlClass.EcoClass.AllStructuralFeatures.Count - 1, index = 0; index <= last; index++)
    {
      value = contents[index];
      if (  value != null )
      {
        associationEnd = umlClass.EcoClass.AllStructuralFeatures[index] as IAssociationEnd;
        if (associationEnd != null  &&  associationEnd.AssociationEndKind == AssociationEndKind.Normal  &&  ((IEcoStructuralFeature)associationEnd.EcoAssociationEnd).IsStoredInObject )
        {
          RestoreLinkEnd(handler, locator, associationEnd, value);
        }
      }
    }
    if (umlClass.IsAssociationClass )
    {
      RestoreAssociationEnds(handler, locator, contents);
    }
  }
  /// <summary>
  /// Fills the redo value space with the cache's state before the replay.
  /// </summary>
  private static void ApplyUndoContents([In] TBoldUndoHandler handler, [In] ref UndoContext context)
  {
    Elrevia.Eco.Cache.Locator locator;
    int memberIndex;
    int last;
    int index;
    TBoldFreeStandingObjectContents contents;
    IClass umlClass;

    Elrevia.Eco.Cache.Locator[] objectIds = context.ObjectIds;
    for (index = 0,  last = (objectIds != null ? objectIds.Length : 0) - 1; index <= last; index++)
    {
      locator = context.ObjectIds[index];
      context.RedoValueSpace.EnsureObjectContents(locator);
      contents = context.UnDoValueSpace.GetFSObjectContentsByObjectId(locator);
      if (  locator != null )
      {
        // An object that existed before the block has its redo contents seeded from the undo
        // snapshot, then refreshed with the cache's current values.
        if (contents.BoldExistenceState == ExistenceState.Existing)
        {
          context.RedoValueSpace.GetFSObjectContentsByObjectId(locator).ApplyObjectContents(contents, true, false);
          context.RedoValueSpace.GetFSObjectContentsByObjectId(locator).UpdateObjectContentsFrom(handler.cache, locator);
        }
        else
        {
          // An object with no prior existence, such as one created in the block, is copied whole
          // from the cache. Each member whose persistence state is not Invalid and that
          // StoreInUndo accepts is also copied.
          context.RedoValueSpace.GetFSObjectContentsByObjectId(locator).ApplyCacheObjectContents(handler.cache, locator, false, false);
          umlClass = handler.cache.GetUmlClass(locator);
          int memberCount = umlClass.EcoClass.AllStructuralFeatures.Count;
          for (memberIndex = 0; memberIndex <= memberCount - 1; memberIndex++)
          {
            if (handler.cache.GetMemberPersistenceState(locator, memberIndex) != PersistenceState.Invalid  &&  TBoldMember.StoreInUndo(umlClass.EcoClass.AllStructuralFeatures[memberIndex]) )
            {
              context.RedoValueSpace.GetFSObjectContentsByObjectId(locator).EnsureMemberByType(memberIndex).AssignContent(handler.cache, locator, memberIndex);
            }
          }
        }
      }
      else
      {
        // A null locator is recorded as NotCreated and Current.
        context.RedoValueSpace.GetFSObjectContentsByObjectId(locator).BoldExistenceState = ExistenceState.NotCreated;
        context.RedoValueSpace.GetFSObjectContentsByObjectId(locator).BoldPersistenceState = PersistenceState.Current;
      }
    }
  }

  /// <summary>
  /// With a locator, only Existing versus anything else matters, giving oaUse or oaDelete. Without
  /// one, the existence and persistence pair is mapped: Existing with Current, Modified or
  /// Transient gives three different actions, and NotCreated or Deleted give oaDelete. Other
  /// persistence states throw EBoldInternal, and other existence states fall through to oaUse.
  /// </summary>
  private static ObjectAction DetermineObjectAction(TBoldFreeStandingObjectContents contents, Elrevia.Eco.Cache.Locator locator)
  {
    ObjectAction result;
    result = ObjectAction.oaUse;

    if ( locator != null )
    {
      if (contents.BoldExistenceState == ExistenceState.Existing)
      {
        result = ObjectAction.oaUse;
      }
      else
      {
        result = ObjectAction.oaDelete;
      }
    }
    else
    {
      switch(contents.BoldExistenceState)
      {
        case ExistenceState.Existing:
        {
          switch(contents.BoldPersistenceState)
          {
            case Elrevia.Eco.Cache.PersistenceState.Current:
              result = ObjectAction.oaExisingPersistent;
              break;
            case Elrevia.Eco.Cache.PersistenceState.Modified:
              result = ObjectAction.oaNewPersistent;
              break;
            case Elrevia.Eco.Cache.PersistenceState.Transient:
              result = ObjectAction.oaTransient;
              break;
            default: throw new EBoldInternal(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldCommonConst), "Elrevia.Eco.Internal.BoldCommonConst:sInternalError"));
          }
          break;
        }

        case ExistenceState.NotCreated:
        case ExistenceState.Deleted:
        {
          switch(contents.BoldPersistenceState)
          {

            case Elrevia.Eco.Cache.PersistenceState.Current:
            case Elrevia.Eco.Cache.PersistenceState.Modified:
            case Elrevia.Eco.Cache.PersistenceState.Transient:
            {
              result = ObjectAction.oaDelete;
              break;
            }

            default: throw new EBoldInternal(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldCommonConst), "Elrevia.Eco.Internal.BoldCommonConst:sInternalError"));
          }
          break;
        }
      }
    }
    return result;
  }

}

  ///<summary>
  /// This class is used to wrap any cache plugged in as the main cache. This way, all
  /// changes done to the cache can be recorded and undone later.
  ///</summary>
  [TUnitName("Elrevia.Eco.Internal.BoldUndoHandler")]
  public sealed class UndoCacheWrapper : ChainedCacheBase, Elrevia.Eco.Cache.ICache
  {
      /// <summary>
      /// The handler notified before every recorded write, with NextCache so it reads pre-write
      /// values.
      /// </summary>
      private TBoldAbstractUndoHandler undoHandler;

      /// <summary>
      /// This operation, like SetTimestamp, SetFetchedValue and both SetCurrentAndFetched methods,
      /// throws InvalidOperationException instead of reaching the wrapped cache.
      /// </summary>
      public override void ApplyTranslationList(Elrevia.Eco.DataRepresentation.IdTranslationList IdTranslationList)
      {
         throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.UndoConst), "Elrevia.Eco.Internal.UndoConst:sNotACallableOperation"));
      }

      /// <summary>
      /// The handler is notified before forwarding; reversing the order would snapshot the new
      /// state instead of the old.
      /// </summary>
      public override void SetExistenceState(Elrevia.Eco.Cache.Locator locator, Elrevia.Eco.Cache.ExistenceState value)
      {
         undoHandler.HandleCacheObject(base.NextCache, locator, false);
         base.NextCache.SetExistenceState(locator, value);
      }

      /// <summary>
      /// Passes straight through without notifying the handler, so a persistence-state change alone
      /// adds nothing to the undo block.
      /// </summary>
      public override void SetPersistenceState(Elrevia.Eco.Cache.Locator locator, Elrevia.Eco.Cache.PersistenceState value)
      {
        base.NextCache.SetPersistenceState(locator, value);
      }

      /// <summary>
      /// The member's old value is recorded before the write is forwarded; the two member-level
      /// setters below follow the same order.
      /// </summary>
      public override void SetCurrentValue(Elrevia.Eco.Cache.Locator locator, int memberIndex, System.Object value)
      {
         undoHandler.HandleCacheMember(base.NextCache, locator, memberIndex);
         base.NextCache.SetCurrentValue(locator, memberIndex, value);
      }

      public override void SetMemberPersistenceState(Elrevia.Eco.Cache.Locator locator, int memberIndex, Elrevia.Eco.Cache.PersistenceState value)
      {
         undoHandler.HandleCacheMember(base.NextCache, locator, memberIndex);
         base.NextCache.SetMemberPersistenceState(locator, memberIndex, value);
      }

      public override void SetCurrentOrderNo(Elrevia.Eco.Cache.Locator locator, int memberIndex, int orderNo)
      {
         undoHandler.HandleCacheMember(base.NextCache, locator, memberIndex);
         base.NextCache.SetCurrentOrderNo(locator, memberIndex, orderNo);
      }

      public override void SetTimestamp(Elrevia.Eco.Cache.Locator locator, int value)
      {
         throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.UndoConst), "Elrevia.Eco.Internal.UndoConst:sNotACallableOperation"));
      }

      public override void SetFetchedValue(Elrevia.Eco.Cache.Locator locator, int index, System.Object value)
      {
         throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.UndoConst), "Elrevia.Eco.Internal.UndoConst:sNotACallableOperation"));
      }

      public override void SetCurrentAndFetchedOrderNo(Elrevia.Eco.Cache.Locator locator, int memberIndex, int orderNo)
      {
         throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.UndoConst), "Elrevia.Eco.Internal.UndoConst:sNotACallableOperation"));
      }

      public override void SetCurrentAndFetchedValue(Elrevia.Eco.Cache.Locator locator, int index, System.Object value)
      {
         throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.UndoConst), "Elrevia.Eco.Internal.UndoConst:sNotACallableOperation"));
      }

      /// <summary>
      /// Wrap a cache and record all changes to that cache.
      /// </summary>
      public UndoCacheWrapper(Elrevia.Eco.Cache.ICache cache, TBoldAbstractUndoHandler undoHandler)
      {
         // Writes that the wrapper does not intercept and all reads go to this cache through
         // ChainedCacheBase.
         NextCache = cache;
         this.undoHandler = undoHandler;
      }

        /// <summary>
        /// This and the following members delegate to ChainedCacheBase without involving the undo
        /// handler.
        /// </summary>
        public override Elrevia.Eco.Cache.Locator[] GetAllLocators()
        {
            return base.GetAllLocators();
        }

        public void SetObjectId(Elrevia.Eco.Cache.Locator locator, Elrevia.Eco.DataRepresentation.ObjectId newId)
        {
            base.SetObjectId(locator, newId);
        }

        /// <summary>
        /// Subscriptions are passed to the base event, so listeners attach through the chain rather
        /// than to the wrapper itself.
        /// </summary>
        public override event Elrevia.Eco.Cache.ValueChangedDelegate ValueChanged
        {
            add
            {
                base.ValueChanged += value;
            }
            remove
            {
                base.ValueChanged -= value;
            }
        }

        public override event Elrevia.Eco.Cache.ExistenceChangedDelegate ExistenceChanged
        {
            add
            {
                base.ExistenceChanged += value;
            }
            remove
            {
                base.ExistenceChanged -= value;
            }
        }

        public override event Elrevia.Eco.Cache.CanDestroyDelegate CanDestroy
        {
            add
            {
                base.CanDestroy += value;
            }
            remove
            {
                base.CanDestroy -= value;
            }
        }

        public override Elrevia.Eco.Cache.Locator GetEnsuredLocatorById(Elrevia.Eco.DataRepresentation.ObjectId objectId)
        {
            return base.GetEnsuredLocatorById(objectId);
        }

        public override Elrevia.Eco.Cache.Locator GetLocatorById(Elrevia.Eco.DataRepresentation.ObjectId objectId)
        {
            return base.GetLocatorById(objectId);
        }

        public override Elrevia.Eco.DataRepresentation.ObjectId GetIdByLocator(Elrevia.Eco.Cache.Locator locator)
        {
            return base.GetIdByLocator(locator);
        }

        public override Elrevia.Eco.Cache.Locator CreateNewObject(Elrevia.Eco.UmlRt.IClass class_)
        {
            return base.CreateNewObject(class_);
        }

        /// <summary>
        /// Destroying an object goes straight through and is not recorded in any undo block.
        /// </summary>
        public override void DestroyObject(Elrevia.Eco.Cache.Locator locator)
        {
            base.DestroyObject(locator);
        }

        public override Elrevia.Eco.UmlRt.IClass GetUmlClass(Elrevia.Eco.Cache.Locator locator)
        {
            return base.GetUmlClass(locator);
        }

        public override Elrevia.Eco.Cache.ExistenceState GetExistenceState(Elrevia.Eco.Cache.Locator locator)
        {
            return base.GetExistenceState(locator);
        }

        public override Elrevia.Eco.Cache.PersistenceState GetPersistenceState(Elrevia.Eco.Cache.Locator locator)
        {
            return base.GetPersistenceState(locator);
        }

        public override bool IsPersistent(Elrevia.Eco.Cache.Locator locator)
        {
            return base.IsPersistent(locator);
        }

        public override bool Contains(Elrevia.Eco.Cache.Locator locator)
        {
            return base.Contains(locator);
        }

        public override int GetTimestamp(Elrevia.Eco.Cache.Locator locator)
        {
            return base.GetTimestamp(locator);
        }

        public override int GetCurrentOrderNo(Elrevia.Eco.Cache.Locator locator, int memberIndex)
        {
            return base.GetCurrentOrderNo(locator, memberIndex);
        }

        public override Elrevia.Eco.Cache.PersistenceState GetMemberPersistenceState(Elrevia.Eco.Cache.Locator locator, int memberIndex)
        {
            return base.GetMemberPersistenceState(locator, memberIndex);
        }

        public override System.Object GetCurrentValue(Elrevia.Eco.Cache.Locator locator, int memberIndex)
        {
            return base.GetCurrentValue(locator, memberIndex);
        }

        public override System.Object GetFetchedValue(Elrevia.Eco.Cache.Locator locator, int index)
        {
            return base.GetFetchedValue(locator, index);
        }
   }

}
