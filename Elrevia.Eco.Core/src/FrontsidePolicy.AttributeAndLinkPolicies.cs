/*
 * Applies member reads and writes through a cache for link ends and attributes, and wraps object
 * content for index-based access. Most writes resolve the frontend value to a locator through
 * Owner.Owner and call EnsureContentsCurrent. They then compare with the cached current value and
 * do nothing when it is unchanged. Otherwise they bracket each cache write with StartModify and
 * EndModify, and throw through ThrowException when StartModify returns false. For a link that is
 * stored on the other side, the policy writes the value object's OppositeEndIndex slot, inside the
 * opposite end policy's own StartModify/EndModify pair. It reads this end's list at MemberIndex
 * but does not write that list itself.
 */
using System;
using System.Collections;
using Elrevia.Delphi;
using Elrevia.Eco.ObjectImplementation;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Cache;
using Elrevia.Eco.ObjectRepresentation;
namespace Elrevia.Eco.Internal {
	/// <summary>
	/// Multi-valued link end whose links are kept by setting each member's opposite end slot to the
	/// owning locator. Membership changes go through the members' opposite ends, and ordering goes
	/// through their order numbers.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.FrontsidePolicy")]public class DirectMultiFrontsidePolicy : Elrevia.Eco.Internal.MultilinkFrontsidePolicy {
		#region Constructors
		public DirectMultiFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner) : base(assocEnd, owner) {
		}
		#endregion

		#region Methods
		/// <summary>
		/// Returns the position of value in this end's list after linking it. When value's opposite
		/// end already points at locator, nothing is modified and only the existing position is
		/// looked up. IndexOf gives -1 if the value is not in the list.
		/// </summary>
		public override int Add(Elrevia.Eco.Cache.Locator locator, object value) {
			var result = new int();
			var valueLocator = default(Elrevia.Eco.Cache.Locator);
			var cache = default(Elrevia.Eco.Cache.ICache);
			valueLocator = Owner.Owner.GetLocatorFromFrontendObject(value);
			{
				var oppositeEndPolicy = default(MemberFrontsidePolicy);
				oppositeEndPolicy = GetOppositeEndPolicy();
			    Owner.Owner.EnsureSameEcoSpace(locator, valueLocator);
			    cache = (Elrevia.Eco.Cache.ICache)GetCache();
			    EnsureContentsCurrent(locator);
			    // Linking happens only when value is not already attached to locator, so adding a
			    // member twice leaves the list unchanged.
			    if (!(object.Equals(locator, cache.GetCurrentValue(valueLocator, OppositeEndIndex)))) {
			      if (!(StartModify(locator))) {
			        ThrowException("MultiLink.Add");
			      }
			      if (!(oppositeEndPolicy.StartModify(valueLocator))) {
			        ThrowException("MultiLink.Add");
			      }
			      // Only the member's opposite end is written here. The contents list at
			      // MemberIndex is read back afterwards, so the returned index reflects the list
			      // as the cache now holds it.
			      cache.SetCurrentValue(valueLocator, OppositeEndIndex, locator);
			      oppositeEndPolicy.EndModify(valueLocator);
			      EndModify(locator);
			    }
			    IList AContents = (IList)cache.GetCurrentValue(locator, MemberIndex);
			    result  = AContents.IndexOf(valueLocator);
			}
			return result;
		}
		/// <summary>
		/// Unlinks every member by clearing each member's opposite end. The whole operation runs in
		/// one undo transaction, so a failure part-way is rolled back instead of leaving a
		/// half-cleared list.
		/// </summary>
		public override void Clear(Elrevia.Eco.Cache.Locator locator) {
			var oppositeEndPolicy = default(MemberFrontsidePolicy);
			oppositeEndPolicy = GetOppositeEndPolicy();
		  Elrevia.Eco.Cache.Locator C_locator = null;
		  Elrevia.Eco.Cache.ICache cache = GetCache();
		  EnsureContentsCurrent(locator);
		  Owner.Owner.UndoService.StartTransaction();
		  try {
		    int i = 0;
		    if (!(StartModify(locator))) {
		      ThrowException("Clear");
		    }
		    IList AContents = (IList)cache.GetCurrentValue(locator, MemberIndex);
		    // The loop ends only because each cleared opposite end drops that member from
		    // AContents. The count must shrink on every pass, or this spins forever.
		    while (AContents.Count > 0) {
		      // Members are taken from the end of the list, one per pass.
		      i = AContents.Count - 1;
		      C_locator = ((Elrevia.Eco.Cache.Locator)(AContents[i]));
		      if (!(oppositeEndPolicy.StartModify(C_locator))) {
		        ThrowException("Clear");
		      }
		      cache.SetCurrentValue(C_locator, OppositeEndIndex, null);
		      oppositeEndPolicy.EndModify(C_locator);
		    }
		    EndModify(locator);
		    Owner.Owner.UndoService.CommitTransaction();
		  } catch(Exception) {
		    Owner.Owner.UndoService.RollbackTransaction();
		    throw;
		  }
		}
		/// <summary>
		/// Links value if it is not linked yet, then moves it to position index by rewriting the
		/// order numbers of every member's opposite end.
		/// </summary>
		public override void Insert(Elrevia.Eco.Cache.Locator locator, int index, object value) {
			var valueLocator = default(Elrevia.Eco.Cache.Locator);
		  Elrevia.Eco.Cache.Locator c1 = null;
		  IList tmpNewContents = null;
		  int tmpi = 0;
		  valueLocator = Owner.Owner.GetLocatorFromFrontendObject(value);
		  Owner.Owner.EnsureSameEcoSpace(locator, valueLocator);
		  {
			var oppositeEndPolicy = default(MemberFrontsidePolicy);
			oppositeEndPolicy = GetOppositeEndPolicy();
			  Elrevia.Eco.Cache.ICache cache = (Elrevia.Eco.Cache.ICache)GetCache();
			EnsureContentsCurrent(locator);
			if (!(object.Equals(locator, cache.GetCurrentValue(valueLocator, OppositeEndIndex)))) {
			  if (!(StartModify(locator))) {
			    ThrowException("Insert");
			  }
			  if (!(oppositeEndPolicy.StartModify(valueLocator))) {
			    ThrowException("Insert");
			  }
			  cache.SetCurrentValue(valueLocator, OppositeEndIndex, locator);
			  oppositeEndPolicy.EndModify(valueLocator);
			  EndModify(locator);
			}
			// The reordering works on a copy of the list. Remove takes out value's current entry
			// so that Insert leaves exactly one entry for it at index.
			tmpNewContents = new ArrayList((IList)cache.GetCurrentValue(locator, MemberIndex));
			tmpNewContents.Remove(valueLocator);
			tmpNewContents.Insert(index, valueLocator);
			// Example: contents [A, B, C] and Insert(C, 0) give [C, A, B]. C gets order 0, A gets
			// 1 and B gets 2. Members whose order number already matches their position are not
			// touched.
			for (tmpi = 0; tmpi <= tmpNewContents.Count-1; tmpi++) {
			  c1 = ((Elrevia.Eco.Cache.Locator)(tmpNewContents[tmpi]));
			  if (cache.GetCurrentOrderNo(c1, OppositeEndIndex) != tmpi) {
			    oppositeEndPolicy.StartModify(c1);
			    cache.SetCurrentOrderNo(c1, OppositeEndIndex, tmpi);
			    oppositeEndPolicy.EndModify(c1);
			  }
			}
		  }
		}
		/// <summary>
		/// Unlinks value only if its opposite end currently points at locator. A value that is not
		/// a member is ignored without error.
		/// </summary>
		public override void Remove(Elrevia.Eco.Cache.Locator locator, object value) {
			var valueLocator = default(Elrevia.Eco.Cache.Locator);
			var oppositeEndPolicy = default(MemberFrontsidePolicy);
		  valueLocator = Owner.Owner.GetLocatorFromFrontendObject(value);
		  oppositeEndPolicy = GetOppositeEndPolicy();
		  Elrevia.Eco.Cache.ICache cache = (Elrevia.Eco.Cache.ICache)GetCache();
		  EnsureContentsCurrent(locator);
		  // The value object's opposite end, not this end's list, decides whether value is
		  // currently a member.
		  if (object.Equals(locator, cache.GetCurrentValue(valueLocator, OppositeEndIndex))) {
		    if (!(StartModify(locator))) {
		      ThrowException("Remove");
		    }
		    if (!(oppositeEndPolicy.StartModify(valueLocator))) {
		      ThrowException("Remove");
		    }
		    cache.SetCurrentValue(valueLocator, OppositeEndIndex, null);
		    oppositeEndPolicy.EndModify(valueLocator);
		    EndModify(locator);
		  }
		}
		/// <summary>
		/// Unlinks the member found at index by clearing its opposite end. Unlike Remove, there is
		/// no membership check, because the member is read from this end's own list.
		/// </summary>
		public override void RemoveAt(Elrevia.Eco.Cache.Locator locator, int index) {
			var oppositeEndPolicy = default(MemberFrontsidePolicy);
		  Elrevia.Eco.Cache.Locator C_locator = null;
		  oppositeEndPolicy = GetOppositeEndPolicy();
		  Elrevia.Eco.Cache.ICache cache = (Elrevia.Eco.Cache.ICache)GetCache();
		  EnsureContentsCurrent(locator);
		  IList AContents = (IList)cache.GetCurrentValue(locator, MemberIndex);
		  C_locator = ((Elrevia.Eco.Cache.Locator)(AContents[index]));
		  if (!(StartModify(locator))) {
		    ThrowException("RemoveAt");
		  }
		  if (!(oppositeEndPolicy.StartModify(C_locator))) {
		    ThrowException("RemoveAt");
		  }
		  cache.SetCurrentValue(C_locator, OppositeEndIndex, null);
		  oppositeEndPolicy.EndModify(C_locator);
		  EndModify(locator);
		}
		/// <summary>
		/// Replaces the member at index with value. If that slot already holds value, nothing
		/// happens.
		/// </summary>
		public override void SetItem(Elrevia.Eco.Cache.Locator locator, int index, object value) {
			var valueLocator = default(Elrevia.Eco.Cache.Locator);
		  var oldOppositeLocator = default(Elrevia.Eco.Cache.Locator);
		  valueLocator = Owner.Owner.GetLocatorFromFrontendObject(value);
		  Owner.Owner.EnsureSameEcoSpace(locator, valueLocator);
		  var oppositeEndPolicy = default(MemberFrontsidePolicy);
		  oppositeEndPolicy = GetOppositeEndPolicy();
		      Elrevia.Eco.Cache.ICache cache = (Elrevia.Eco.Cache.ICache)GetCache();
		  EnsureContentsCurrent(locator);
		  IList AContents = (IList)cache.GetCurrentValue(locator, MemberIndex);
		  oldOppositeLocator = ((Elrevia.Eco.Cache.Locator)(AContents[index]));
		  if (!(object.Equals(oldOppositeLocator, valueLocator))) {
		    if (!(StartModify(locator))) {
		      ThrowException("SetItem");
		    }
		    if (!(oppositeEndPolicy.StartModify(oldOppositeLocator))) {
		      ThrowException("SetItem");
		    }
		    // The old member is detached first, so it no longer points at locator before value is
		    // attached.
		    cache.SetCurrentValue(oldOppositeLocator, OppositeEndIndex, null);
		    oppositeEndPolicy.EndModify(oldOppositeLocator);
		    // Value is attached only if it does not already point here. If it was already a member
		    // elsewhere in the list, the reordering below moves it to index.
		    if (!(object.Equals(locator, cache.GetCurrentValue(valueLocator, OppositeEndIndex)))) {
		      if (!(oppositeEndPolicy.StartModify(valueLocator))) {
		        ThrowException("SetItem");
		      }
		      cache.SetCurrentValue(valueLocator, OppositeEndIndex, locator);
		      oppositeEndPolicy.EndModify(valueLocator);
		    }
		    EndModify(locator);
		    // The list is read again after the link changes so the reordering sees the contents
		    // the cache now holds. Example: [A, B, C] and SetItem(1, D) give [A, D, C] with order
		    // numbers 0, 1 and 2.
		    AContents = new ArrayList((IList)cache.GetCurrentValue(locator, MemberIndex));
		    AContents.Remove(valueLocator);
		    AContents.Insert(index, valueLocator);
		    for (int i = 0; i <= AContents.Count - 1; i++) {
		        var aLocator = (Elrevia.Eco.Cache.Locator)AContents[i];
		        if (cache.GetCurrentOrderNo(aLocator, OppositeEndIndex) != i) {
		          oppositeEndPolicy.StartModify(aLocator);
		          cache.SetCurrentOrderNo(aLocator, OppositeEndIndex, i);
		          oppositeEndPolicy.EndModify(aLocator);
		        }
		    }
		  }
		}
		#endregion
	}

	/// <summary>
	/// Single-valued link end whose link is represented by an association class object. This end
	/// stores the target, and a separate member holds the link object.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.FrontsidePolicy")]public class IndirectSingleFrontsidePolicy : Elrevia.Eco.Internal.SingleLinkFrontsidePolicy {
		/// <summary>
		/// Index of the member on this object that holds the association class link object, read in
		/// ApplyMemberValue to find the link to delete.
		/// </summary>
		int endPointingIndex;
		/// <summary>
		/// Association class end that points back at this object's side, passed when new link
		/// objects are created.
		/// </summary>
		IAssociationEnd hereEnd;
		/// <summary>
		/// Association class end that points at the target's side.
		/// </summary>
		IAssociationEnd awayEnd;
		/// <summary>
		/// The association class itself, taken as the owner of hereEnd, used to look up the class
		/// policy that creates link objects.
		/// </summary>
		IClass classModel;
		protected ClassFrontsidePolicy GetAssociationClassPolicy() {
			var result = default(ClassFrontsidePolicy);
		  result = Owner.Owner.GetClassPolicy(AssociationClass);
		  return result;
		}
		protected int EndPointingToAssociationClassIndex {
			get {
				var result = new int();
				result = endPointingIndex;
				return result;
			}
		}
		protected IAssociationEnd AssociationClassEndPointingHere {
			get { return hereEnd; }
		}
		protected IAssociationEnd AssociationClassEndPointingAway {
			get { return awayEnd; }
		}
		protected IClass AssociationClass {
			get { return classModel; }
		}
		public IndirectSingleFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner) : base(assocEnd, owner) {
			// The model's end pointing to the association class is resolved to its index among all
			// structural features, so that slot can be read directly from the cache.
			endPointingIndex =((IEcoStructuralFeature)((IAssociationEnd)(assocEnd.EcoAssociationEnd.EndPointingToAssociationClass)).EcoAssociationEnd).IndexInAllStructuralFeatures;
			hereEnd = AssociationEnd.EcoAssociationEnd.AssociationClassEndPointingHere;
			awayEnd = AssociationEnd.EcoAssociationEnd.AssociationClassEndPointingAway;
			classModel =(IClass)((IFeature)AssociationClassEndPointingHere).Owner;
		}
		/// <summary>
		/// Relinks locator to value by deleting the old link object and creating a new one. The
		/// stored target is replaced through those objects, not by writing MemberIndex here.
		/// </summary>
		public override void ApplyMemberValue(Locator locator, object value) {
			var valueLocator = default(Elrevia.Eco.Cache.Locator);
			valueLocator = Owner.Owner.GetLocatorFromFrontendObject(value);
			var selectlocator = default(Elrevia.Eco.Cache.Locator);
			var oppositePolicy = default(MemberFrontsidePolicy);
			oppositePolicy = (MemberFrontsidePolicy)GetOppositeEndPolicy();
			var assoclocator = default(Elrevia.Eco.Cache.Locator);
			var cache = default(Elrevia.Eco.Cache.ICache);
			cache = (Elrevia.Eco.Cache.ICache)GetCache();
			EnsureContentsCurrent(locator);
			// The current target is read from MemberIndex and compared with the new value, so
			// assigning the same target changes nothing.
			selectlocator = (Elrevia.Eco.Cache.Locator)cache.GetCurrentValue(locator, MemberIndex);
			Owner.Owner.EnsureSameEcoSpace(locator, valueLocator);
			if (!(object.Equals(valueLocator, selectlocator))) {
				if (!(StartModify(locator))) {
				  ThrowException("ApplyMemberValue");
				}
				if ((object)selectlocator != null) {
					// The existing link is removed by deleting its association class object, found
					// through EndPointingToAssociationClassIndex, while the old target is marked
					// as being modified.
					assoclocator = (Elrevia.Eco.Cache.Locator)cache.GetCurrentValue(locator, EndPointingToAssociationClassIndex);
					oppositePolicy.StartModify(selectlocator);
					((DefaultFrontsideLocator)(object)assoclocator).Delete();
					oppositePolicy.EndModify(selectlocator);
				}
				if ((object)valueLocator != null) {
					// When the opposite end is also single-valued, the new target is first cleared
					// of any existing link, so it cannot end up linked to two objects.
					if (oppositePolicy is Elrevia.Eco.Internal.SingleLinkFrontsidePolicy) {
						oppositePolicy.ApplyMemberValue(valueLocator, null);
					}
					oppositePolicy.StartModify(valueLocator);
					// A new association class object is created joining locator and valueLocator
					// through the here and away ends. A null value just leaves the old link
					// deleted.
					GetAssociationClassPolicy().CreateNewLinkObject(locator, AssociationClassEndPointingHere, valueLocator, AssociationClassEndPointingAway);
					oppositePolicy.EndModify(valueLocator);
				}
				EndModify(locator);
			}
		}
	}

	/// <summary>
	/// Single-valued link end that writes only its own MemberIndex slot. The opposite side is not
	/// modified here.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.FrontsidePolicy")]public class DirectSingleMultiFrontsidePolicy : Elrevia.Eco.Internal.SingleLinkFrontsidePolicy {
		#region Constructors
		public DirectSingleMultiFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner) : base(assocEnd, owner) {
		}
		#endregion

		#region Methods
		/// <summary>
		/// Null clears the link. An unchanged value skips StartModify entirely.
		/// </summary>
		public override void ApplyMemberValue(Locator locator, object value) {
			var newvalue = default(Elrevia.Eco.Cache.Locator);
			newvalue = Owner.Owner.GetLocatorFromFrontendObject(value);
			var cache = default(Elrevia.Eco.Cache.ICache);
			cache = (Elrevia.Eco.Cache.ICache)GetCache();
			EnsureContentsCurrent(locator);
			if (!(object.Equals(newvalue, cache.GetCurrentValue(locator, MemberIndex)))) {
				if (!(StartModify(locator))) {
				  ThrowException("ApplyMemberValue");
				}
				cache.SetCurrentValue(locator, MemberIndex, newvalue);
				EndModify(locator);
			}
		}
		#endregion
	}

	/// <summary>
	/// Single-valued end of a one-to-one link that is stored on this side. Assigning a target first
	/// detaches whatever object currently references that target.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.FrontsidePolicy")]public class DirectSingleSingleEmbeddedFrontsidePolicy : Elrevia.Eco.Internal.SingleLinkFrontsidePolicy {
		#region Constructors
		public DirectSingleSingleEmbeddedFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner) : base(assocEnd, owner) {
		}
		#endregion

		#region Methods
		public override void ApplyMemberValue(Locator locator, object value) {
			var newContents = default(Elrevia.Eco.Cache.Locator);
		  var cache = default(Elrevia.Eco.Cache.ICache);
		  newContents = Owner.Owner.GetLocatorFromFrontendObject(value);
		  Owner.Owner.EnsureSameEcoSpace(locator, newContents);
		  cache = (Elrevia.Eco.Cache.ICache)GetCache();
		  EnsureContentsCurrent(locator);
		  if (!(object.Equals(newContents, cache.GetCurrentValue(locator, MemberIndex)))) {
		    if ((object)newContents != null) {
		      // The target's opposite end is made current before it is read, so the check below
		      // sees which object currently references the target.
		      this.GetOppositeEndPolicy().EnsureContentsCurrent(newContents);
		      Elrevia.Eco.Cache.Locator oldContents = (Elrevia.Eco.Cache.Locator)cache.GetCurrentValue(newContents, this.OppositeEndIndex);
		      // If another object already points at newContents, its reference is cleared first.
		      // This keeps the target referenced by at most one object.
		      if ((object)oldContents != null) {
		        if (!(StartModify(oldContents))) {
		          ThrowException("ApplyMemberValue");
		        }
		        cache.SetCurrentValue(oldContents, MemberIndex, null);
		        EndModify(oldContents);
		      }
		    }
		    if (!(StartModify(locator))) {
		      ThrowException("ApplyMemberValue");
		    }
		    cache.SetCurrentValue(locator, MemberIndex, newContents);
		    EndModify(locator);
		  }
		}
		#endregion
	}

	/// <summary>
	/// Single-valued end of a one-to-one link that is stored on the opposite side. Changing it
	/// rewrites the old and new targets' opposite slots and leaves this object's MemberIndex slot
	/// unwritten.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.FrontsidePolicy")]public class DirectSingleSingleNonembeddedFrontsidePolicy : Elrevia.Eco.Internal.SingleLinkFrontsidePolicy {
		#region Constructors
		public DirectSingleSingleNonembeddedFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner) : base(assocEnd, owner) {
		}
		#endregion

		#region Methods
		public override void ApplyMemberValue(Locator locator, object value) {
			var newContents = default(Elrevia.Eco.Cache.Locator);
		  var cache = default(Elrevia.Eco.Cache.ICache);
		  newContents = Owner.Owner.GetLocatorFromFrontendObject(value);
		  Owner.Owner.EnsureSameEcoSpace(locator, newContents);
		  cache = (Elrevia.Eco.Cache.ICache)GetCache();
		  EnsureContentsCurrent(locator);
		  var oldContents = (Elrevia.Eco.Cache.Locator)cache.GetCurrentValue(locator, MemberIndex);
		  if (!(object.Equals(newContents, oldContents))) {
		    var oppositeEndPolicy = (MemberFrontsidePolicy)this.GetOppositeEndPolicy();
		    if (!(StartModify(locator))) {
		      ThrowException("ApplyMemberValue");
		    }
		    // The old target is released by clearing its opposite slot. When there was no previous
		    // target, this step is skipped.
		    if ((object)oldContents != null) {
		      if (!(oppositeEndPolicy.StartModify(oldContents))) {
		        ThrowException("ApplyMemberValue");
		      }
		      cache.SetCurrentValue(oldContents, this.OppositeEndIndex, null);
		      oppositeEndPolicy.EndModify(oldContents);
		    }
		    // The new target is pointed at locator. When value is null, the link is only removed.
		    if ((object)newContents != null) {
		      if (!(oppositeEndPolicy.StartModify(newContents))) {
		        ThrowException("ApplyMemberValue");
		      }
		      cache.SetCurrentValue(newContents, this.OppositeEndIndex, locator);
		      oppositeEndPolicy.EndModify(newContents);
		    }
		    EndModify(locator);
		  }
		}
		#endregion
	}

	/// <summary>
	/// Plain attribute member that validates null and string length before writing the cached
	/// value.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.FrontsidePolicy")]public class AttributeFrontsidePolicy : Elrevia.Eco.Internal.MemberFrontsidePolicy {
		#region Constructors
		public AttributeFrontsidePolicy(IStructuralFeature feature, ClassFrontsidePolicy owner) : base(feature, owner) {
		}
		#endregion

		#region Methods
		public override void ApplyMemberValue(Locator locator, object value) {
			var cache = default(Elrevia.Eco.Cache.ICache);
			cache = (Elrevia.Eco.Cache.ICache)GetCache();
			EnsureContentsCurrent(locator);
			// Validation runs only when the value differs from the cached one, so assigning the
			// current value never throws.
			if (!(object.Equals(value, cache.GetCurrentValue(locator, MemberIndex)))) {
				// Null is rejected only for attributes whose AllowNull is false.
				if ((value == null) && !(((IAttribute)Feature).EcoAttribute.AllowNull)) {
					throw new ArgumentNullException();
				}
				// The length limit applies only when enforcement is on and the attribute Length is
				// positive. Example: with Length 10, an 11-character string throws, while Length 0
				// means no limit.
				if (value is string && Owner.Owner.EnforceStringLength && ((IAttribute)Feature).EcoAttribute.Length > 0 && (value as string).Length > ((IAttribute)Feature).EcoAttribute.Length) {
				  throw new System.ArgumentException(Elrevia.Eco.Internal.Units.BORepresentationConst.sStringTooLong);
				}
				if (!(StartModify(locator))) {
				  ThrowException("ApplyMemberValue");
				}
				cache.SetCurrentValue(locator, MemberIndex, value);
				EndModify(locator);
			}
		}
		/// <summary>
		/// Returns the cached current value after making the contents current, with no conversion.
		/// </summary>
		public override object RetrieveMemberValue(Locator locator) {
			var result = new object();
			var cache = default(Elrevia.Eco.Cache.ICache);
			cache = (Elrevia.Eco.Cache.ICache)GetCache();
			EnsureContentsCurrent(locator);
			result = cache.GetCurrentValue(locator, MemberIndex);
			return result;
		}
		#endregion
	}

	/// <summary>
	/// Forwards index-based member get and set, and AsIObject, straight to the wrapped content
	/// object.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.FrontsidePolicy")]public class DefaultLoopback : ILoopBack, IObjectProvider {
		#region Fields
		internal Elrevia.Eco.ObjectImplementation.IContent content;
		#endregion

		#region Constructors
		public DefaultLoopback(Elrevia.Eco.ObjectImplementation.IContent content) {
			this.content = content;
		}
		#endregion

		#region Methods
		public object get_MemberByIndex(int index) {
			var result = new object();
			result = ((IContent)content).get_MemberByIndex(index);
			return result;
		}
		public void set_MemberByIndex(int index, object value) {
			((IContent)content).set_MemberByIndex(index, value);
		}
		public IObject AsIObject() {
			var result = default(IObject);
		  result = ((IContent)content).AsIObject();
		  return result;
		}
		#endregion
	}
}
