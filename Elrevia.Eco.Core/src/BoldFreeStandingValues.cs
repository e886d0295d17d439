/*
 * Keeps free-standing snapshots of object state. A value space maps each Locator to one
 * object-contents record. That record holds the object's existence and persistence state and a
 * sparse array of member values, indexed by member position and grown on demand. Records are
 * filled either from the cache or from another record. UpdateObjectContentsFrom and
 * UpdateOwnValuesFrom refresh only members that already exist, whereas ApplyObjectContents and
 * ApplyCacheObjectContents create members as needed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Elrevia.Eco.Cache;
using ExistenceState = Elrevia.Eco.Cache.ExistenceState;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.DataRepresentation;

namespace Elrevia.Eco.Internal
{
  public class TBoldFreeStandingValueSpace
  {
    /// <summary>
    /// Maps Locator keys to TBoldFreeStandingObjectContents values, so lookups depend on how
    /// Locator implements Equals and GetHashCode.
    /// </summary>
    private System.Collections.Hashtable objectContents;

    public TBoldFreeStandingObjectContents GetFSObjectContentsByObjectId(Locator ObjectId)
    {
      // The Hashtable indexer yields null for a missing key, so an unknown id returns null rather
      // than throwing.
      return objectContents[ObjectId]
        as TBoldFreeStandingObjectContents;
    }

    public void RemoveFSObjectContentsByObjectId(Locator ObjectId)
    {
      objectContents.Remove(ObjectId);
    }

    /// <summary>
    /// Copies the keys into an array sized to Count, so later additions or removals do not disturb
    /// a caller that is iterating the result; the order is the Hashtable's own, not insertion
    /// order.
    /// </summary>
    public Locator[] AllLocators()
    {
      int I = 0;
      Locator aLocator;
      Locator[] result = new Locator[objectContents.Count];
      foreach (object o in objectContents.Keys)
      {
        aLocator = (o as Locator);
        result[I] = aLocator;
        I = I + 1;
      }
      return result;
    }

    private TBoldFreeStandingObjectContents FindObjectContents(Locator ObjectId)
    {
      return GetFSObjectContentsByObjectId(ObjectId);
    }
    /// <summary>
    /// Walks only this space's locators: ids that exist only in ValueSpace are ignored, and own
    /// contents are never null because each locator comes from this table's keys.
    /// </summary>
    public void UpdateOwnValuesFrom(TBoldFreeStandingValueSpace ValueSpace)
    {
      Locator aLocator;
      TBoldFreeStandingObjectContents OtherContents;
      foreach (Locator aLocator_loopVar in AllLocators())
      {
        aLocator = aLocator_loopVar;
        TBoldFreeStandingObjectContents OwnContents = GetFSObjectContentsByObjectId(aLocator);
        OtherContents = ValueSpace.FindObjectContents(aLocator);
        if (OtherContents != null)
        {
          // there exist values in otherside
          OwnContents.UpdateObjectContentsFrom(OtherContents);
        }
      }
    }

    public void ExactifyIDs(IdTranslationList TranslationList)
    {
    }

    public bool get_HasContentsForId(Locator ObjectId)
    {
      return FindObjectContents(ObjectId) != null;
    }

    public void EnsureObjectContents(Locator ObjectId)
    {
      GetEnsuredFSObjectContentsByObjectId(ObjectId);
    }

    public TBoldFreeStandingObjectContents get_EnsuredObjectContentsByObjectId(Locator ObjectId)
    {
      return GetEnsuredFSObjectContentsByObjectId(ObjectId);
    }

    /// <summary>
    /// Creates the record on a miss and stores it under the id, so repeated calls return the same
    /// instance; a new record starts as NotCreated with timestamp -1 and no members.
    /// </summary>
    public TBoldFreeStandingObjectContents GetEnsuredFSObjectContentsByObjectId(Locator ObjectId)
    {
      TBoldFreeStandingObjectContents result = GetFSObjectContentsByObjectId(ObjectId);

      if (result == null)
      {
        result = new TBoldFreeStandingObjectContents();
        result.objectId = ObjectId;
        objectContents[ObjectId] = result;
      }
      return result;
    }

    /// <summary>
    /// A missing id throws ArgumentException, while a member index past the array returns null
    /// through the indexer.
    /// </summary>
    public TBoldFreeStandingValue GetValueForIdAndMemberIndex(Locator Id, int MemberIndex)
    {
      TBoldFreeStandingObjectContents Contents = GetFSObjectContentsByObjectId(Id);
      if (Contents != null)
        return Contents[MemberIndex];
      else
        throw new ArgumentException("Id");
    }

    public TBoldFreeStandingValueSpace()
      : base()
    {
      objectContents = new System.Collections.Hashtable();
    }
  }

  public class TBoldFreeStandingObjectContents
  {
    public TBoldFreeStandingObjectContents()
      : base()
    {
      existenceState = ExistenceState.NotCreated;

      // Stays -1 until set_TimeStamp is called.
      timeStamp = -1;
    }

    public Locator get_ObjectId()
    {
      return objectId;
    }

    /// <summary>
    /// Counts array slots, not stored values, so null slots are included: ensuring only index 4 on
    /// an empty record gives a count of 5, with slots 0 to 3 null.
    /// </summary>
    public int get_BoldMemberCount()
    {
      int result;
      TBoldFreeStandingValue[] _memberValues = memberValues;
      result = _memberValues != null ? _memberValues.Length : 0;
      return result;
    }

    public string get_GlobalId()
    {
      return globalId;
    }

    public bool get_IsModified()
    {
      return true;
    }

    public bool get_IsReadOnly()
    {
      return isReadOnly;
    }

    public void set_GlobalId([System.Runtime.InteropServices.In] string NewValue)
    {
      globalId = NewValue;
    }

    public void set_IsReadOnly(bool NewValue)
    {
      isReadOnly = NewValue;
    }

    public void set_TimeStamp(int NewValue)
    {
      timeStamp = NewValue;
    }

    public int get_TimeStamp()
    {
      return timeStamp;
    }

    #region member ensurers
    /// <summary>
    /// Grows the array to exactly Index + 1 and keeps the old slots, then fills the slot only if it
    /// is empty. For example, with a count of 3 and Index 5, a 6-slot array is created, slots 0 to
    /// 2 are copied and slots 3 and 4 stay null. An existing value is returned unchanged.
    /// </summary>
    public TBoldFreeStandingValue EnsureMemberByType(int Index)
    {
      TBoldFreeStandingValue result;

      if (Index >= MemberCount)
      {
        TBoldFreeStandingValue[] newMembers = new TBoldFreeStandingValue[Index + 1];
        if (memberValues != null)
          System.Array.Copy(memberValues, newMembers, memberValues.Length);
        memberValues = newMembers;
      }

      if (memberValues[Index] == null)
      {
        memberValues[Index] = new TBoldFreeStandingValue();
      }
      result = memberValues[Index];
      return result;
    }
    #endregion
    #region Slightly higher level stuff
	  /// <summary>
	  /// Always copies both object states. Member values are copied only when ApplyValues is set:
	  /// each non-null source slot goes to the same index here and is created if absent. Members
	  /// the source lacks are left untouched. With IgnorePersistenceState, only the boxed content
	  /// is copied; otherwise the full AssignContent is used.
	  /// </summary>
	  public  void ApplyObjectContents(TBoldFreeStandingObjectContents ObjectContents, [System.Runtime.InteropServices.In] bool ApplyValues, [System.Runtime.InteropServices.In] bool IgnorePersistenceState) 
	  {
		BoldExistenceState = ObjectContents.BoldExistenceState;
	    BoldPersistenceState = ObjectContents.BoldPersistenceState;
	    if (ApplyValues)
	    {
		    TBoldFreeStandingValue aMember;
		    for (int I = 0; I <= ObjectContents.get_BoldMemberCount() - 1; I++)
		    {
			    aMember = ObjectContents[I];
			    if (aMember != null)
			    {
				    TBoldFreeStandingValue tempVar = EnsureMemberByType(I);
				    if (IgnorePersistenceState)
					  tempVar.set_BoxedContent(aMember.get_BoxedContent());
				    else
					  tempVar.AssignContent(aMember);
			    }
		    }
	    }
	  }
  
	  /// <summary>
	  /// Member indexes match positions in the class's AllStructuralFeatures. Only features stored
	  /// in the object are copied, so other slots stay empty.
	  /// </summary>
	  public  void ApplyCacheObjectContents(ICache Cache, Locator locator, [System.Runtime.InteropServices.In] bool ApplyValues, [System.Runtime.InteropServices.In] bool IgnorePersistenceState) 
	  {
	    BoldExistenceState = Cache.GetExistenceState(locator);
	    BoldPersistenceState = Cache.GetPersistenceState(locator);
	    IStructuralFeatureCollection UmlFeats = Cache.GetUmlClass(locator).EcoClass.AllStructuralFeatures;
	    if (ApplyValues)
	    {
		    for (int I = 0; I <= UmlFeats.Count-1;I++ )
		    {
				IStructuralFeature BoldMember = UmlFeats[I];
				if (BoldMember.EcoStructuralFeature.IsStoredInObject) 
				{
					// Get the value for the locator. Can't use AssignContent, since the member doesn't wrap Cache/Locator/BoldMemberIndex
					bool IsLink = ((IFeature)BoldMember).FeatureType == FeatureType.AssociationEnd;
					object CurrentValue = Cache.GetCurrentValue(locator, I);
					// A single-valued association end is stored as a DirectSingleLink that carries
					// the linked locator and the cache's order number; every other value is stored
					// exactly as the cache returns it.
					if (IsLink && BoldMember.Multiplicity.IsSingle)
					{
						Locator aLocator = (Locator)CurrentValue;
                        CurrentValue = new DirectSingleLink(aLocator, Cache.GetCurrentOrderNo(locator, I));
					}
					TBoldFreeStandingValue tempVar = EnsureMemberByType(I);
					tempVar.set_BoxedContent(CurrentValue);
					if (!(IgnorePersistenceState))
						tempVar.BoldPersistenceState = Cache.GetMemberPersistenceState(locator, I);
				}
		    }
	    }
	  }
	  /// <summary>
	  /// Unlike ApplyObjectContents, this never adds members. The loop is bounded by this record's
	  /// count, and a source index past its own array reads as null, so only members present on
	  /// both sides are refreshed.
	  /// </summary>
	  public  void UpdateObjectContentsFrom(TBoldFreeStandingObjectContents ObjectContents) 
	  {
		BoldExistenceState = ObjectContents.BoldExistenceState;
	    BoldPersistenceState = ObjectContents.BoldPersistenceState;
	    TBoldFreeStandingValue OwnMember;
	    TBoldFreeStandingValue OtherMember;
	    for (int I = 0; I <= MemberCount - 1; I++)
	    {
		    OwnMember = this[I];
		    OtherMember = ObjectContents[I];
		    if (OwnMember != null && OtherMember != null)
		    {
			    OwnMember.AssignContent(OtherMember);
		    }
	    }
	  }
  
	  /// <summary>
	  /// Refreshes only the members already held here; members absent from this record are not
	  /// fetched from the cache.
	  /// </summary>
	  public  void UpdateObjectContentsFrom(ICache Cache, Locator Loc) 
	  {
		BoldExistenceState = Cache.GetExistenceState(Loc);
	    BoldPersistenceState = Cache.GetPersistenceState(Loc);
	    for (int I = 0; I <= MemberCount - 1; I++)
	    {
		    TBoldFreeStandingValue Member = this[I];
		    if (Member != null)
			    Member.AssignContent(Cache, Loc, I);
	    }
	  }
		#endregion
    #region Properties
    [Browsable(false)]
    public ExistenceState BoldExistenceState
    {
      get { return existenceState; }
      set { existenceState = value; }
    }
    [Browsable(false)]
    public PersistenceState BoldPersistenceState
    {
      get { return persistenceState; }
      set { persistenceState = value; }
    }
	[System.Runtime.CompilerServices.IndexerName("ValueByIndex")]
    [Browsable(false)]
    public TBoldFreeStandingValue this[int I]
	{
		get 
		{
			// A null array or an index at or beyond its length gives null instead of an exception.
			return (I < ((memberValues!= null) ? memberValues.Length : 0))? memberValues[I] : null;
		}
	}

    [Browsable(false)]
    public int MemberCount
    {
      get
      {
        return get_BoldMemberCount();
      }
    }
    #endregion

    #region Fields
    private ExistenceState existenceState;
    private PersistenceState persistenceState;
    private string globalId;
    private bool isReadOnly;
    private TBoldFreeStandingValue[] memberValues;
    private int timeStamp;
    /// <summary>
    /// Internal so that the value space can stamp the id when it creates a record.
    /// </summary>
    internal Locator objectId;
    #endregion
  }
}
